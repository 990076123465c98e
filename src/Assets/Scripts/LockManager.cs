/*
 * Drives a lock overlay that hides itself once the full version is bought and opens the shop under
 * Canvas when pressed.
 */
using UnityEngine;
using UnityEngine.UI;
using brameTia;

public class LockManager : MonoBehaviour
{
    public static LockManager instance;
    void Awake()
    {
        instance = this;
        Debug.Log("Lock!!");
        // Running this in Awake sets the overlay's visibility before its first frame; other code
        // can call RefreshLock again after a purchase.
        RefreshLock();
    }

    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void LockBtnClick(Button button)
    {

        AudioManager.instance.PlayButtonSound();
        UIManager.instance.ShowShop(GameObject.Find("Canvas").transform);
    }

    public void RefreshLock()
    {
        transform.gameObject.SetActive(! IapManager.instance.isBuyfullversion());
    }

}
