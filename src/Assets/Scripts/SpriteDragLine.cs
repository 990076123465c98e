/*
 * Lets the mouse drag a 2D object along the straight segment between startT and endT, using input
 * polled in Update. A press on the object's own collider sets a down flag. The first held frame
 * after that begins the drag: it caches the transform, starts the scale and rotate tweens and
 * changes the sorting. Later frames snap the pointer onto the segment and ease the target toward
 * it. On release it restores the transform and sorting or runs a back effect, may send hover or
 * drop messages to colliders at the trigger point, and raises the C# events. With singleDirection
 * the snapped point can only move nearer to endT, and LineEnd tells when the object has reached
 * endT.
 */
using UnityEngine;
using System;
using DG.Tweening;
using UnityEngine.UI;

public class SpriteDragLine : MonoBehaviour
{
    public Transform startT;
    public Transform endT;

    /// <summary>
    /// When true, KeepSingleDirection rejects any snapped point that is not strictly nearer to endT
    /// than the last accepted one.
    /// </summary>
    public bool singleDirection = false;

    /// <summary>
    /// Threshold for LineEnd, measured from this object's own transform (not dragTarget) to endT.
    /// </summary>
    public float lineEndDistance = 0.5f;

    #region rect



    /// <summary>
    /// Raised just before the drag state is set up, after DragValidCheckEvent has passed.
    /// </summary>
    public event Action<SpriteDragLine> OnPrevBeginDragAction;
    public event Action<SpriteDragLine> OnBeginDragAction;
    public event Action<SpriteDragLine> OnDragAction;
    public event Action<SpriteDragLine> OnEndDragAction;
    /// <summary>
    /// Raised at the start of every BackPosition call, whatever the effect, including ones that
    /// finish at once.
    /// </summary>
    public event Action<SpriteDragLine> OnTweenStartAction;
    public event Action<SpriteDragLine> OnTweenBackAction;
    /// <summary>
    /// Consulted at each drag start; a false result refuses the drag and clears m_canDrag. With
    /// several subscribers, only the last handler's return value counts.
    /// </summary>
    public delegate bool DragValidCheck();
    public event DragValidCheck DragValidCheckEvent;

    /// <summary>
    /// Lerp factor for following the pointer. It is set to 0.3 at drag start and raised by 0.01
    /// each drag frame until it is no longer below 1, so the object closes the full gap after
    /// roughly 70 frames.
    /// </summary>
    private float m_dragMoveDamp;

    private bool m_canDrag = true;


    #endregion

    #region Inspector field
    [Tooltip("拖动的对象，默认为自己.")]
    public Transform dragTarget;
    [Tooltip("如果为null，则使用mainCamera.")]
    public Camera rayCastCamera;
    [Tooltip("射线检测的Layer")]
    public LayerMask dragRayCastMask = -1;
    public LayerMask dropRayCastMask = -1;
    [Tooltip("射线检测的深度(-raycastDepth,raycastDepth)")]
    public float raycastDepth = 100;
    /// <summary>
    /// Transform captured at the start of the current drag; release and BackPosition return to
    /// these values.
    /// </summary>
    private Vector3 m_cachePosition;
    private Vector3 m_cacheScale;
    private Vector3 m_cacheRotation;

    /// <summary>
    /// Transform captured once in Start; only the SetDefault methods use these.
    /// </summary>
    private Vector3 m_defaultPosition;
    private Vector3 m_defaultScale;
    private Vector3 m_defaultRotation;

    [HeaderAttribute("Drag Setting")]
    [Tooltip("在拖动时是否固定在拖动物的原点.")]
    public bool isDragOriginPoint = false;
    [Tooltip("当isDragOriginPoint为true时，拖动时的偏移值.")]
    public Vector2 dragOffset;
    [Tooltip("主要用于影响层级显示.")]
    public float dragOffsetZ = 0;

