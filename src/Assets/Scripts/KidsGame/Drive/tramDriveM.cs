/*
 * Runs a drag-and-drop boarding game: the train slides in, the player drags two koalas to a drop
 * point, and once both are aboard a button is pulled down to send the train away. Start opens
 * input by clearing gameisEnd after the arrival tween. Update then handles each frame's press,
 * hold and release, with trans carrying the dragged koala from the hold branch to the release
 * branch. Each good drop sets that koala's flag; with both set, the complete button slides up.
 * Touching it and either swiping down or releasing sets gameisEnd and chains the exit tween, the
 * level-up animation and FinishDrive.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using brameTia;
using UnityEngine.SceneManagement;
public class tramDriveM : MonoBehaviour {

    /// <summary>
    /// Labels returned by GetMoveDirection; all is never returned by it.
    /// </summary>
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
    /// Koala under the pointer while held, reassigned every held frame from the raycast; a non-null
    /// value on release means a drop must be judged.
    /// </summary>
    Transform trans;
    /// <summary>
    /// Each is set once its koala lands near targetPos and is never reset here; both true reveals
    /// the complete button.
    /// </summary>
    bool koalaboySucceed, koalagirlSucceed;

    /// <summary>
    /// Starts true so Update ignores input until the arrival tween ends, and is set true again when
    /// the ending begins, so later frames cannot restart it.
    /// </summary>
    bool gameisEnd = true;

    /// <summary>
    /// Scratch copy of the dragged koala's anchored position, used only to write it back with z
    /// zeroed.
    /// </summary>
    Vector2 targetfinalPos = Vector2.zero;
    /// <summary>
    /// Drop point in the koalas' anchored coordinates. A release at (120,40) is about 139 from it
    /// and counts, while (0,-100) is 210 away and snaps back.
    /// </summary>
    Vector2 targetPos = new Vector2(0, 110);//目标位置參照物
    float distanceThreshold = 200f;
    Vector2 initializedPos = Vector2.zero;

    /// <summary>
    /// Becomes "complete" on the first held frame over btn_complete and is never cleared; later
    /// held frames then test the swipe, and the release starts the ending.
    /// </summary>
    string currentTarget = string.Empty;

    /// <summary>
    /// Pointer position in screen pixels when btn_complete was first touched, used as the swipe's
    /// start.
    /// </summary>
    Vector2 firstPos = Vector2.zero;

    /// <summary>
    /// The train slides to x -370 over 2 seconds; only then does the door fade and input open, and
    /// the looping hint appears only when both TipsManager checks pass.
    /// </summary>
    void Start () {
        transform.Find("train").GetComponent<RectTransform>().DOAnchorPosX(-370, 2).OnComplete(() =>
        {
            transform.Find("bg2/door").GetComponent<Image>().DOFade(0,0.5f);
            gameisEnd = false;

            if (TipsManager.instance.GetisShowTips() && TipsManager.instance.GetdrivegameTip())
            {
                transform.Find("tip").GetComponent<RectTransform>().DOAnchorPos(new Vector2(-43, -5), 2).SetLoops(-1);
                transform.Find("tip").gameObject.SetActive(true);
            }
        });
	}
	
	void Update ()
    {
        if (!gameisEnd)
        {
            if (Input.GetMouseButtonDown(0))
            {
                // The first press hides the hint and kills its looping tween without completing
                // it.
                if (transform.Find("tip").gameObject.activeSelf)
                {
                    transform.Find("tip").gameObject.SetActive(false);
                    transform.Find("tip").GetComponent<RectTransform>().DOKill(false);
                }
                Vector2 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                // A zero-direction ray hits only the collider at the pointer point.
                RaycastHit2D hitObject = Physics2D.Raycast(mousePos, Vector2.zero);
                if (hitObject.collider != null && hitObject.collider.gameObject.tag == "drivegame")
                {
                    if (hitObject.collider.gameObject.name == "koala_boy"|| hitObject.collider.gameObject.name == "koala_girl")
                    {
                        AudioManager.instance.PlayButtonSound();
                    }                   
                }
            }


            if (Input.GetMouseButton(0))
            {
                Vector2 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                RaycastHit2D hitObject = Physics2D.Raycast(mousePos, Vector2.zero);
                if (hitObject.collider != null && hitObject.collider.gameObject.tag == "drivegame")
                {
                    if (hitObject.collider.gameObject.name == "koala_boy")
                    {
                        // The koala's world position follows the pointer, then its anchored
                        // position is rewritten with z 0 so only x and y change; the normal
                        // animation replaces any wave.
                        trans = hitObject.collider.gameObject.transform;
                        transform.Find("koala_boy").GetComponent<Animator>().CrossFade("normal", 0.01f);
                        transform.Find("koala_boy").transform.position = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                        targetfinalPos = transform.Find("koala_boy").GetComponent<RectTransform>().anchoredPosition;
                        transform.Find("koala_boy").GetComponent<RectTransform>().anchoredPosition3D = new Vector3(targetfinalPos.x, targetfinalPos.y, 0);
                    }
                    else if (hitObject.collider.gameObject.name == "koala_girl")
                    {
                        trans = hitObject.collider.gameObject.transform;
                        transform.Find("koala_girl").GetComponent<Animator>().CrossFade("normal", 0.01f);
                        transform.Find("koala_girl").transform.position = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                        targetfinalPos = transform.Find("koala_girl").GetComponent<RectTransform>().anchoredPosition;
                        transform.Find("koala_girl").GetComponent<RectTransform>().anchoredPosition3D = new Vector3(targetfinalPos.x, targetfinalPos.y, 0);
                    }
                    else if (hitObject.collider.gameObject.name == "btn_complete")
                    {
                        // The first held frame on the button only records the start point; later
                        // frames measure from it.
                        if (currentTarget != "complete")
                        {
                            currentTarget = "complete";
                            firstPos = Input.mousePosition;
                        }
                        else
                        {
                            // Triggers when the pointer has moved downward (225 to 315 degrees) by
                            // more than 5 pixels, e.g. from (400,300) to (400,280).
                            if (GetMoveDirection(firstPos, Input.mousePosition) == moveDirection.down && Vector2.Distance(firstPos, Input.mousePosition) > 5f)
                            {
                                gameisEnd = true;
                                AudioManager.instance.PlaySound("siren_sound");
                                // Each step waits for the previous tween's OnComplete: button down
                                // to y -120, train out to x 1250, then level-up and FinishDrive.
                                transform.Find("btn_complete").GetComponent<RectTransform>().DOAnchorPosY(-120, 2).SetEase(Ease.OutQuint).OnComplete(() =>
                                {
                                   
                                    transform.Find("train").GetComponent<RectTransform>().DOAnchorPosX(1250, 2).SetEase(Ease.InQuad).OnComplete(() =>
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
            
            if (Input.GetMouseButtonUp(0))
            {
                if (trans != null)
                {
                    // Success hides the koala and clears trans, so the next release skips this
                    // block for it.
                    if (Vector2.Distance(trans.GetComponent<RectTransform>().anchoredPosition, targetPos) < distanceThreshold)
                    {
                        AudioManager.instance.PlaySound("puzzle_correct_game");
                        if (trans.name == "koala_boy")
                        {
                            koalaboySucceed = true;
                        }
                        else if (trans.name == "koala_girl")
                        {
                            koalagirlSucceed = true;
                        }
                        StartCoroutine(showStar());                     
                        trans.gameObject.SetActive(false);
                        trans = null;

                        // The collider is enabled only when the slide to y 90 finishes, so the
                        // button cannot be touched while moving.
                        if (koalaboySucceed && koalagirlSucceed)
                        {
                            transform.Find("btn_complete").GetComponent<RectTransform>().DOAnchorPosY(90, 1).OnComplete(() =>
                            {
                                transform.Find("btn_complete").GetComponent<BoxCollider2D>().enabled = true;
                            });
                        }
                    }
                    else
                    {
                        // A miss plays wave and returns the koala to its fixed start: boy at
                        // (130,-210), girl at (325,-210).
                        trans.GetComponent<Animator>().CrossFade("wave", 0.01f);
                        if (trans.name == "koala_boy")
                        {
                            trans.GetComponent<RectTransform>().anchoredPosition = new Vector2(130, -210);
                        }
                        else if (trans.name == "koala_girl")
                        {
                            trans.GetComponent<RectTransform>().anchoredPosition = new Vector2(325, -210);
                        }
                        trans = null;
                    }
                }

                // Releasing after touching the button starts the same ending as the swipe,
                // whatever direction the drag took.
                if (currentTarget == "complete")
                {
                    gameisEnd = true;
                    AudioManager.instance.PlaySound("siren_sound");
                    transform.Find("btn_complete").GetComponent<RectTransform>().DOAnchorPosY(-120, 2).SetEase(Ease.OutQuint).OnComplete(() =>
                    {
                        transform.Find("train").GetComponent<RectTransform>().DOAnchorPosX(1250, 2).SetEase(Ease.InQuad).OnComplete(() =>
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


    /// <summary>
    /// Shows the star for 0.9 seconds after each good drop.
    /// </summary>
    IEnumerator showStar()
    {
        transform.Find("star").gameObject.SetActive(true);
        yield return new WaitForSeconds(.9f);
        transform.Find("star").gameObject.SetActive(false);

    }

    /// <summary>
    /// 获得滑动方向
    /// </summary>
    /// <param name="startPos">起始坐标</param>
    /// <param name="mousePos">结束坐标</param>
    /// <returns></returns>
    public moveDirection GetMoveDirection(Vector2 startPos, Vector2 mousePos)
    {
        // Vector2.Angle gives 0 to 180 degrees; when the end lies below the start, 360 minus it
        // maps the result onto a full counterclockwise circle from right. Start (0,0) to end
        // (0,-20) gives 90, becoming 270, which is down.
        float angle = Vector2.Angle(mousePos - startPos, Vector2.right);

        if (startPos.y > mousePos.y)
        {
            angle = 360 - angle;
        }

        // All bands use strict comparisons, so an angle of exactly 0, 15, 160, 225 or 315 returns
        // none.
        if ((angle > 315 && angle < 360) || (angle > 0 && angle < 15))//右滑动
        {
            return moveDirection.right;
        }

        if (angle > 15 && angle < 160) //上滑动
        {
            return moveDirection.up;
        }
        if (angle > 160 && angle < 225) //左滑动
        {
            return moveDirection.left;
        }
        if (angle > 225 && angle < 315) //下滑动
        {
            return moveDirection.down;
        }

        return moveDirection.none;
    }


    /// <summary>
    /// Plays the success sound, waits 8 seconds, then deactivates and destroys this game object,
    /// with no yield between the last two calls.
    /// </summary>
    IEnumerator FinishDrive()
    {
        AudioManager.instance.PlaySound("game_success_sound");
        yield return new WaitForSeconds(8);
        transform.gameObject.SetActive(false);
        Destroy(transform.gameObject);
    }


}
