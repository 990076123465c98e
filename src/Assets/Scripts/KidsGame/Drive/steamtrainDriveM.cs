/*
 * Runs a drag-and-drop loading minigame on a UI panel. Start slides the train and the choice box
 * in with DOTween, and only then clears gameisEnd, which gates all input in Update. While the
 * button is held, Update either drags the chosen car image on the shared "target" object or
 * hit-tests the pointer to pick a car or grab the complete button. On release it checks the
 * dropped car against the box position. A correct drop reveals the complete button; a downward
 * swipe on it, or a release after pressing it, runs the exit tween chain that ends in FinishDrive
 * destroying the panel.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using DG.Tweening.Core;
using UnityEngine.UI;
using brameTia;

public class steamtrainDriveM : MonoBehaviour {

	private Texture2D carTex;
	private Transform targetTrans;
	/// <summary>
	/// Starts true so clicks are ignored during the intro tweens, and is set true again when the
	/// exit sequence begins so Update stops handling input.
	/// </summary>
	private bool gameisEnd = true;
	/// <summary>
	/// Result type of GetMoveDirection; all is never returned here.
	/// </summary>
	public enum moveDirection{
		left,
		right,
		up,
		down,
		none,
		all
	}
	/// <summary>
	/// Anchored position of "box", read in Start; a dropped car counts as loaded when it lands
	/// within distanceThreshold of it.
	/// </summary>
	private Vector2 targetPos = Vector2.zero;
	 
	
	
	private Vector2 finaltarget = Vector2.zero;
	/// <summary>
	/// Compared against Vector2.Distance of anchored positions, so it is in those same units.
	/// </summary>
	public int distanceThreshold = 200;
	/// <summary>
	/// Resources folder prefix; the car name is appended, e.g. "Texture/drivegame/car1".
	/// </summary>
	private string carPath = "Texture/drivegame/";
	/// <summary>
	/// Name of the last picked car, used on release to choose which "box/carN" image fades in.
	/// </summary>
	private string currentCar = string.Empty;

	/// <summary>
	/// Becomes "complete" on the first held frame over btn_complete and is not reset afterwards.
	/// </summary>
	private string currentTarget = string.Empty;
	/// <summary>
	/// Screen position where the press on btn_complete began, the origin for the swipe test.
	/// </summary>
	private Vector2 firstPos = Vector2.zero;

	void Start() {
		// Read before any tween moves the box, so the drop target is the box's scene position.
		targetPos = transform.Find ("box").GetComponent<RectTransform> ().anchoredPosition;
		// Tween chain: the train arrives at x=248, then the choice box rises to y=80 and input is
		// enabled; the box image fades in as soon as the train arrives.
		transform.Find ("train").GetComponent<RectTransform> ().DOAnchorPosX (248f, 2f, false).OnComplete (delegate() {
			transform.Find ("chooseBox").GetComponent<RectTransform> ().DOAnchorPosY (80f, 1f, false).OnComplete(delegate() {
				gameisEnd = false;
				if(TipsManager.instance.GetisShowTips()&&TipsManager.instance.GettransportgameTip()){
					// The hint tween loops forever until the first press kills it in Update.
					transform.Find ("tip").GetComponent<RectTransform> ().DOAnchorPos(new Vector2(-271f,317f),2f).SetLoops(-1);
					transform.Find ("tip").gameObject.SetActive(true);
				}
			});
			transform.Find ("box").GetComponent<Image> ().DOFade (1f, 0.5f);
		});
	}


	void Update() {
		if (!gameisEnd) {
			if (Input.GetMouseButton(0)) {
				if (transform.Find ("tip").gameObject.activeSelf) {
					transform.Find ("tip").gameObject.SetActive (false);
					transform.Find ("tip").GetComponent<RectTransform> ().DOKill ();
				}
				// While a car is picked, the target image follows the pointer; z is zeroed after
				// the world-space move so it stays on the canvas plane.
				if (transform.Find ("target").gameObject.activeSelf) {
					transform.Find ("target").transform.position = Camera.main.ScreenToWorldPoint (Input.mousePosition);
					finaltarget = transform.Find ("target").GetComponent<RectTransform>().anchoredPosition;
					transform.Find ("target").GetComponent<RectTransform>().anchoredPosition3D = new Vector3(finaltarget.x, finaltarget.y, 0f);
				} else {
					// A zero direction makes the raycast a point test at the pointer's world
					// position.
					RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector3.zero);
					if (hit.collider != null&&hit.collider.gameObject.tag == "drivegame") {
						// Snaps the target image to the clicked item so the drag starts from
						// there.
						transform.Find ("target").transform.position = hit.collider.gameObject.transform.position;
						if (hit.collider.gameObject.name == "car1") {
							brameTia.AudioManager.instance.PlayButtonSound ();
							// Builds a centre-pivoted sprite from the whole texture and sizes the
							// image to the texture's pixel size; hiding chooseBox stops another
							// pick during the drag.
							carTex = Resources.Load (carPath + "car1") as Texture2D;
							transform.Find ("target").GetComponent<Image> ().sprite = Sprite.Create (carTex, new Rect (0, 0, carTex.width, carTex.height), new Vector2 (0.5f, 0.5f));
							transform.Find ("target").GetComponent<RectTransform> ().sizeDelta = new Vector2 (carTex.width, carTex.height);
							transform.Find ("target").gameObject.SetActive (true);
							currentCar = "car1";
							transform.Find ("chooseBox").gameObject.SetActive (false);
						} else if (hit.collider.gameObject.name == "car2") {
							brameTia.AudioManager.instance.PlayButtonSound ();
							carTex = Resources.Load (carPath + "car2") as Texture2D;
							transform.Find ("target").GetComponent<Image> ().sprite = Sprite.Create (carTex, new Rect (0, 0, carTex.width, carTex.height), new Vector2 (0.5f, 0.5f));
							transform.Find ("target").GetComponent<RectTransform> ().sizeDelta = new Vector2 (carTex.width, carTex.height);
							transform.Find ("target").gameObject.SetActive (true);
							currentCar = "car2";
							transform.Find ("chooseBox").gameObject.SetActive (false);
						} else if (hit.collider.gameObject.name == "car3") {
							brameTia.AudioManager.instance.PlayButtonSound ();
							carTex = Resources.Load (carPath + "car3") as Texture2D;
							transform.Find ("target").GetComponent<Image> ().sprite = Sprite.Create (carTex, new Rect (0, 0, carTex.width, carTex.height), new Vector2 (0.5f, 0.5f));
							transform.Find ("target").GetComponent<RectTransform> ().sizeDelta = new Vector2 (carTex.width, carTex.height);
							transform.Find ("target").gameObject.SetActive (true);
							currentCar = "car3";
							transform.Find ("chooseBox").gameObject.SetActive (false);
						} else if (hit.collider.gameObject.name == "btn_complete") {
							// The first held frame only records the start point; later frames
							// compare against it.
							if (currentTarget != "complete") {
								currentTarget = "complete";
								firstPos = Input.mousePosition;
							}
							else {
								// Down means an angle between 225 and 315 degrees; the 5-pixel
								// minimum ignores small jitter.
								if (GetMoveDirection (firstPos, Input.mousePosition) == moveDirection.down && Vector2.Distance(firstPos, Input.mousePosition) > 5f) {
									gameisEnd = true;
									brameTia.AudioManager.instance.PlaySound ("siren_sound");
									// Exit sequence: the button bounces down to y=-120, then box
									// and train slide off to the right, and when the train stops
									// the level-up animation plays and FinishDrive starts.
									transform.Find("btn_complete").GetComponent<RectTransform>().DOAnchorPosY(-120f, 2f, false).SetEase(Ease.OutBounce).OnComplete(delegate() {
										transform.Find("box").GetComponent<RectTransform>().DOAnchorPosX(1185f, 2f, false).SetEase(Ease.InQuart);
										transform.Find("train").GetComponent<RectTransform>().DOAnchorPosX(1740f, 2f, false).SetEase(Ease.InQuart).OnComplete(delegate() {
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
			if (Input.GetMouseButtonUp(0)) {
				// Only a car drag reaches this branch; the image is hidden either way and its last
				// position decides the outcome.
				if (transform.Find ("target").gameObject.activeSelf) {
					transform.Find ("target").gameObject.SetActive (false);
					// Example: with the box at (0,0) and the threshold at 200, a drop at (150,0)
					// is 150 away and counts, while one at (250,0) does not.
					if (Vector2.Distance (transform.Find ("target").GetComponent<RectTransform> ().anchoredPosition, targetPos) < distanceThreshold) {
						brameTia.AudioManager.instance.PlaySound ("puzzle_correct_game");

						// Correct drop: the choice box slides away, the box image is swapped for
						// the matching loaded car, and then the complete button rises and its
						// collider is enabled so it can be grabbed.
						transform.Find ("chooseBox").GetComponent<RectTransform> ().DOAnchorPosY (-80f, 0.5f, false);
						if (currentCar == "car1") {
							brameTia.AudioManager.instance.PlaySound ("puzzle_correct_game");
							StartCoroutine (showStar ());
							transform.Find ("box").GetComponent<Image> ().DOFade (0f, 0.5f);
							transform.Find ("box/car1").GetComponent<Image> ().DOFade (1f, 1f).OnComplete (delegate() {
								transform.Find("btn_complete").GetComponent<RectTransform> ().DOAnchorPosY (90f, 1f, false).OnComplete (delegate() {
									transform.Find("btn_complete").GetComponent<BoxCollider2D>().enabled = true;
								});
							});
						} else if (currentCar == "car2") {
							brameTia.AudioManager.instance.PlaySound ("puzzle_correct_game");
							StartCoroutine (showStar ());
							transform.Find ("box").GetComponent<Image> ().DOFade (0f, 0.5f);
							transform.Find ("box/car2").GetComponent<Image> ().DOFade (1f, 1f).OnComplete (delegate() {
								transform.Find("btn_complete").GetComponent<RectTransform> ().DOAnchorPosY (90f, 1f, false).OnComplete (delegate() {
									transform.Find("btn_complete").GetComponent<BoxCollider2D>().enabled = true;
								});
							});
						} else if (currentCar == "car3") {
							brameTia.AudioManager.instance.PlaySound ("puzzle_correct_game");
							StartCoroutine (showStar ());
							transform.Find ("box").GetComponent<Image> ().DOFade (0f, 0.5f);
							transform.Find ("box/car3").GetComponent<Image> ().DOFade (1f, 1f).OnComplete (delegate() {
								transform.Find("btn_complete").GetComponent<RectTransform> ().DOAnchorPosY (90f, 1f, false).OnComplete (delegate() {
									transform.Find("btn_complete").GetComponent<BoxCollider2D>().enabled = true;
								});
							});
						}
					}
					else {
						// A miss brings the choice box back for another pick.
						transform.Find ("chooseBox").gameObject.SetActive (true);
					}
				}
				// Releasing after any press that began on btn_complete also runs the exit
				// sequence, even without a downward swipe.
				if (currentTarget == "complete") {
					gameisEnd = true;
					brameTia.AudioManager.instance.PlaySound ("siren_sound");
					transform.Find("btn_complete").GetComponent<RectTransform>().DOAnchorPosY(-120f, 2f, false).SetEase(Ease.OutBounce).OnComplete(delegate() {
						transform.Find("box").GetComponent<RectTransform>().DOAnchorPosX(1185f, 2f, false).SetEase(Ease.InQuart);
						transform.Find("train").GetComponent<RectTransform>().DOAnchorPosX(1740f, 2f, false).SetEase(Ease.InQuart).OnComplete(delegate() {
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
	/// Shows the star effect for 0.9 seconds.
	/// </summary>
	IEnumerator showStar() {
		transform.Find ("star").gameObject.SetActive (true);
		yield return new WaitForSeconds (0.9f);
		transform.Find ("star").gameObject.SetActive (false);
	}
	
	public moveDirection GetMoveDirection(Vector2 startPos, Vector2 mousePos) {
		// Vector2.Angle is unsigned (0 to 180); when the end is below the start it is mirrored
		// into 180–360, giving a full counter-clockwise angle. Example: start (100,100) and end
		// (100,40) give 90, mirrored to 270, which is down.
		float wholeAngle = Vector2.Angle (mousePos - startPos, Vector2.right);
		if (startPos.y > mousePos.y) {
			wholeAngle = 360f - wholeAngle;
		}
		// Angles exactly on a bound (0, 15, 160, 225, 315) fall through to none, so an exactly
		// rightward move, at angle 0, returns none.
		if (wholeAngle > 315f && wholeAngle < 360f || wholeAngle > 0f && wholeAngle < 15f) {
			return moveDirection.right;
		} 
		else if (wholeAngle > 15f && wholeAngle < 160f) {
			return moveDirection.up;
		} 
		else if (wholeAngle > 160f && wholeAngle < 225f) {
			return moveDirection.left;
		} 
		else if (wholeAngle > 225f && wholeAngle < 315f) {
			return moveDirection.down;
		} 
		else {
			return moveDirection.none;
		}
	}

	/// <summary>
	/// Plays the success sound, waits 8 seconds, then deactivates and destroys the whole panel this
	/// script is on.
	/// </summary>
	IEnumerator FinishDrive() {
		brameTia.AudioManager.instance.PlaySound ("game_success_sound");
		yield return new WaitForSeconds (8f);
		transform.gameObject.SetActive(false);
		Destroy(transform.gameObject);
	}
}