    public bool dragCheckUGUI = true;
    [Tooltip("判断drag时是否忽略上面")]
    public bool dragIgnoreTop = true;
    [Tooltip("判断drop时是否忽略下面")]
    public bool dropIgnoreBottom = true;

    /// <summary>
    /// World offset from the pointer to the target at drag start. It is added after snapping, so
    /// the grab point stays under the cursor when isDragOriginPoint is false.
    /// </summary>
    private Vector3 m_dragOffset;

    [Tooltip("Drag时的变化的大小.")]
    public float dragChangeScale = 1;
    [Tooltip("Drag时角度的变化值")]
    public float dragChangeRotate = 0;

    [Tooltip("拖动的时候在哪个层.没有设置的话为当前Sort Layer")]
    public string dragSortLayerName;
    [Tooltip("拖动时变化的层级数")]
    public int dragChangeOrder = 0;

    [Tooltip("触发的原点，默认为当前对象")]
    public Transform triggerPos;
    [Tooltip("触发的类型")]
    public TriggerType triggerType = TriggerType.Point;
    [Tooltip("当触发类型为圆时,设置半径")]
    public float triggerRadius = 0.5f;
    [Tooltip("当触发类型为范围时,设置宽高")]
    public Vector2 triggerRange = new Vector2(0.5f, 0.5f);
    public string onHoverMethodName = "OnHover";
    public string onHoverOutMethodName = "OnHoverOut";
    public string onDropMethodName = "OnDrop";

    [HeaderAttribute("Event")]
    public bool sendHoverEvent = false;
    #endregion

    #region Back

    [HeaderAttribute("Back Effect")]
    [Tooltip("释放时，是否自动返回")]
    public bool releaseAutoBack = false;
    [Tooltip("返回时的效果")]
    public DragBackEffect backEffect;

    [Tooltip("效果时间")]
    public float backDuring = 0.5f;
    [Tooltip("Tween 的效果")]
    public Ease tweenEase = Ease.Linear;


    public enum DragBackEffect
    {
        None,
        Immediately,
        TweenPosition,
        TweenScale,
        ScaleDestroy,
        FadeOutDestroy,
        Destroy
    }


    #endregion

    /// <summary>
    /// Real time in seconds at the moment of the press, unaffected by timeScale.
    /// </summary>
    private float m_downTime;
    private Vector3 m_screenPosition;
    private Vector3 m_currentPosition;
    private Vector3 m_mousePressPosition;
    private bool m_isDown;
    private bool m_isDragging;
    public float mouseDownTime
    {
        get { return m_downTime; }
    }
    public Vector3 mousePressPosition
    {
        get { return m_mousePressPosition; }
    }
    public bool isDragging
    {
        // Reads false as soon as the button is released, even before the drag flag itself is
        // cleared.
        get { return m_isDragging && m_isDown; }
    }
    public bool canDrag
    {
        get
        {
            return m_canDrag;
        }
        set
        {
            m_canDrag = value;
            // Turning dragging off also cancels any press or drag in progress.
            if (!value)
            {
                m_isDragging = false;
                m_isDown = false;
            }
        }
    }

    /// <summary>
    /// Depends on dragTarget and triggerPos, which Start fills in when they are left empty.
    /// </summary>
    public Vector3 orginToTriggerOffset
    {
        get { return dragTarget.position - triggerPos.position; }
    }
    private string m_sortLayerName;
    private void OnEnable()
    {

        //这里为了解决拖动中关闭脚本，其他事件无法被响应的bug.
        //加上下面这句就解决了.
        m_isDown = false;
        //如果拖动中禁用，也自动取消拖动.
        m_isDragging = false;
    }
    private void OnDisable()
    {
        //如果拖动中禁用，也自动取消拖动.
        //这里为了解决拖动中关闭脚本，其他事件无法被响应的bug.
        //加上下面这句就解决了.
        m_isDown = false;
        //如果拖动中禁用，也自动取消拖动.
        m_isDragging = false;
    }

