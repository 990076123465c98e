/*
 * Runs a two-stage scene: pulling a button down brings the train in, then touching the snow clears
 * the track and sends the train off. Start raises the button to y = 20, and only then enables its
 * collider and clears gameisEnd, which gates Update. While the mouse is held, a downward swipe on
 * the button lowers it, moves the train to x = -175 and enables the snow's collider. A release
 * after touching the button does the same. Touching the snow sets gameisEnd, fades the snow,
 * drives the train out and, through FinishDrive, removes the scene after eight seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using brameTia;
using DG.Tweening;

public class snowtrainDriveM : MonoBehaviour
{
	/// <summary>
	/// Starts true until the button's rise finishes, and is set true for good once the snow is
	/// touched.
	/// </summary>
	private bool gameisEnd = true;
	/// <summary>
	/// Marks that the button has been touched. It is cleared when the entry sequence starts, so a
	/// release does not start that sequence a second time.
	/// </summary>
	private string currentTarget = string.Empty;
	private Vector2 firstPos = Vector2.zero;

	private void Start()
	{
		transform.Find("btn_complete").GetComponent<RectTransform>().DOAnchorPosY(20, 1).OnComplete(() =>
		{
			transform.Find("btn_complete").GetComponent<BoxCollider2D>().enabled = true;
			gameisEnd = false;
		});
	}

	void Update()
	{
		if (!gameisEnd)
		{
			if (Input.GetMouseButton(0))
			{
				if (transform.Find("tip").gameObject.activeSelf)
                {
					transform.Find("tip").gameObject.SetActive(false);
					transform.Find("tip").GetComponent<RectTransform>().DOKill(false);
				}
				RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
				if (hit.collider != null && hit.collider.gameObject.tag == "drivegame")
				{
					//snow就是积雪
					if (hit.collider.gameObject.name == "snow")
					{
						// Setting gameisEnd and disabling the collider before the tweens keep the
						// snow from triggering the sequence twice.
						gameisEnd = true;
						hit.collider.gameObject.GetComponent<BoxCollider2D>().enabled = false;
						AudioManager.instance.PlaySound("puzzle_correct_game");
						StartCoroutine(showStar());
						transform.Find("snow").GetComponent<UnityEngine.UI.Image>().DOFade(0, 1).OnComplete(() =>
						{
							transform.Find("train").GetComponent<RectTransform>().DOAnchorPosX(1300, 2).SetEase(Ease.InSine).OnComplete(() =>
							{
								transform.Find("levelanimation").gameObject.SetActive(true);
								transform.Find("levelanimation/LevelUp2").GetComponent<LevelUp2>().ShowLevelUp();
								StartCoroutine(FinishDrive());
							});
						});
					}
					else if(hit.collider.gameObject.name == "btn_complete")
                    {
						if (currentTarget != "complete")
                        {
							currentTarget = "complete";
							firstPos = Input.mousePosition;
						}
						else
                        {
							if (GetMoveDirection(firstPos, Input.mousePosition) == moveDirection.down && Vector2.Distance(firstPos, Input.mousePosition) > 5)
							{
								// Clearing currentTarget stops the release branch from rerunning
								// this sequence. Removing the drivegame tag makes later raycasts
								// ignore the button.
								currentTarget = string.Empty; 
								transform.Find("btn_complete").gameObject.tag = "Untagged";   								
								AudioManager.instance.PlaySound("siren_sound");
								transform.Find("btn_complete").GetComponent<RectTransform>().DOAnchorPosY(-120, 2).SetEase(Ease.OutBounce).OnComplete(() =>
								{
									transform.Find("train").GetComponent<RectTransform>().DOAnchorPosX(-175, 2f).OnComplete(() =>
									{								
										// The snow only becomes clickable once the train has
										// stopped.
										transform.Find("snow").GetComponent<BoxCollider2D>().enabled = true;
										if (TipsManager.instance.GetisShowTips() && TipsManager.instance.GetsnowgameTip() == true)
                                        {
											// The tip bobs 10 units down and back each second,
											// without end, until a press kills the tween.
											transform.Find("tip").GetComponent<RectTransform>().DOAnchorPosY(transform.Find("tip").GetComponent<RectTransform>().anchoredPosition.y - 10, 1).SetLoops(-1, LoopType.Yoyo);
											transform.Find("tip").gameObject.SetActive(true);
										}

									});
								});
							}
						}						
					}

				}
			}
			if (Input.GetMouseButtonUp(0))
			{
				// A release after any touch of the button starts the same entry sequence without a
				// swipe. Here the button's collider is disabled instead of its tag being removed,
				// to stop repeats.
				if (currentTarget == "complete")
				{
					currentTarget = string.Empty;
					transform.Find("btn_complete").GetComponent<BoxCollider2D>().enabled = false;		
					AudioManager.instance.PlaySound("siren_sound");
					transform.Find("btn_complete").GetComponent<RectTransform>().DOAnchorPosY(-120, 2).SetEase(Ease.OutBounce).OnComplete(() =>
					{
						transform.Find("train").GetComponent<RectTransform>().DOAnchorPosX(-175, 2f).OnComplete(() =>
						{
							if (TipsManager.instance.GetisShowTips() && TipsManager.instance.GetsnowgameTip() == true)
							{
								transform.Find("tip").GetComponent<RectTransform>().DOAnchorPosY(transform.Find("tip").GetComponent<RectTransform>().anchoredPosition.y - 10, 1).SetLoops(-1, LoopType.Yoyo);
								transform.Find("tip").gameObject.SetActive(true);
							}
							transform.Find("snow").GetComponent<BoxCollider2D>().enabled = true;
							transform.Find("btn_complete").GetComponent<BoxCollider2D>().enabled = false;
						});
					});
				}
			}
		}
	}

	// Show Star When success
	private IEnumerator showStar()
	{
		transform.Find("star").gameObject.SetActive(true);
		yield return new WaitForSeconds(0.9f);
		transform.Find("star").gameObject.SetActive(false);
	}

	public enum moveDirection
	{
		left = 0, right, up, down,
		none, all
	}
	/// <summary>
	/// Same mapping as in monorailtrainDriveM. Example: a drag of (-10, 0) gives 180, which is not
	/// mirrored because the y values are equal, so it returns left.
	/// </summary>
	public moveDirection GetMoveDirection(Vector2 startPos, Vector2 mousePos)
	{
		//startPos起始坐标 mousePos结束坐标
		float angle = Vector2.Angle(mousePos - startPos, Vector2.right);

		if (startPos.y > mousePos.y)
		{
			angle = 360 - angle;
		}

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
	/// Waits 8 seconds after the success sound before removing the scene.
	/// </summary>
	private IEnumerator FinishDrive()
	{
		AudioManager.instance.PlaySound("game_success_sound");
		yield return new WaitForSeconds(8f);
		this.transform.gameObject.SetActive(false);
		Destroy(this.transform.gameObject);
	}
}
