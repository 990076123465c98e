/*
 * Runs a drag-and-drop mini game on a UI canvas: the train slides in, the player drags two koala
 * figures into a drop zone, and once both are placed a button rises that ends the round when
 * tapped or swiped down. Start unlocks input by clearing gameisEnd only after the entrance tween
 * ends, and Update skips every input path while that flag is true. Update polls the mouse each
 * frame and raycasts at the pointer, keeping the dragged koala in trans from the held frames to
 * the release frame. The ending tweens the button and train away, shows the level-up animation,
 * and FinishDrive removes the object later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class underseatrainDriveM : MonoBehaviour
{

    /// <summary>
    /// The koala being dragged, set while the button is held over one and cleared on release; null
    /// means no drag is in progress.
    /// </summary>
    private Transform trans;

    /// <summary>
    /// GetMoveDirection returns only left, right, up, down or none.
    /// </summary>
    public enum moveDirection
    {
        left,
        right,
        up,
        down,
        none,
        all
    }
    /// <summary>
    /// Set once that koala is dropped in the zone; both flags must be true before the complete
    /// button rises.
    /// </summary>
    private bool koalaboySucceed;
    private bool koalagirlSucceed;
    /// <summary>
    /// Starts true so input is ignored during the entrance tween, turns false when that tween ends,
    /// and turns true again when the ending begins, which stops further drags and repeated endings.
    /// </summary>
    private bool gameisEnd = true;
    /// <summary>
    /// Scratch value used to re-apply a koala's anchored position with z forced to 0.
    /// </summary>
    private Vector2 targetfinalPos = Vector2.zero;
    /// <summary>
    /// Centre of the drop zone in anchored coordinates, compared with the koala's anchoredPosition
    /// on release.
    /// </summary>
    private Vector2 targetPos = new Vector2(0, 110.0f);
    /// <summary>
    /// A drop counts when the koala is closer than this to targetPos; a koala released at (50, 0)
    /// is about 121 units away and is accepted.
    /// </summary>
    private float distanceThreshold = 200.0f;
    /// <summary>
    /// Slides the train to x = -260 over 2 seconds; the door fades and input is enabled only when
    /// that ends, so nothing can be dragged before the train stops.
    /// </summary>
    void Start()
    {
        ((RectTransform)transform.Find("train")).DOAnchorPosX(-260.0f, 2f).OnComplete(()=>{
            transform.Find("bg2/door").GetComponent<Image>().DOFade(0.0f,0.5f);
            gameisEnd = false;
            // The hint loops forever (-1 loops, restarting each 2-second pass) until the first
            // press hides it and kills its tween.
            if(TipsManager.instance.GetisShowTips() && TipsManager.instance.GetdrivegameTip()){
                ((RectTransform)transform.Find("tip")).DOAnchorPos(new Vector2(-43,-5.0f),2f).SetLoops(-1,LoopType.Restart);
                transform.Find("tip").gameObject.SetActive(true);
            }
        });
    }
    Vector2 initializedPos = Vector2.zero;
    string currentTarget = string.Empty;
    Vector2 firstPos = Vector2.zero;
    void Update()
    {
        if (!gameisEnd)
        {
            if (Input.GetMouseButtonDown(0))
            {
                // Any press dismisses the hint; DOKill stops the endless loop so it does not keep
                // running on the hidden object.
                if(transform.Find("tip").gameObject.activeSelf){
                    transform.Find("tip").gameObject.SetActive(false);
                    ((RectTransform)transform.Find("tip")).DOKill();
                }
                // A 2D raycast with zero direction acts as a point query, hitting the collider
                // under the pointer's world position.
                RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
 				if (hit.collider != null && hit.collider.gameObject.tag == "drivegame")
                {
                    if (hit.collider.gameObject.name == "koala_boy" || hit.collider.gameObject.name == "koala_girl")
                    {
                        // Only plays the sound on press; the dragging itself happens in the
                        // held-button block below.
                        brameTia.AudioManager.instance.PlayButtonSound();
                    }
                }
            }
            // Runs every frame while held, so a drag continues only while the ray at the pointer
            // still hits the koala's collider.
            if (Input.GetMouseButton(0))
            {
                RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
                if (hit.collider != null && hit.collider.gameObject.tag == "drivegame")
                {
                    
                    if (hit.collider.gameObject.name == "koala_boy")
                    {
                        trans = hit.collider.gameObject.transform;
                        // Plays the normal animation while dragged, replacing the wave animation
                        // that a failed drop starts.
                        transform.Find("koala_boy").GetComponent<Animator>().CrossFade("normal", 0.01f);
                        // ScreenToWorldPoint carries the camera's z, so the next two lines
                        // re-apply the anchored position with z set to 0 to keep the koala on the
                        // canvas plane.
                        transform.Find("koala_boy").transform.position = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                        targetfinalPos = ((RectTransform)transform.Find("koala_boy")).anchoredPosition;
                        ((RectTransform)transform.Find("koala_boy")).anchoredPosition3D = new Vector3(targetfinalPos.x, targetfinalPos.y, 0);
                    }
                    else if (hit.collider.gameObject.name == "koala_girl")
                    {
                        trans = hit.collider.gameObject.transform;
                        transform.Find("koala_girl").GetComponent<Animator>().CrossFade("normal", 0.01f);
                        transform.Find("koala_girl").transform.position = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                        targetfinalPos = ((RectTransform)transform.Find("koala_girl")).anchoredPosition;
                        ((RectTransform)transform.Find("koala_girl")).anchoredPosition3D = new Vector3(targetfinalPos.x, targetfinalPos.y, 0);
                    }
                    else if (hit.collider.gameObject.name == "btn_complete")
                    {
                        // The first held frame over the button records where the press began;
                        // later frames compare against it to detect a swipe.
                        if(currentTarget != "complete")
                        {
                            currentTarget = "complete";
                            firstPos = Input.mousePosition;
                        }
                        else
                        {
                            // A downward drag of more than 5 pixels ends the round before release;
                            // from (100, 200) to (100, 190) the angle is 270, direction down,
                            // distance 10.
                            if(GetMoveDirection(firstPos,Input.mousePosition) == moveDirection.down
                            && Vector2.Distance(firstPos,Input.mousePosition) > 5.0f)
                            {
                                // Set first so Update ignores input while the ending tweens run.
                                gameisEnd = true;
                                brameTia.AudioManager.instance.PlaySound("siren_sound");
                                ((RectTransform)transform.Find("btn_complete")).DOAnchorPosY(-120, 2).SetEase(Ease.OutBounce).OnComplete(()=>{
                                    ((RectTransform)transform.Find("train")).DOAnchorPosX(1400.0f, 2).SetEase(Ease.InSine).OnComplete(()=>{
                                    // After the button drops to y = -120 and the train leaves to x
                                    // = 1400, the level-up animation plays and FinishDrive
                                    // schedules removal.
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
                    // Distance is measured in anchored UI units against targetPos, not in screen
                    // pixels.
                    if (Vector2.Distance(trans.GetComponent<RectTransform>().anchoredPosition, targetPos) < distanceThreshold)
                    {
                        brameTia.AudioManager.instance.PlaySound("puzzle_correct_game");
                        if(trans.name == "koala_boy"){
                            koalaboySucceed = true;
                        }else if(trans.name == "koala_girl"){
                            koalagirlSucceed = true;
                        }
                        StartCoroutine(showStar());
                        // Hiding the koala takes it out of later raycasts, so a placed koala
                        // cannot be dragged again.
                        trans.gameObject.SetActive(false);
                        trans = null;
                        if (koalaboySucceed && koalagirlSucceed)
                        {
                            ((RectTransform)transform.Find("btn_complete")).DOAnchorPosY(90, 1f).OnComplete(()=>{
                                // The collider is enabled only after the button finishes rising,
                                // so the raycast cannot hit it while it is hidden or moving.
                                transform.Find("btn_complete").GetComponent<BoxCollider2D>().enabled = true;
                            });
                        }
                    }
                    else
                    {
                        // A miss plays the wave animation and snaps the koala back to its fixed
                        // start: (130, -210) for the boy, (325, -210) for the girl.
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
                // currentTarget stays "complete" once the button was pressed, so releasing after
                // any press on it, even a plain tap, runs the same ending as the downward swipe.
                if(currentTarget == "complete")
                {
                    gameisEnd = true;
                    brameTia.AudioManager.instance.PlaySound("siren_sound");
                    ((RectTransform)transform.Find("btn_complete")).DOAnchorPosY(-120, 2).SetEase(Ease.OutBounce).OnComplete(()=>{
                        ((RectTransform)transform.Find("train")).DOAnchorPosX(1400.0f, 2).SetEase(Ease.InSine).OnComplete(()=>{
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
    /// Shows the star effect for 0.9 seconds after each successful drop.
    /// </summary>
    IEnumerator showStar(){
        transform.Find("star").gameObject.SetActive(true);
        yield return new WaitForSeconds(0.9f);
        transform.Find("star").gameObject.SetActive(false);

    }
    /// <summary>
    /// Classifies a pointer movement by its angle from the positive x axis, counted
    /// counterclockwise from 0 to 360.
    /// </summary>
    public moveDirection GetMoveDirection(Vector2 startPos, Vector2 mousePos)
    {
        float angle = Vector2.Angle(mousePos - startPos, Vector2.right);
        // Vector2.Angle gives an unsigned 0 to 180, so a move ending below its start is mirrored
        // to 360 minus the angle; straight down gives 90, which becomes 270.
        if (startPos.y > mousePos.y)
        {
            angle = 360 - angle;
        }
        // Sectors are right (315-360 and 0-15), up (15-160), left (160-225) and down (225-315); an
        // angle exactly on a boundary, such as 0 for a purely rightward move, falls through to
        // none.
        if ((angle > 315 && angle < 360) || (angle > 0 && angle < 15))
        {
            return moveDirection.right;
        }
        else if (angle > 15 && angle < 160)
        {
            return moveDirection.up;
        }
        else if (angle > 160 && angle < 225)
        {
            return moveDirection.left;
        }
        else if (angle > 225 && angle < 315)
        {
            return moveDirection.down;
        }
        return moveDirection.none;
    }
    /// <summary>
    /// Plays the success sound, waits 8 seconds for the level-up animation, then deactivates and
    /// destroys this game object.
    /// </summary>
    IEnumerator FinishDrive()
    {
        brameTia.AudioManager.instance.PlaySound("game_success_sound");
        yield return new WaitForSeconds(8.0f);
        transform.gameObject.SetActive(false);
        Destroy(transform.gameObject);
    }

}
