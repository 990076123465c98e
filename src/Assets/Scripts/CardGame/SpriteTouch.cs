/*
 * Reports a click on this object: when the left button goes down and comes up again over this
 * object's own 2D collider, the method named by onTouchMethodName gets this component through
 * SendMessageUpwards.
 */
using UnityEngine;

public class SpriteTouch : MonoBehaviour
{
    public string onTouchMethodName = "OnSingleTouch";

    private bool m_isDown;

    private void OnDisable()
    {
        // Stops a press that began before disabling from counting as a click later.
        m_isDown = false;
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            m_isDown = IsTouched();
        }
        else if (Input.GetMouseButtonUp(0))
        {
            if (m_isDown && IsTouched())
            {
                SendMessageUpwards(onTouchMethodName, this, SendMessageOptions.DontRequireReceiver);
            }
            m_isDown = false;
        }
    }

    private bool IsTouched()
    {
        RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
        return hit.collider != null && hit.collider.gameObject == gameObject;
    }
}
