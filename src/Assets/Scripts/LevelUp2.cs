/*
 * Activates the object first, then plays its Animator's LevelUp state.
 */
using UnityEngine;

public class LevelUp2 : MonoBehaviour
{
    public void ShowLevelUp()
    {
        gameObject.SetActive(true);
        GetComponent<Animator>().Play("LevelUp");
    }
}
