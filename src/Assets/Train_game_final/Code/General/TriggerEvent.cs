/*
 * Forwards Unity's 2D trigger messages to public callbacks, passing this component and the other
 * collider so that one handler can tell which object fired.
 */
using UnityEngine;
using UnityEngine.Events;


public class TriggerEvent : MonoBehaviour
{
    /// <summary>
    /// Subscribers assign these callbacks; any left null is skipped.
    /// </summary>
    public UnityAction<TriggerEvent, Collider2D> onTriggerEnter2D;
    public UnityAction<TriggerEvent, Collider2D> onTriggerStay2D;
    public UnityAction<TriggerEvent, Collider2D> onTriggerExit2D;
    public UnityAction<TriggerEvent, Collision2D> onCollisionEnter2D;
    public UnityAction<TriggerEvent, Collision2D> onCollisionStay2D;
    public UnityAction<TriggerEvent, Collision2D> onCollisionExit2D;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnTriggerEnter2D(Collider2D collider)
    {
        // Only enter events are logged, and each message is dropped when nothing is subscribed.
        Debug.Log("OnTriggerEnter2D: " + collider.name);
        if (onTriggerEnter2D != null)
            onTriggerEnter2D(this, collider);
    }

    void OnTriggerExit2D(Collider2D collider)
    {
        if (onTriggerExit2D != null)
            onTriggerExit2D(this, collider);
    }

    void OnTriggerStay2D(Collider2D collider)
    {
        if (onTriggerStay2D != null)
            onTriggerStay2D(this, collider);
    }
}
