/*
 * Runs a drag-and-drop mini-game: a train arrives, the player picks one of three cars from a
 * chooser and drops it onto a box, then touches the complete button to send the train off. Start
 * plays the arrival tweens and only then clears gameisEnd, which gates all input in Update. Update
 * works from the mouse button state. While the button is held it either picks a car by 2D raycast
 * or drags the active target image, and on release it checks the drop distance against the box
 * position captured in Start. A successful drop reveals the matching car in the box and raises the
 * complete button, whose use runs the departure tweens and then FinishDrive, which destroys this
 * object after eight seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using brameTia;
public class icetrainDriveM : MonoBehaviour
{
    /// <summary>
    /// Direction labels produced by GetMoveDirection, which returns only left, right, up, down or
    /// none; all is never returned by this class.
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
    #region 变量
    /// <summary>
    /// Texture of the most recently picked car, loaded from Resources and used to build the sprite
    /// that is dragged.
    /// </summary>
    private Texture2D carTex;
    private Transform targetTrans;
    /// <summary>
    /// Starts true so clicks are ignored until the opening tweens finish; set true again when
    /// departure begins so Update stops handling input.
    /// </summary>
    private bool gameisEnd = true;
    /// <summary>
    /// Drop goal: the box's anchored position, read once in Start. A released car counts as placed
    /// when it lies within distanceThreshold of it.
    /// </summary>
    private Vector2 targetPos = Vector2.zero;
    /// <summary>
    /// Scratch copy of the dragged image's anchored position, used only to rewrite it with z set to
    /// zero.
    /// </summary>
    private Vector2 finaltarget = Vector2.zero;
    /// <summary>
    /// Largest distance, in anchored units, between the released car and targetPos for the drop to
    /// succeed; with 200, a release 150 units away succeeds and one 250 away fails.
    /// </summary>
    public int distanceThreshold = 200;
    /// <summary>
    /// Resources folder prefix; the car name is appended, so car2 loads Texture/drivegame/car2.
    /// </summary>
    private string carPath = "Texture/drivegame/";
    /// <summary>
    /// Car picked in the current drag (car1, car2 or car3), used on release to choose which box
    /// image to reveal.
    /// </summary>
    private string currentCar = string.Empty;
    /// <summary>
    /// Set to complete on the first held frame over the complete button and never cleared, so the
    /// next release ends the game.
    /// </summary>
    private string currentTarget = string.Empty;
    /// <summary>
    /// Screen position where the press on the complete button began, the origin for the swipe test.
    /// </summary>
    private Vector2 firstPos = Vector2.zero;
    #endregion

    void Start()
    {
        targetPos = transform.Find("box").GetComponent<RectTransform>().anchoredPosition;
        // Opening sequence: the train slides to x 254 over 2 seconds, then the chooser rises to y
        // 80 over 1 second. Input is enabled only in the innermost callback, so earlier clicks do
        // nothing.
        transform.Find("train").GetComponent<RectTransform>().DOAnchorPosX(254, 2).OnComplete(() =>
        {
            transform.Find("chooseBox").GetComponent<RectTransform>().DOAnchorPosY(80, 1).OnComplete(() =>
            {
                gameisEnd = false;
                if (TipsManager.instance.GetisShowTips() && TipsManager.instance.GettransportgameTip())
                {
                    // The hint loops toward (-271, 317) endlessly (-1 loops) until the first press
                    // kills the tween.
                    transform.Find("tip").GetComponent<RectTransform>().DOAnchorPos(new Vector2(-271, 317), 2).SetLoops(-1);
                    transform.Find("tip").gameObject.SetActive(true);
                }
            });
            // The empty box fades in while the chooser rises, once the train has arrived.
            transform.Find("box").GetComponent<Image>().DOFade(1, 0.5f);
        });
    }
    void Update()
    {
        if (!gameisEnd)
        {
            // This branch runs on every frame the button is down, so it picks a car on the first
            // frame and drags it on later ones.
            if (Input.GetMouseButton(0))
            {
                // The first press hides the hint and kills its looping tween so it stops running
                // on the hidden object.
                if (transform.Find("tip").gameObject.activeSelf)
                {
                    transform.Find("tip").gameObject.SetActive(false);
                    transform.Find("tip").GetComponent<RectTransform>().DOKill();
                }
                // An active target means a car is already picked up, so the image follows the
                // pointer instead of raycasting again.
                if (transform.Find("target").gameObject.activeSelf)
                {
                    // Moving through world position and then rewriting anchoredPosition3D keeps
                    // the image under the pointer while forcing its z to 0, since
                    // ScreenToWorldPoint can give a non-zero z.
                    transform.Find("target").transform.position = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                    finaltarget = transform.Find("target").GetComponent<RectTransform>().anchoredPosition;
                    transform.Find("target").GetComponent<RectTransform>().anchoredPosition3D = new Vector3(finaltarget.x, finaltarget.y, 0);
                }
                else
                {
                    // A ray with zero direction acts as a point query, returning the collider
                    // under the pointer, if any.
                    RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
                    // Only objects tagged drivegame react; the target image is moved onto the hit
                    // object first so a picked car starts where its icon is.
                    if (hit.collider != null && hit.collider.gameObject.tag == "drivegame")
                    {
                        transform.Find("target").transform.position = hit.collider.gameObject.transform.position;
                        // Each car branch loads its texture, builds a full-size centred sprite,
                        // sizes the image to the texture's pixels, shows it and hides the chooser.
                        if (hit.collider.gameObject.name == "car1")
                        {
                            AudioManager.instance.PlayButtonSound();
                            carTex = Resources.Load(carPath + "car1") as Texture2D;
                            transform.Find("target").GetComponent<Image>().sprite = Sprite.Create(carTex, new Rect(0, 0, carTex.width, carTex.height), new Vector2(0.5f, 0.5f));
                            transform.Find("target").GetComponent<RectTransform>().sizeDelta = new Vector2(carTex.width, carTex.height);
                            transform.Find("target").gameObject.SetActive(true);
                            currentCar = "car1";
                            transform.Find("chooseBox").gameObject.SetActive(false);
                        }
                        else if (hit.collider.gameObject.name == "car2")
                        {
                            AudioManager.instance.PlayButtonSound();
                            carTex = Resources.Load(carPath + "car2") as Texture2D;
                            transform.Find("target").GetComponent<Image>().sprite = Sprite.Create(carTex, new Rect(0, 0, carTex.width, carTex.height), new Vector2(0.5f, 0.5f));
                            transform.Find("target").GetComponent<RectTransform>().sizeDelta = new Vector2(carTex.width, carTex.height);
                            transform.Find("target").gameObject.SetActive(true);
                            currentCar = "car2";
                            transform.Find("chooseBox").gameObject.SetActive(false);
                        }
                        else if (hit.collider.gameObject.name == "car3")
                        {
                            AudioManager.instance.PlayButtonSound();
                            carTex = Resources.Load(carPath + "car3") as Texture2D;
                            transform.Find("target").GetComponent<Image>().sprite = Sprite.Create(carTex, new Rect(0, 0, carTex.width, carTex.height), new Vector2(0.5f, 0.5f));
                            transform.Find("target").GetComponent<RectTransform>().sizeDelta = new Vector2(carTex.width, carTex.height);
                            transform.Find("target").gameObject.SetActive(true);
                            currentCar = "car3";
                            transform.Find("chooseBox").gameObject.SetActive(false);
                        }
                        else if (hit.collider.gameObject.name == "btn_complete")
                        {
                            // The first held frame over the button only records the start point;
                            // later frames test for a downward swipe.
                            if (currentTarget != "complete")
                            {
                                currentTarget = "complete";
                                firstPos = Input.mousePosition;
                            }
                            else
                            {
                                // Ends the game when the pointer has moved more than 5 pixels and
                                // reads as down. For example, from (400, 300) to (400, 280) the
                                // angle is 90, mirrored to 270, which falls in the down sector.
                                if (GetMoveDirection(firstPos, Input.mousePosition) == moveDirection.down && Vector2.Distance(firstPos, Input.mousePosition) > 5)
                                {
                                    // Set first so later frames cannot start the departure
                                    // sequence a second time.
                                    gameisEnd = true;
                                    brameTia.AudioManager.instance.PlaySound("siren_sound");
                                    // Departure: the button drops to y -120 with a bounce over 2
                                    // seconds, then the box and train slide right; the level-up
                                    // animation and FinishDrive start only when the train tween
                                    // completes.
                                    transform.Find("btn_complete").GetComponent<RectTransform>().DOAnchorPosY(-120, 2).SetEase(Ease.OutBounce).OnComplete(() =>
                                    {
                                        transform.Find("box").GetComponent<RectTransform>().DOAnchorPosX(1185, 2).SetEase(Ease.InSine);
                                        transform.Find("train").GetComponent<RectTransform>().DOAnchorPosX(1740, 2).SetEase(Ease.InSine).OnComplete(() =>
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
            }
            // Release handling drops the dragged car, then ends the game if the complete button
            // was touched during this or an earlier press.
            if (Input.GetMouseButtonUp(0))
            {
                if (transform.Find("target").gameObject.activeSelf)
                {
                    // The image is hidden whatever the outcome: on success a box child shows the
                    // car instead, and on a miss the chooser returns.
                    transform.Find("target").gameObject.SetActive(false);
                    // The test uses anchored positions, so it only holds while the target image
                    // and the box share a coordinate frame.
                    if (Vector2.Distance(transform.Find("target").GetComponent<RectTransform>().anchoredPosition, targetPos) < distanceThreshold)
                    {
                        brameTia.AudioManager.instance.PlaySound("puzzle_correct_game");
                        transform.Find("chooseBox").GetComponent<RectTransform>().DOAnchorPosY(-80, 0.5f);
                        // Each branch flashes the star, fades out the empty box and fades in the
                        // matching car inside it. The complete button rises to y 90, and its
                        // collider is enabled only after that rise, so it cannot be hit earlier.
                        if (currentCar == "car1")
                        {
                            brameTia.AudioManager.instance.PlaySound("puzzle_correct_game");
                            StartCoroutine(showStar());
                            transform.Find("box").GetComponent<Image>().DOFade(0, 0.5f);
                            transform.Find("box/car1").GetComponent<Image>().DOFade(1, 1).OnComplete(() =>
                            {
                                transform.Find("btn_complete").GetComponent<RectTransform>().DOAnchorPosY(90, 1).OnComplete(() =>
                                {
                                    transform.Find("btn_complete").GetComponent<BoxCollider2D>().enabled = true;
                                });
                            });
                        }
                        else if (currentCar == "car2")
                        {
                            brameTia.AudioManager.instance.PlaySound("puzzle_correct_game");
                            StartCoroutine(showStar());
                            transform.Find("box").GetComponent<Image>().DOFade(0, 0.5f);
                            transform.Find("box/car2").GetComponent<Image>().DOFade(1, 1).OnComplete(() =>
                            {
                                transform.Find("btn_complete").GetComponent<RectTransform>().DOAnchorPosY(90, 1).OnComplete(() =>
                                {
                                    transform.Find("btn_complete").GetComponent<BoxCollider2D>().enabled = true;
                                });
                            });
                        }
                        else if (currentCar == "car3")
                        {
                            brameTia.AudioManager.instance.PlaySound("puzzle_correct_game");
                            StartCoroutine(showStar());
                            transform.Find("box").GetComponent<Image>().DOFade(0, 0.5f);
                            transform.Find("box/car3").GetComponent<Image>().DOFade(1, 1).OnComplete(() =>
                            {
                                transform.Find("btn_complete").GetComponent<RectTransform>().DOAnchorPosY(90, 1).OnComplete(() =>
                                {
                                    transform.Find("btn_complete").GetComponent<BoxCollider2D>().enabled = true;
                                });
                            });
                        }
                    }
                    else
                    {
                        // Missed drop: the chooser reappears so a car can be picked again;
                        // currentCar keeps its old value until the next pick.
                        transform.Find("chooseBox").gameObject.SetActive(true);
                    }
                }
                // Because currentTarget is never reset, any release after touching the button ends
                // the game, so a plain tap works as well as a swipe.
                if (currentTarget == "complete")
                {
                    gameisEnd = true;
                    brameTia.AudioManager.instance.PlaySound("siren_sound");
                    transform.Find("btn_complete").GetComponent<RectTransform>().DOAnchorPosY(-120, 2).SetEase(Ease.OutBounce).OnComplete(() =>
                    {
                        transform.Find("box").GetComponent<RectTransform>().DOAnchorPosX(1185, 2).SetEase(Ease.InSine);
                        transform.Find("train").GetComponent<RectTransform>().DOAnchorPosX(1740, 2).SetEase(Ease.InSine).OnComplete(() =>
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
    /// Shows the star effect for 0.9 seconds; with overlapping calls, each turns it off after its
    /// own wait.
    /// </summary>
    IEnumerator showStar() 
    {
        transform.Find("star").gameObject.SetActive(true);
        yield return new WaitForSeconds(0.9f);
        transform.Find("star").gameObject.SetActive(false);
    }
    /// <summary>
    /// Classifies the drag from startPos to mousePos by its angle, measured counterclockwise from
    /// the right.
    /// </summary>
    public moveDirection GetMoveDirection(Vector2 startPos, Vector2 mousePos)
    {
        // Vector2.Angle is unsigned, giving 0 to 180 degrees.
        float angle = Vector2.Angle(mousePos - startPos, Vector2.right);
        // Downward drags are mirrored into 180 to 360; straight down gives 90, then 270.
        if (startPos.y > mousePos.y)
        {
            angle = 360 - angle;
        }
        // Sectors are uneven: right covers 315 to 15, up 15 to 160, left 160 to 225 and down 225
        // to 315 degrees. The exact angles 0, 15, 160, 225 and 315 match no branch and give none.
        if (angle > 315 && angle < 360 || angle > 0 && angle < 15)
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
    /// Plays the success sound, waits 8 seconds, then deactivates and destroys this whole game
    /// object.
    /// </summary>
    IEnumerator FinishDrive()
    {
        brameTia.AudioManager.instance.PlaySound("game_success_sound");
        yield return new WaitForSeconds(8);
        transform.gameObject.SetActive(false);
        Destroy(transform.gameObject);
    }
}
