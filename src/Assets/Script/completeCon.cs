/*
 * Runs a pull-down gesture on a UI element. ShowComplete slides the element up, then enables its
 * collider and opens input; in the "DrawLineMask" and "Stickers" scenes it can also show a bobbing
 * tip, if TipsManager allows it. While input is open, Update watches for a press on the
 * "btn_complete" object tagged "drivegame". A downward drag of more than 5 pixels, or releasing
 * after that press, closes input, plays a sound and slides the element down. OnPullRingEnd fires
 * once that tween finishes. gameisEnd gates all of this, so the pull can trigger only once per
 * ShowComplete.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;
using UnityEngine.Events;
public class completeCon : MonoBehaviour {

    public UnityAction OnPullRingEnd;

    public enum moveDirection
    {
        left,
        right,
        up,
        down,
        none,
        all,
    }
    /// <summary>
    /// Set to "complete" while the current press has hit the button, and cleared when the pull
    /// triggers.
    /// </summary>
    string currentTarget=string.Empty;
    /// <summary>
    /// Screen position where the press first hit the button; later drag directions are measured
    /// from it.
    /// </summary>
    Vector2 firstPos = Vector2.zero;


    /// <summary>
    /// Starts true, so Update ignores input until ShowComplete's tween has finished.
    /// </summary>
    bool gameisEnd = true;
    public void ShowComplete()
    {
        // The collider and input are enabled only after the slide-up completes, so the element
        // cannot be pulled while it is still moving.
        GetComponent<RectTransform>().DOAnchorPosY(90, 1f).OnComplete(() => {


            GetComponent<BoxCollider2D>().enabled = true;
            gameisEnd = false;
            if (TipsManager.instance.GetisShowTips())
            {
               if( SceneManager.GetActiveScene().name == "DrawLineMask")
                {
                    if (TipsManager.instance.GetcolorPullgameTip())
                    {
                        this.transform.parent.transform.Find("tip").GetComponent<RectTransform>().DOAnchorPosY(this.transform.parent.transform.Find("tip").GetComponent<RectTransform>().anchoredPosition.y - 10, 1f).SetLoops(-1, LoopType.Yoyo);
                        this.transform.parent.transform.Find("tip").GetComponent<Image>().color = new Color32(255,255,255,255);
                    }
                }
                else if (SceneManager.GetActiveScene().name == "Stickers")
                {
                    if (TipsManager.instance.GetstickerPullgameTip())
                    {
                        this.transform.parent.transform.Find("tip").GetComponent<RectTransform>().DOAnchorPosY(this.transform.parent.transform.Find("tip").GetComponent<RectTransform>().anchoredPosition.y - 10, 1f).SetLoops(-1, LoopType.Yoyo);
                        this.transform.parent.transform.Find("tip").GetComponent<Image>().color = new Color32(255, 255, 255, 255);
                    }
                }
            }
        });
    }
    private void Update()
    {

        if (Input.GetMouseButtonDown(0))
        {
            if (SceneManager.GetActiveScene().name == "DrawLineMask")
            {
                // Alpha is 1 only after ShowComplete has coloured the tip, so a click hides it
                // only once it is shown; DOKill stops the endless yoyo tween.
                if (this.transform.parent.transform.Find("tip").GetComponent<Image>().color.a == 1)
                {
                    this.transform.parent.transform.Find("tip").gameObject.SetActive(false);
                    this.transform.parent.transform.Find("tip").GetComponent<RectTransform>().DOKill();
                }
            }
            else if (SceneManager.GetActiveScene().name == "Stickers")
            {
                if (this.transform.parent.transform.Find("tip").GetComponent<Image>().color.a == 1)
                {
                    this.transform.parent.transform.Find("tip").gameObject.SetActive(false);
                    this.transform.parent.transform.Find("tip").GetComponent<RectTransform>().DOKill();
                }
            }
        }


        if (!gameisEnd)
        {
            if (Input.GetMouseButton(0))
            {
                // A zero-direction ray acts as a point test under the cursor.
                RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
                if (hit.collider!=null)
                {
                    if (hit.collider.gameObject.tag == "drivegame" && hit.collider.gameObject.name == "btn_complete")
                    {
                        // The first frame on the button only records the start point; later frames
                        // compare against it.
                        if(currentTarget!= "complete")
                        {
                            currentTarget = "complete";
                            firstPos = Input.mousePosition;
                        }
                        else
                        {
                            // Example: firstPos (100,200) and mouse (102,190) give 281.3 degrees,
                            // which is down, and a distance of about 10.2, which is over 5, so the
                            // pull triggers.
                            if (GetMoveDirection(firstPos, Input.mousePosition) == moveDirection.down && Vector2.Distance(firstPos, Input.mousePosition) >5)
                            {
                                gameisEnd = true;
                                currentTarget = string.Empty;
                                brameTia.AudioManager.instance.PlaySound("siren_sound");
                                GetComponent<RectTransform>().DOAnchorPosY(-120, 2f).SetEase(Ease.OutBounce).OnComplete(() => {
                                    if(OnPullRingEnd!=null)
                                    {
                                        OnPullRingEnd();
                                    }
                                });
                            }
                        }
                    }
                }
            }
            // Releasing after the button was pressed also triggers the pull, even without a drag.
            if (Input.GetMouseButtonUp(0) && currentTarget == "complete")
            {
                currentTarget = string.Empty;
                gameisEnd = true;
                brameTia.AudioManager.instance.PlaySound("siren_sound");
                GetComponent<RectTransform>().DOAnchorPosY(-120, 2f).SetEase(Ease.OutBounce).OnComplete(() => {
                    if (OnPullRingEnd != null)
                    {
                        OnPullRingEnd();
                    }
                });
            }
        }
    }
    public moveDirection GetMoveDirection(Vector2 startPos, Vector2 mousePos)
    {
        // 求鼠标滑动这个向量和横向单位向量的夹角，即方向与横向单位向量的夹角
        float angle = Vector2.Angle(mousePos - startPos, Vector2.right);

        // 方向判断
        if (startPos.y > mousePos.y)
        {
            // Mirrors downward drags into 180–360. A drag at 78.7 degrees that moves downward
            // becomes 281.3.
            angle = 360 - angle;
        }

        // Exact boundary angles such as 0, 15, 160, 225 and 315 match no range and return none, as
        // does a zero-length drag.
        if ((angle > 315 && angle < 360) || (angle > 0 && angle < 15))
        {
            return moveDirection.right;
        }
        if (angle > 15 && angle < 160)
        {
            return moveDirection.up;
        }
        if (angle > 160 && angle < 225)
        {
            return moveDirection.left;
        }
        if (angle > 225 && angle < 315)
        {
            return moveDirection.down;
        }
        return moveDirection.none;
    }
}
