/*
 * Runs a canvas drag-and-drop mini game. After the train slides in, the player drags two koalas
 * onto a drop point. When both have landed, a complete button rises, and a downward swipe on it or
 * a release after touching it sends the train away and plays the level-up animation. Start opens
 * input by clearing gameisEnd once the entry tween ends. Update then polls the mouse each frame,
 * raycasting at the cursor to pick a koala or the button, and uses GetMoveDirection to classify
 * the swipe. Setting gameisEnd to true stops all input, and FinishDrive removes the whole object
 * eight seconds later.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using UnityEngine.UI;

public class bulletDriveM : MonoBehaviour 
{

	/// <summary>
	/// Koala being dragged. It is set on each held frame over a koala and cleared on release, so a
	/// release with nothing dragged leaves both koalas alone.
	/// </summary>
	private Transform trans; 
	/// <summary>
	/// Starts true so clicks are ignored until the train's entry tween finishes, and is set true
	/// again when the ending begins so Update takes no further input.
	/// </summary>
	private bool gameisEnd = true;
	public   enum moveDirection{left,right,up,down,none,all};
	private bool koalaboySucceed;
	private bool koalagirlSucceed;
	private Vector2 targetfinalPos = Vector2.zero;
	/// <summary>
	/// Anchored drop point for the koalas. A drop at (100, 200) is about 134.5 from it, which is
	/// under 200, so it succeeds; a drop at (0, -100) is 210 away and snaps back.
	/// </summary>
	private Vector2 targetPos = new Vector2(0, 110);
	private float distanceThreshold = 200f;
	private Vector2 initializedPos = Vector2.zero;
	/// <summary>
	/// Becomes "complete" on the first held frame over the button. It is never cleared, so later
	/// frames compare against firstPos and any later release fires the ending.
	/// </summary>
	private string currentTarget = string.Empty;
	private Vector2 firstPos = Vector2.zero;

	// Use this for initialization
	void Start () 
	{
		//先把train車子開進來，為了等一下點擊時候的方便性
		transform.Find("train").GetComponent<RectTransform>().DOAnchorPosX(-365, 2f).OnComplete(()=>
			{
				transform.Find("bg2/door").GetComponent<Image>().DOFade(0, 0.5f);
				gameisEnd = false;
				// The looping tip only appears when both TipsManager flags are true, and it stays
				// until the first click.
				if(TipsManager.instance.GetisShowTips() && TipsManager.instance.GetdrivegameTip())
				{
					transform.Find("tip").GetComponent<RectTransform>().DOAnchorPos(new Vector2(-43, -5), 2).SetLoops(-1);	
					transform.Find("tip").gameObject.SetActive(true);
				}
			}
		);
	}

	void Update()
	{
		if(!gameisEnd)
		{
			if(Input.GetMouseButtonDown(0))
			{
				if(transform.Find("tip").gameObject.activeSelf)
				{
					transform.Find("tip").gameObject.SetActive(false);
					// Killing the tween ends the infinite loop started in Start as well as hiding
					// the tip.
					transform.Find("tip").GetComponent<RectTransform>().DOKill();
				}
				// With a zero direction the ray only tests the point under the cursor.
				RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
				if(hit.collider != null && hit.collider.gameObject.tag == "drivegame")
				{
					if(hit.collider.gameObject.name == "koala_boy" || hit.collider.gameObject.name == "koala_girl")
					{
						brameTia.AudioManager.instance.PlayButtonSound();
					}
				}
			}
			if(Input.GetMouseButton(0))
			{
				RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
				if(hit.collider != null && hit.collider.gameObject.tag == "drivegame")
				{
					if(hit.collider.gameObject.name == "koala_boy")
					{
						trans = hit.collider.gameObject.transform;
						transform.Find("koala_boy").GetComponent<Animator>().CrossFade("normal", 0.01f);
						// The converted world point carries the camera's depth, so the anchored z
						// is reset to 0 just below to keep the koala on the canvas plane.
						transform.Find("koala_boy").transform.position = Camera.main.ScreenToWorldPoint(Input.mousePosition);
						targetfinalPos = transform.Find("koala_boy").GetComponent<RectTransform>().anchoredPosition;
						transform.Find("koala_boy").GetComponent<RectTransform>().anchoredPosition3D = new Vector3(targetfinalPos.x, targetfinalPos.y, 0);
					}
					else if(hit.collider.gameObject.name == "koala_girl")
					{
						trans = hit.collider.gameObject.transform;
						transform.Find("koala_girl").GetComponent<Animator>().CrossFade("normal", 0.01f);
						transform.Find("koala_girl").transform.position = Camera.main.ScreenToWorldPoint(Input.mousePosition);
						targetfinalPos = transform.Find("koala_girl").GetComponent<RectTransform>().anchoredPosition;
						transform.Find("koala_girl").GetComponent<RectTransform>().anchoredPosition3D = new Vector3(targetfinalPos.x, targetfinalPos.y, 0);
					}
					else if(hit.collider.gameObject.name == "btn_complete")
					{
						if(currentTarget != "complete")
						{
							currentTarget = "complete";
							firstPos = Input.mousePosition;
						}
						else
						{
							// The move from the press point must classify as down and exceed 5
							// screen pixels.
							if(GetMoveDirection(firstPos, Input.mousePosition) == moveDirection.down && Vector2.Distance(firstPos, Input.mousePosition) > 5)
							{
								// gameisEnd is set before the tweens so Update cannot start the
								// sequence again while they play.
								gameisEnd = true;
								brameTia.AudioManager.instance.PlaySound("siren_sound");
								transform.Find("btn_complete").GetComponent<RectTransform>().
								DOAnchorPosY(-120f, 2f).SetEase(Ease.OutBounce).OnComplete(()=>
									{
										transform.Find("train").GetComponent<RectTransform>().
										DOAnchorPosX(1500f, 2f).SetEase(Ease.InSine).OnComplete(()=>
											{
												transform.Find("levelanimation").gameObject.SetActive(true);
												transform.Find("levelanimation/LevelUp2").GetComponent<LevelUp2>().ShowLevelUp();
												StartCoroutine(FinishDrive());
											}
										);
									}
								);		
							}
						}
					}
				}
			}
			if(Input.GetMouseButtonUp(0))
			{
				//放開滑鼠的時候，拉回來
				if(trans != null)
				{
					if(Vector2.Distance(trans.GetComponent<RectTransform>().anchoredPosition, targetPos) < distanceThreshold)
					{
						if(trans.name == "koala_boy")
						{
							koalaboySucceed = true;
						}
						else if(trans.name == "koala_girl")
						{
							koalagirlSucceed = true;
						}
						brameTia.AudioManager.instance.PlaySound("puzzle_correct_game");
						StartCoroutine(showStar());
						trans.gameObject.SetActive(false);
						trans = null;
						// The button's collider is enabled only when its rise to y 90 completes,
						// so it cannot be hit earlier.
						if(koalaboySucceed && koalagirlSucceed)
						{
							transform.Find("btn_complete").GetComponent<RectTransform>().DOAnchorPosY(90f, 1f).OnComplete(()=>
									{transform.Find("btn_complete").GetComponent<BoxCollider2D>().enabled = true;});
						}
					}
					else
					{
						// A missed drop waves and snaps the koala back to its start spot: the boy
						// to (130, -210), the girl to (325, -210).
						trans.GetComponent<Animator>().CrossFade("wave", 0.01f);
						if(trans.name == "koala_boy")
						{
							trans.GetComponent<RectTransform>().anchoredPosition = new Vector2(130f, -210f);
						}
						else if(trans.name == "koala_girl")
						{
							trans.GetComponent<RectTransform>().anchoredPosition = new Vector2(325f, -210f);
						}
						trans = null;
					}
				}
				// This runs wherever the cursor is released, so touching the button once and
				// letting go ends the game without a swipe.
				if(currentTarget == "complete")
				{
					gameisEnd = true;
					brameTia.AudioManager.instance.PlaySound("siren_sound");
					transform.Find("btn_complete").GetComponent<RectTransform>().
					DOAnchorPosY(-120f, 2f).SetEase(Ease.OutBounce).OnComplete(()=>
						{
							transform.Find("train").GetComponent<RectTransform>().
							DOAnchorPosX(1500f, 2f).SetEase(Ease.InSine).OnComplete(()=>
								{
									transform.Find("levelanimation").gameObject.SetActive(true);
									transform.Find("levelanimation/LevelUp2").GetComponent<LevelUp2>().ShowLevelUp();
									StartCoroutine(FinishDrive());
								}
							);	
						}
					);
				}
			}
		}
	}

	IEnumerator showStar()
	{
		transform.Find("star").gameObject.SetActive(true);
		yield return new WaitForSeconds(0.9f);
		transform.Find("star").gameObject.SetActive(false);
	}


	public moveDirection GetMoveDirection(Vector2 startPos, Vector2 mousePos)
	{
		// Vector2.Angle is unsigned (0 to 180), so a move that ends lower is mirrored to 360 minus
		// the angle, giving a counterclockwise angle from the right. A move of (0, -10) gives 90,
		// becomes 270 and returns down.
		float angle = Vector2.Angle(mousePos - startPos, Vector2.right);
		if(startPos.y > mousePos.y)
		{
			angle = 360 - angle;
		}
		// All bounds are exclusive, so exactly 15, 160, 225 or 315 degrees returns none, as does a
		// move straight right, whose angle stays 0.
		if((angle > 315 && angle < 360) || (angle > 0 && angle < 15))
		{
			return moveDirection.right;
		}
		else if(angle > 15 && angle < 160)
		{
			return moveDirection.up;				
		}
		else if(angle > 160 && angle < 225)
		{
			return moveDirection.left;
		}
		else if(angle > 225 && angle < 315)
		{
			return moveDirection.down;
		}
		return moveDirection.none;
	}

	IEnumerator FinishDrive()
	{
		brameTia.AudioManager.instance.PlaySound("game_success_sound");
		// After eight seconds the object is deactivated and destroyed, which removes the whole
		// mini game.
		yield return new WaitForSeconds(8f);
		transform.gameObject.SetActive(false);
		Object.Destroy(transform.gameObject);
	}
}