    /// <summary>
    /// Last point accepted by KeepSingleDirection. Start seeds it with startT's position, so the
    /// first movement can only head toward endT.
    /// </summary>
    Vector3 lastVector = Vector3.zero;
    /// <summary>
    /// Needs startT set and a SpriteRenderer on dragTarget or one of its children, because both are
    /// dereferenced here without checks.
    /// </summary>
    void Start()
    {
        if (!dragTarget)
        {
            dragTarget = transform;
        }
        if (!triggerPos)
        {
            triggerPos = dragTarget;
        }
        if (!rayCastCamera)
        {
            rayCastCamera = Camera.main;
        }
        m_defaultScale = dragTarget.localScale;
        m_defaultRotation = dragTarget.localEulerAngles;
        m_defaultPosition = dragTarget.position;

        SpriteRenderer sRenderer = dragTarget.GetComponentInChildren<SpriteRenderer>();
        // The sorting layer of the first renderer found is the one restored to every renderer when
        // a drag ends.
        m_sortLayerName = sRenderer.sortingLayerName;
        if (string.IsNullOrEmpty(dragSortLayerName))
        {
            dragSortLayerName = m_sortLayerName;
        }
        lastVector = startT.transform.position;
    }

    public void SetDefaultPosition()
    {
        if (dragTarget)
        {
            dragTarget.position = m_defaultPosition;
        }
    }
    public void SetDefaultRotation()
    {
        if (dragTarget)
        {
            dragTarget.localEulerAngles = m_defaultRotation;
        }
    }
    public void SetDefaultScale()
    {
        if (dragTarget)
        {
            dragTarget.localScale = m_defaultScale;
        }
    }

    void Update()
    {
        //首先禁用状态就不做处理.
        if (!isActiveAndEnabled)
        {
            return;
        }
		// Input is handled only when fewer than two touches are down, so multi-touch does not
		// start or move a drag.
		if(Input.touchCount < 2){
            if (Input.GetMouseButtonDown(0))
            {
                if (!m_isDown && !InputUtil.isOnUI)
                {
                    //检查是否点击在UGUI对象上,这样物体如果在UGUI后面就无法点击
                    if (dragCheckUGUI && InputUtil.CheckMouseOnUI())
                    {
                        return;
                    }

                    // A zero-length cast at the pointer's world point returns every collider in
                    // dragRayCastMask that overlaps that point.
                    RaycastHit2D[] hits = Physics2D.RaycastAll(
                        rayCastCamera.ScreenToWorldPoint(Input.mousePosition),
                        Vector2.zero, 0,
                    dragRayCastMask);
                    if (hits != null && hits.Length > 0)
                    {
                        foreach (var item in hits)
                        {
                            if (item.collider.gameObject == gameObject)
                            {
                                m_isDown = true;
                                m_downTime = Time.realtimeSinceStartup;
                                m_mousePressPosition = Input.mousePosition;
                                break;
                            }
                            // With dragIgnoreTop, only the first hit is examined, so the press
                            // counts only when this object is first in the results; otherwise all
                            // hits are searched.
                            if (dragIgnoreTop)
                            {
                                break;
                            }
                        }
                    }
                }
            }
            else if (m_isDown && Input.GetMouseButton(0))
            {
                OnPointerDragHandler();
            }
            else if (m_isDown && Input.GetMouseButtonUp(0))
            {
                OnPointerUpHandler();
            }
		}
    }

