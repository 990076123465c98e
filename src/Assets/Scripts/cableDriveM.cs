/*
 * Runs a drag-and-drop mini game on a UI hierarchy that it reaches by child path. The player drags
 * two koala sprites onto a spot near anchored (0, 110), and once both are placed a button slides
 * into view. Releasing over that button, or swiping down across it, sends the train off and shows
 * a level-up panel. Update polls the left mouse button each frame and routes press, hold and
 * release through a 2D point raycast, filtered by the "drivegame" tag and by object names. The
 * dragged koala is carried in trans from hold to release, the two success flags gate the button,
 * and gameisEnd blocks all input once the ending chain starts.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class cableDriveM : MonoBehaviour
{
    /// <summary>
    /// Holds the koala being dragged. It is set on every held frame in which the raycast hits a
    /// koala and cleared on release, so release only judges a drop when a drag actually happened.
    /// </summary>
    private Transform trans;
    private bool koalaboySucceed = false;
    private bool koalagirlSucceed = false;
    /// <summary>
    /// Starts true so input is ignored until Start clears it. It is set true again the moment the
    /// ending begins, so that chain cannot be started twice.
    /// </summary>
    private bool gameisEnd = true;

    private Vector2 targetfinalPos = Vector2.zero;
    /// <summary>
    /// Drop target in anchored coordinates; release compares the koala's anchored position to it
    /// using distanceThreshold.
    /// </summary>
    private Vector2 targetPos = new Vector2(0, 110);
    private float distanceThreshold = 200f;
    private Vector2 initializedPos = Vector2.zero;

    /// <summary>
    /// Becomes "complete" on the first held frame that reaches the button, and firstPos stores the
    /// screen point of that frame; later held frames measure the swipe from there.
    /// </summary>
    private string currentTarget = string.Empty;
    private Vector2 firstPos = Vector2.zero;

    public enum moveDirection { left, right, up, down, none, all }

    void Start()
    {
        gameisEnd = false;

        // bg2/door 淡出
        transform.Find("bg2/door").GetComponent<UnityEngine.UI.Image>().DOFade(0f, 1f);

        // 提示
        if (TipsManager.instance.GetisShowTips() && TipsManager.instance.GetdrivegameTip())
        {
            // The hint tween loops forever (-1 loops, restarting every 2 s), so it keeps running
            // until it is killed on the first click.
            transform.Find("tip").GetComponent<RectTransform>().DOAnchorPos(new Vector2(-74f, 182f), 2f)
                .SetLoops(-1, LoopType.Restart);
            transform.Find("tip").gameObject.SetActive(true);
        }
    }

    void Update()
    {
        if (gameisEnd) return;

        // 鼠标按下
        if (Input.GetMouseButtonDown(0))
        {
            if (transform.Find("tip").gameObject.activeSelf)
            {
                transform.Find("tip").gameObject.SetActive(false);
                // DOKill stops that endless loop; hiding the object alone would leave the tween
                // alive.
                transform.Find("tip").GetComponent<RectTransform>().DOKill();
            }

            // A zero direction turns the raycast into a point test that returns whatever 2D
            // collider lies under the cursor.
            RaycastHit2D raycastHit2D = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
            if (raycastHit2D.collider != null && raycastHit2D.collider.gameObject.tag == "drivegame")
            {
                if (raycastHit2D.collider.gameObject.name == "koala_boy" || raycastHit2D.collider.gameObject.name == "koala_girl")
                    brameTia.AudioManager.instance.PlayButtonSound();
            }
        }

        // 鼠标拖拽
        if (Input.GetMouseButton(0))
        {
            RaycastHit2D raycastHit2D = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
            if (raycastHit2D.collider != null && raycastHit2D.collider.gameObject.tag == "drivegame")
            {
                if (raycastHit2D.collider.gameObject.name == "koala_boy")
                {
                    trans = raycastHit2D.collider.gameObject.transform;
                    transform.Find("koala_boy").GetComponent<Animator>().CrossFade("normal", 0.01f);
                    // Keeping the koala under the cursor lets the next frame's raycast hit it
                    // again. ScreenToWorldPoint of the mouse (z 0) lands at the camera's depth, so
                    // the next two lines rewrite the anchored position with z forced back to 0.
                    transform.Find("koala_boy").transform.position = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                    targetfinalPos = transform.Find("koala_boy").GetComponent<RectTransform>().anchoredPosition;
                    transform.Find("koala_boy").GetComponent<RectTransform>().anchoredPosition3D = new Vector3(targetfinalPos.x, targetfinalPos.y, 0f);
                }
                else if (raycastHit2D.collider.gameObject.name == "koala_girl")
                {
                    trans = raycastHit2D.collider.gameObject.transform;
                    transform.Find("koala_girl").GetComponent<Animator>().CrossFade("normal", 0.01f);
                    transform.Find("koala_girl").transform.position = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                    targetfinalPos = transform.Find("koala_girl").GetComponent<RectTransform>().anchoredPosition;
                    transform.Find("koala_girl").GetComponent<RectTransform>().anchoredPosition3D = new Vector3(targetfinalPos.x, targetfinalPos.y, 0f);
                }
                else if (raycastHit2D.collider.gameObject.name == "btn_complete")
                {
                    if (currentTarget != "complete")
                    {
                        currentTarget = "complete";
                        firstPos = Input.mousePosition;
                    }
                    else
                    {
                        // Example: firstPos (400, 300) moving to (402, 290) is about 10.2 pixels
                        // at roughly 281 degrees, which falls in the down sector and passes the
                        // 5-pixel minimum.
                        if (GetMoveDirection(firstPos, Input.mousePosition) == moveDirection.down &&
                            Vector2.Distance(firstPos, Input.mousePosition) > 5f)
                        {
                            // Setting gameisEnd first makes Update return early from the next
                            // frame on, so the release branch cannot start the chain a second
                            // time.
                            gameisEnd = true;
                            brameTia.AudioManager.instance.PlaySound("siren_sound");
                            // The ending runs as a chain: the button drops with a bounce, then the
                            // train moves off, then the level-up panel appears and FinishDrive
                            // starts.
                            transform.Find("btn_complete").GetComponent<RectTransform>()
                                .DOAnchorPosY(-120f, 2f)
                                .SetEase(Ease.OutBounce)
                                .OnComplete(() =>
                                {
                                    transform.Find("train").GetComponent<RectTransform>()
                                        .DOAnchorPos(new Vector2(1190f, 735f), 2f)
                                        .SetEase(Ease.InSine)
                                        .OnComplete(() =>
                                        {
                                            transform.Find("levelanimation").gameObject.SetActive(true);
                                            transform.Find("levelanimation/LevelUp2").GetComponent<LevelUp2>().ShowLevelUp();
                                            StartCoroutine(FinishDrive());
                                        });
                                });
                        }
                    }
                }
            }
        }

        // 鼠标释放
        if (Input.GetMouseButtonUp(0))
        {
            if (trans != null)
            {
                // Example: a drop at (50, 200) is about 103 from (0, 110) and counts. The start
                // spot (130, -210) is about 345 away, so releasing without moving sends the koala
                // home.
                if (Vector2.Distance(trans.GetComponent<RectTransform>().anchoredPosition, targetPos) < distanceThreshold)
                {
                    if (trans.name == "koala_boy")
                        koalaboySucceed = true;
                    else if (trans.name == "koala_girl")
                        koalagirlSucceed = true;

                    brameTia.AudioManager.instance.PlaySound("puzzle_correct_game");
                    StartCoroutine(showStar());
                    // Deactivating the placed koala takes its collider out of raycasts, so it
                    // cannot be picked up again.
                    trans.gameObject.SetActive(false);
                    trans = null;

                    if (koalaboySucceed && koalagirlSucceed)
                    {
                        // The collider is enabled only when the 1 s slide ends, so the raycast can
                        // find the button only once it is in place.
                        transform.Find("btn_complete").GetComponent<RectTransform>()
                            .DOAnchorPosY(90f, 1f)
                            .OnComplete(() =>
                            {
                                transform.Find("btn_complete").GetComponent<BoxCollider2D>().enabled = true;
                            });
                    }
                }
                else
                {
                    // A miss plays the wave animation and snaps the koala back to its fixed start
                    // spot.
                    trans.GetComponent<Animator>().CrossFade("wave", 0.01f);
                    if (trans.name == "koala_boy")
                        trans.GetComponent<RectTransform>().anchoredPosition = new Vector2(130f, -210f);
                    else if (trans.name == "koala_girl")
                        trans.GetComponent<RectTransform>().anchoredPosition = new Vector2(325f, -210f);
                    trans = null;
                }
            }

            // A hold that reached the button ends the game on release even without a downward
            // swipe; the swipe check above only starts the same chain earlier.
            if (currentTarget == "complete")
            {
                gameisEnd = true;
                brameTia.AudioManager.instance.PlaySound("siren_sound");
                transform.Find("btn_complete").GetComponent<RectTransform>()
                    .DOAnchorPosY(-120f, 2f)
                    .SetEase(Ease.OutBounce)
                    .OnComplete(() =>
                    {
                        transform.Find("train").GetComponent<RectTransform>()
                            .DOAnchorPos(new Vector2(1190f, 735f), 2f)
                            .SetEase(Ease.InSine)
                            .OnComplete(() =>
                            {
                                transform.Find("levelanimation").gameObject.SetActive(true);
                                transform.Find("levelanimation/LevelUp2").GetComponent<LevelUp2>().ShowLevelUp();
                                StartCoroutine(FinishDrive());
                            });
                    });
            }
        }
    }

    /// <summary>
    /// Flashes the star object for 0.9 s after a correct drop.
    /// </summary>
    IEnumerator showStar()
    {
        transform.Find("star").gameObject.SetActive(true);
        yield return new WaitForSeconds(0.9f);
        transform.Find("star").gameObject.SetActive(false);
    }

    /// <summary>
    /// Vector2.Angle returns an unsigned 0–180 angle from the right axis, so downward moves are
    /// mirrored into 180–360 to cover the full circle. Exact sector edges (15, 160, 225, 315) and
    /// an angle of 0 return none. An angle of 0 covers both no movement and a move straight right.
    /// </summary>
    public moveDirection GetMoveDirection(Vector2 startPos, Vector2 mousePos)
    {
        float angle = Vector2.Angle(mousePos - startPos, Vector2.right);
        if (startPos.y > mousePos.y) angle = 360f - angle;
        if ((angle > 315f && angle < 360f) || (angle > 0f && angle < 15))
            return moveDirection.right;
        else if (angle > 15f && angle < 160f)
            return moveDirection.up;
        else if (angle > 160 && angle < 225)
            return moveDirection.left;
        else if (angle > 225 && angle < 315)
            return moveDirection.down;
        else
            return moveDirection.none;
    }

    /// <summary>
    /// Plays the success sound, waits 8 s, then deactivates and destroys this object together with
    /// all its children.
    /// </summary>
    IEnumerator FinishDrive()
    {
        brameTia.AudioManager.instance.PlaySound("game_success_sound");
        yield return new WaitForSeconds(8f);
        transform.gameObject.SetActive(false);
        Destroy(transform.gameObject);
    }
}
