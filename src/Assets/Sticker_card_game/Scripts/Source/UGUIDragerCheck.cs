/*
 * Records the 2D colliders reported as hovered and passes each one to onHover with the collider's
 * object, this object and the collider's name. OnHoverOut calls onHoverOut for every recorded
 * collider, then empties the list.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections.Generic;

public class UGUIDragerCheck : MonoBehaviour
{
    public UnityAction<GameObject, GameObject, string> onHover;
    public UnityAction<GameObject, GameObject, string> onHoverOut;

    private List<Collider2D> m_Current;

    void Start()
    {
        m_Current = new List<Collider2D>();
    }

    void OnDestroy()
    {
        // Clearing the callbacks drops this component's references to its subscribers.
        onHover = null;
        onHoverOut = null;
    }

    void OnHover(Collider2D[] cols)
    {
        for (int i = 0; i < cols.Length; i++)
        {
            // Every collider is recorded even when onHover is null, so OnHoverOut still reports it
            // later.
            m_Current.Add(cols[i]);
            if (gameObject != null)
            {
                print("Hover: " + cols[0].gameObject.name);
                Debug.Log("Body department img: " + gameObject.name);
                if (onHover != null)
                    onHover(cols[i].gameObject, gameObject, cols[i].gameObject.name);
            }
        }
    }

    void OnHoverOut()
    {
        for (int i = 0; i < m_Current.Count; i++)
        {
            if (onHoverOut != null && m_Current != null)
                onHoverOut(m_Current[i].gameObject, gameObject, m_Current[i].gameObject.name);
        }
        m_Current.Clear();
    }
}