    private void OnPointerBeginDrag()
    {
        if (!enabled || !m_isDown)
        {
            return;
        }
        // A refused check also returns before m_isDragging is set, so the drag handler stops at
        // its next guard.
        if (DragValidCheckEvent != null && !DragValidCheckEvent())
        {
            m_canDrag = false;
            return;
        }

        if (OnPrevBeginDragAction != null)
        {
            OnPrevBeginDragAction(this);
        }
        m_dragMoveDamp = 0.3f;
        m_canDrag = true;
        m_isDragging = true;
        // Stops any running tween on the target, such as a back tween, so it cannot keep moving
        // the object after the values below are cached.
        dragTarget.DOKill();
        m_cachePosition = dragTarget.position;
        m_cacheScale = dragTarget.localScale;
        m_cacheRotation = dragTarget.localEulerAngles;
        if (dragChangeScale != 1)
        {
            dragTarget.DOScale(m_cacheScale * dragChangeScale, 0.25f);
        }
        if (dragChangeRotate != 0)
        {
            dragTarget.DOLocalRotate(m_cacheRotation + new Vector3(0, 0, dragChangeRotate), 0.4f);
        }
        // The z shift is undone on release only when releaseAutoBack is false; the tweened back
        // effect removes it by snapping to the cached position.
        dragTarget.position += new Vector3(0, 0, dragOffsetZ);

        m_currentPosition = m_cachePosition;
        m_dragOffset = Vector3.zero;

        SpriteRenderer[] sRenderers = dragTarget.GetComponentsInChildren<SpriteRenderer>();
        foreach (var item in sRenderers)
        {
            item.sortingLayerName = dragSortLayerName;
            item.sortingOrder += dragChangeOrder;
        }

        // Uses the target's screen depth, so ScreenToWorldPoint maps the mouse onto the same depth
        // as the target.
        m_screenPosition = rayCastCamera.WorldToScreenPoint(dragTarget.position);
        if (!isDragOriginPoint)
        {
            m_dragOffset = dragTarget.position - rayCastCamera.ScreenToWorldPoint(
                new Vector3(Input.mousePosition.x,
                Input.mousePosition.y, m_screenPosition.z));
        }

        if (OnBeginDragAction != null)
        {
            OnBeginDragAction(this);
        }
    }

    /// <summary>
    /// Snaps pos onto the segment. If the two ends share x (within 0.01) it clamps y; if they share
    /// y it clamps x. Otherwise it clamps x to the segment's x range and takes y from the line
    /// through both ends. Example: start (0,0), end (2,4) gives k=2 and b=0; pos (5,1) clamps x to
    /// 2, so the result is (2,4,pos.z). The two axis-aligned cases return z=0 instead of pos.z.
    /// </summary>
    private Vector3 GetCoord(Vector3 pos)
    {
        if (Mathf.Abs(startT.transform.position.x - endT.transform.position.x) <= 0.01f)
        {
            float max = 0f, min = 0f;
            if (startT.transform.position.y > endT.transform.position.y)
            {
                max = startT.transform.position.y;
                min = endT.transform.position.y;
            }
            else
            {
                min = startT.transform.position.y;
                max = endT.transform.position.y;
            }
            float newYpos = pos.y;
            if (newYpos > max)
            {
                newYpos = max;
            }
            else if (newYpos < min)
            {
            	newYpos = min;
            }
            return KeepSingleDirection(new Vector3(startT.position.x, newYpos, 0));
        }

        if (Mathf.Abs(startT.transform.position.y - endT.transform.position.y) <= 0.01f)
        {

            float newXpos = Mathf.Clamp(pos.x, Mathf.Min(startT.position.x, endT.position.x), Mathf.Max(startT.position.x, endT.position.x));
            return KeepSingleDirection(new Vector3(newXpos, startT.position.y, 0));
        }

        // This division cannot be by zero, because the same-x case has already returned above.
        float k = (endT.transform.position.y - startT.transform.position.y) / (endT.transform.position.x - startT.transform.position.x);
        float b = endT.transform.position.y - k * endT.transform.position.x;

        float xpos = Mathf.Clamp(pos.x, Mathf.Min(startT.position.x, endT.position.x), Mathf.Max(startT.position.x, endT.position.x));
        return KeepSingleDirection(new Vector3(xpos, k * xpos + b, pos.z));
    }

