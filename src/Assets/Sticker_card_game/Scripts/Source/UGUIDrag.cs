/*
 * Lets an object be dragged under the pointer in world space. Begin-drag first tells its
 * listeners, then records the start position and the offset from the pointer's world point. Each
 * drag keeps that offset. End-drag tells its listeners, who may call BackPosition to return the
 * object to where the drag began.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

public class UGUIDrag : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public event Action<UGUIDrag, PointerEventData> OnPrevBeginDragAction;
    public event Action<UGUIDrag, PointerEventData> OnEndDragAction;

    private Vector3 m_beginPosition;
    private Vector3 m_dragOffset;

    public void OnBeginDrag(PointerEventData eventData)
    {
        if (OnPrevBeginDragAction != null)
        {
            OnPrevBeginDragAction(this, eventData);
        }
        m_beginPosition = transform.position;
        m_dragOffset = transform.position - Camera.main.ScreenToWorldPoint(eventData.position);
    }

    public void OnDrag(PointerEventData eventData)
    {
        Vector3 position = Camera.main.ScreenToWorldPoint(eventData.position) + m_dragOffset;
        // Keeps the start z, so the drag never changes the object's depth, whatever
        // ScreenToWorldPoint gives.
        transform.position = new Vector3(position.x, position.y, m_beginPosition.z);
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (OnEndDragAction != null)
        {
            OnEndDragAction(this, eventData);
        }
    }

    public void BackPosition()
    {
        transform.position = m_beginPosition;
    }
}