    /// <summary>
    /// Example with endT at (10,0) and lastVector at (4,0): a candidate (3,0) is 7 away, which is
    /// not below 6, so (4,0) is kept. A candidate (5,0) is 5 away, so it is accepted and stored.
    /// </summary>
    private Vector3 KeepSingleDirection(Vector3 vector)
    {
        if (singleDirection)
        {
            if (Vector3.Distance(vector, endT.position) >= Vector3.Distance(lastVector, endT.position))
            {
                vector = lastVector;
            }
            lastVector = vector;
        }
        return vector;
    }

    public bool LineEnd()
    {
        float distance = Vector3.Distance(endT.position, this.transform.position);

        if (distance <= lineEndDistance)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Called each frame while the button is held after a valid press. It begins the drag if
    /// needed, then moves the target and sends hover messages.
    /// </summary>
    private void OnPointerDragHandler()
    {
        if (enabled && !m_isDragging)
        {
            OnPointerBeginDrag();
        }

        // Also catches a begin that was refused or a component that was disabled.
        if (!enabled || !m_isDragging)
        {
            return;
        }

        if (m_dragMoveDamp < 1)
        {
            m_dragMoveDamp += 0.01f;
        }
        m_screenPosition = rayCastCamera.WorldToScreenPoint(dragTarget.position);

        Vector3 position = new Vector3(Input.mousePosition.x, Input.mousePosition.y, m_screenPosition.z);

        position = rayCastCamera.ScreenToWorldPoint(position);
        
        // The pointer is snapped onto the segment before the grab offset is added, so that offset
        // can carry the target off the line.
        m_currentPosition = GetCoord(position);

        if (!isDragOriginPoint)
        {
            m_currentPosition += m_dragOffset;
        }
        else
        {
            m_currentPosition += new Vector3(dragOffset.x, dragOffset.y, 0);
        }
        // Example: with damp 0.3, target at x=0 and goal x=10, the target moves to x=3 this frame.
        dragTarget.position = Vector3.Lerp(dragTarget.position, m_currentPosition, m_dragMoveDamp);


        if (sendHoverEvent)
        {
            Collider2D[] hits = null;
            if (triggerType == TriggerType.Point)
            {
                hits = Physics2D.OverlapPointAll(triggerPos.position, dropRayCastMask, -raycastDepth, raycastDepth);
            }
            else if (triggerType == TriggerType.Circle)
            {
                hits = Physics2D.OverlapCircleAll(triggerPos.position, triggerRadius, dropRayCastMask, -raycastDepth, raycastDepth);
            }
            else if (triggerType == TriggerType.Range)
            {
                // triggerRange holds half-extents, so it is doubled to get the box size; the box
                // is rotated with triggerPos.
                hits = Physics2D.OverlapBoxAll(triggerPos.position, triggerRange * 2, triggerPos.eulerAngles.z, dropRayCastMask, -raycastDepth, raycastDepth);
            }
            if (hits != null && hits.Length > 0)
            {
                foreach (var item in hits)
                {
                    if (item.gameObject != gameObject)
                    {
                        item.SendMessage(onHoverMethodName, dragTarget.gameObject, SendMessageOptions.DontRequireReceiver);
                    }
                    // With dropIgnoreBottom, only the first overlap is considered; otherwise every
                    // other collider gets the message. The dragged object then receives the whole
                    // array.
                    if (dropIgnoreBottom)
                    {
                        break;
                    }
                }
                gameObject.SendMessage(onHoverMethodName, hits, SendMessageOptions.DontRequireReceiver);
            }
            else
            {
                // Nothing overlaps, so the dragged object alone receives the hover-out message.
                gameObject.SendMessage(onHoverOutMethodName, SendMessageOptions.DontRequireReceiver);
            }
        }

        if (OnDragAction != null)
        {
            OnDragAction(this);
        }
    }
    private void OnApplicationFocus(bool flag)
    {
        // Losing focus mid-drag is treated as a release, so the object is not left in the drag
        // state.
        if (!flag && m_canDrag && m_isDragging)
        {
            OnPointerUpHandler();
        }
    }

    private void OnPointerUpHandler()
    {
        // Cleared before the guard, so a press that never turned into a drag still frees the next
        // press.
        m_isDown = false;
        if (!enabled || !m_isDragging)
        {
            return;
        }
        m_isDragging = false;

        DOTween.Kill(dragTarget);
        if (dragChangeScale != 0)
        {
            dragTarget.DOScale(m_cacheScale, 0.25f);
        }
        if (dragChangeRotate != 0)
        {
            dragTarget.DOLocalRotate(m_cacheRotation, 0.25f);
        }

        // BackPosition restores sorting itself for its reset effects. Otherwise the z shift and
        // the sorting are undone here.
        if (releaseAutoBack)
        {
            BackPosition();
        }
        else
        {
            dragTarget.position -= new Vector3(0, 0, dragOffsetZ);

            SpriteRenderer[] sRenderers = dragTarget.GetComponentsInChildren<SpriteRenderer>();
            foreach (var item in sRenderers)
            {
                item.sortingLayerName = m_sortLayerName;
                item.sortingOrder -= dragChangeOrder;
            }
        }

        if (sendHoverEvent)
        {
            Collider2D[] hits = null;
            if (triggerType == TriggerType.Point)
            {
                hits = Physics2D.OverlapPointAll(triggerPos.position, dropRayCastMask, -raycastDepth, raycastDepth);
            }
            else if (triggerType == TriggerType.Circle)
            {
                hits = Physics2D.OverlapCircleAll(triggerPos.position, triggerRadius, dropRayCastMask, -raycastDepth, raycastDepth);
            }
            else if (triggerType == TriggerType.Range)
            {
                hits = Physics2D.OverlapBoxAll(triggerPos.position, triggerRange * 2, triggerPos.eulerAngles.z, dropRayCastMask, -raycastDepth, raycastDepth);
            }
            if (hits != null && hits.Length > 0)
            {
                foreach (var item in hits)
                {
                    if (item.gameObject != gameObject)
                    {
                        // Drop targets receive the dragged GameObject as the message argument.
                        item.SendMessage(onDropMethodName, dragTarget.gameObject, SendMessageOptions.DontRequireReceiver);
                    }
                    if (dropIgnoreBottom)
                    {
                        break;
                    }
                }
                gameObject.SendMessage(onDropMethodName, hits, SendMessageOptions.DontRequireReceiver);
            }
        }

        if (OnEndDragAction != null)
        {
            OnEndDragAction(this);
        }
    }

    /// <summary>
    /// Runs BackPosition with one effect and then restores the configured backEffect. Tween
    /// callbacks do not read backEffect, so restoring it straight away is harmless.
    /// </summary>
    public void BackPosition(DragBackEffect effect)
    {
        DragBackEffect cache = backEffect;
        backEffect = effect;
        BackPosition();
        backEffect = cache;
    }

    public void BackPosition()
    {
        if (OnTweenStartAction != null)
        {
            OnTweenStartAction(this);
        }
        switch (backEffect)
        {
            case DragBackEffect.Immediately:
                // Renderers are taken from this object's children, while drag start changed those
                // under dragTarget; the two sets are the same when dragTarget is this transform,
                // which is the default.
                SpriteRenderer[] sRenderers = GetComponentsInChildren<SpriteRenderer>();
                foreach (var item in sRenderers)
                {
                    item.sortingLayerName = m_sortLayerName;
                    item.sortingOrder -= dragChangeOrder;
                }
                dragTarget.position = m_cachePosition;
                dragTarget.localEulerAngles = m_cacheRotation;
                dragTarget.localScale = m_cacheScale;
                break;
            case DragBackEffect.Destroy:
                GameObject.Destroy(dragTarget.gameObject);
                break;
            case DragBackEffect.TweenPosition:
                // Disabling the component stops Update, so no new press starts while the tween
                // runs; the completion callback turns it back on.
                enabled = false;
                m_canDrag = false;
                dragTarget.DOLocalRotate(m_cacheRotation, backDuring).SetEase(tweenEase);
                dragTarget.DOScale(m_cacheScale, backDuring).SetEase(tweenEase);
                // Only x and y are tweened. The completion snap to the full cached position then
                // removes the drag z shift.
                dragTarget.DOMove(new Vector3(m_cachePosition.x, m_cachePosition.y, dragTarget.position.z), backDuring)
                    .SetEase(tweenEase).OnComplete(() =>
                {
                    enabled = true;
                    m_canDrag = true;
                    dragTarget.position = m_cachePosition;
                    SpriteRenderer[] sRenderers1 = GetComponentsInChildren<SpriteRenderer>();
                    foreach (var item in sRenderers1)
                    {
                        item.sortingLayerName = m_sortLayerName;
                        item.sortingOrder -= dragChangeOrder;
                    }
                    if (OnTweenBackAction != null)
                    {
                        OnTweenBackAction(this);
                    }
                });
                break;
            case DragBackEffect.TweenScale:
                enabled = false;
                m_canDrag = false;

                SpriteRenderer[] sRenderers2 = GetComponentsInChildren<SpriteRenderer>();
                foreach (var item in sRenderers2)
                {
                    item.sortingLayerName = m_sortLayerName;
                    item.sortingOrder -= dragChangeOrder;
                }
                dragTarget.position = m_cachePosition;
                // The target jumps back to its cached spot at zero scale and grows to its cached
                // size.
                dragTarget.localScale = Vector3.zero;
                dragTarget.localEulerAngles = m_cacheRotation;
                dragTarget.DOScale(m_cacheScale, backDuring).SetEase(tweenEase)
                    .OnComplete(() =>
                    {
                        enabled = true;
                        m_canDrag = true;
                        if (OnTweenBackAction != null)
                        {
                            OnTweenBackAction(this);
                        }
                    });
                break;
            case DragBackEffect.ScaleDestroy:
                // The destroy effects never re-enable the component, since the object is destroyed
                // when the tween ends.
                enabled = false;
                m_canDrag = false;
                dragTarget.DOScale(Vector3.zero, backDuring).SetEase(tweenEase).OnComplete(() =>
                {
                    GameObject.Destroy(dragTarget.gameObject);
                    if (OnTweenBackAction != null)
                    {
                        OnTweenBackAction(this);
                    }
                });
                break;
            case DragBackEffect.FadeOutDestroy:
                enabled = false;
                m_canDrag = false;
                dragTarget.GetComponentInChildren<SpriteRenderer>().DOFade(0, backDuring).SetEase(tweenEase).OnComplete(() =>
                {
                    GameObject.Destroy(dragTarget.gameObject);
                    if (OnTweenBackAction != null)
                    {
                        OnTweenBackAction(this);
                    }
                });
                break;
            // Covers None, and behaves the same as Immediately.
            default:
                SpriteRenderer[] sRenderers3 = GetComponentsInChildren<SpriteRenderer>();
                foreach (var item in sRenderers3)
                {
                    item.sortingLayerName = m_sortLayerName;
                    item.sortingOrder -= dragChangeOrder;
                }
                dragTarget.position = m_cachePosition;
                dragTarget.localEulerAngles = m_cacheRotation;
                dragTarget.localScale = m_cacheScale;
                break;
        }
    }

    #region 拖动相关类型

    /// <summary>
    /// Shape of the overlap test at triggerPos used for hover and drop: a point, a circle of
    /// triggerRadius, or a box of half-extents triggerRange.
    /// </summary>
    public enum TriggerType
    {
        Point,
        Circle,
        Range,
    };
    #endregion
}
