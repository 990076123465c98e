/*
 * Runs the drive scene. The player's drawn train stays in place while the road strip and scenery
 * scroll left one step per press, and a horn button responds to a tap or a downward swipe. Start
 * builds the train and the road and keeps the road's cue list. Update uses one cue per step and is
 * held back by gamebegin until each 2-second scroll tween finishes. A consecutive pair of "house"
 * cues ends the drive: the train slides forward, stars and a level-up show, and FinishDrive loads
 * DrawSelect after 8 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using brameTia;
public class traingameC : MonoBehaviour {
	private string trainPrefab = "GamePrefab/3_traingame/Train/";
	/// <summary>
	/// GetMoveDirection only ever returns left, right, up, down or none.
	/// </summary>
	public enum moveDirection  //移动方向
	{
		left,
		right,
		up,
		down,
		none,
		all,
	}
	/// <summary>
	/// True while a new scroll step may start. Each step clears it, the road tween's completion
	/// sets it again, and it stays false once the drive ends.
	/// </summary>
	bool gamebegin=true;
	bool moveTrain;
	/// <summary>
	/// Counts the steps taken. The cue for a step is at index currentAnimation-3, so the first two
	/// presses scroll the road without reading any cue.
	/// </summary>
	private int currentAnimation=0;
	string currentTarget = string.Empty;     //当前拖动的目标
	Vector2 firstPos = Vector2.zero;        //鼠标初始点击位置
	/// <summary>
	/// True while the horn may sound. It is false during the horn button's 4-second drop-and-return
	/// tween, so the horn cannot be retriggered mid-animation.
	/// </summary>
	private bool beginwhistel = true;
	private GameObject go;
	private List<string> bgAnimation = new List<string>();
	// Use this for initialization
	void Start () {
		AudioManager.instance.PlaybgMusic("drive_game_sound");
		AudioManager.instance.PlaySound("siren_sound");

		GenerateTrain();
		//生成路
		transform.Find("roads").GetComponent<RoadGenerateM>().GenerateRoad();
		// This must run after GenerateRoad, because the list is filled by that call and is shared
		// with RoadGenerateM.
		bgAnimation = transform.Find("roads").GetComponent<RoadGenerateM>().GetBgAnimation();
		//退出
		transform.Find("btn_quit").GetComponent<Button>().onClick.AddListener(delegate ()
		{
            SceneManager.LoadScene("DrawSelect");
		});

		if(TipsManager.instance.GetisShowTips()&&TipsManager.instance.GetTraingameTip())
		{
            // Bobs the tip 10 units up and down forever. The first press in Update kills this
            // tween.
            transform.Find("tip").GetComponent<RectTransform>().DOAnchorPosY(transform.Find("tip").GetComponent<RectTransform>().anchoredPosition.y - 10,1).SetLoops(-1,LoopType.Yoyo);
			transform.Find("tip").gameObject.SetActive(true);
		}
	}
	// Update is called once per frame
	void Update () {
		// GetMouseButton is true for every frame the button is held. Holding it down therefore
		// starts a new step each time the previous 2-second tween completes.
		if(gamebegin && Input.GetMouseButton (0) ) 
		{
			//点击对话框消失
			if(transform.Find("tip").gameObject.activeSelf)
			{
				transform.Find("tip").gameObject.SetActive(false);
				transform.Find("tip").GetComponent<RectTransform>().DOKill();
			}
			gamebegin = false;
			currentAnimation++;
			if(currentAnimation>2)
			{
				if(bgAnimation[currentAnimation-3] == "tree")
				{
					transform.Find("tree").gameObject.SetActive(true);
                    // 555.666 is about 1667/3, so three steps cross one road piece, which matches
                    // the three cues each piece added.
                    transform.Find("tree").GetComponent<RectTransform>().DOAnchorPosX(transform.Find("tree").GetComponent<RectTransform>().anchoredPosition.x - 555.666f,2).SetEase(Ease.Linear);
				}
				else
				{
					// When the cue moves on from tree, one more scroll carries the tree off
					// screen. The tree is then hidden and reset to its start position so the next
					// tree cue can reuse it.
					if(currentAnimation >3 && bgAnimation[currentAnimation-4] == "tree")
					{
                        transform.Find("tree").GetComponent<RectTransform>().DOAnchorPosX(transform.Find("tree").GetComponent<RectTransform>().anchoredPosition.x - 555.666f, 2).SetEase(Ease.Linear).OnComplete(delegate
                       {
                           transform.Find("tree").gameObject.SetActive(false);
                           transform.Find("tree").GetComponent<RectTransform>().anchoredPosition = new Vector2(1122, -121);

                       });
					}
				}
				if(bgAnimation[currentAnimation-3] == "cave")
				{
					transform.Find("cave").gameObject.SetActive(true);
                    transform.Find("cave").GetComponent<RectTransform>().DOAnchorPosX(transform.Find("cave").GetComponent<RectTransform>().anchoredPosition.x - 555.666f,2).SetEase(Ease.Linear);
				}
				else
				{
					if(currentAnimation>3 && bgAnimation[currentAnimation-4] == "cave")
					{
                        transform.Find("cave").GetComponent<RectTransform>().DOAnchorPosX(transform.Find("cave").GetComponent<RectTransform>().anchoredPosition.x - 555.666f, 2).SetEase(Ease.Linear).OnComplete(delegate
                       {
                           transform.Find("cave").gameObject.SetActive(false);
                           transform.Find("cave").GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -70);

                       });
					}
				}
				// With 14 cues the houses sit at indices 12 and 13, so this fires on step 16. By
				// then the roads have scrolled 15 × 555.666 ≈ 8335 units, which is five piece
				// widths.
				if(currentAnimation>3 && bgAnimation[currentAnimation-4] == "house" && bgAnimation[currentAnimation-3] == "house")
                {
                    moveTrain = true;
                }
			}
			// moveTrain may have just been set above in this same press, so the finishing press
			// drives the train instead of scrolling the roads.
			if(!moveTrain)
			{
                transform.Find("roads").transform.GetComponent<RectTransform>().DOAnchorPosX(transform.Find("roads").transform.GetComponent<RectTransform>().anchoredPosition.x - 555.666f,2).SetEase(Ease.Linear).OnComplete(delegate
               {
                   gamebegin = true;
               });
			}
			else 
            {
                // gamebegin is not restored in this branch, so stepping stops for good.
                // beginwhistel is cleared when the train arrives.
                transform.Find("train").GetComponent<RectTransform>().DOAnchorPosX(50,1).SetEase(Ease.Linear).OnComplete(delegate
                {
					StartCoroutine(showStar());
					gamebegin = false;
                    beginwhistel = false;
                    transform.Find("levelanimation").gameObject.SetActive(true);
                    transform.Find("levelanimation/LevelUp2").GetComponent<LevelUp2>().ShowLevelUp();
                    StartCoroutine(FinishDrive());
                });
            }
		}
		if(beginwhistel)
		{
			if (Input.GetMouseButton (0)) 
			{
				// A ray with zero direction only reports the collider under the pointer's world
				// position.
				RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition),Vector2.zero);
				if(hit.collider != null)
				{
					 if( hit.collider.gameObject.tag == "drivegame")
					{
						if(hit.collider.gameObject.name == "btn_complete")
						{
							// The first frame that touches the button records the start point.
							// Later frames while the button is held test for a swipe.
							if (currentTarget != "complete")
							{
								currentTarget = "complete";
								firstPos = Input.mousePosition;//鼠标起始坐标；
							}
							else
							{
								// A downward move of more than 5 pixels counts as a swipe. It
								// clears currentTarget, so the release check below does not sound
								// the horn a second time.
								if ((GetMoveDirection(firstPos, Input.mousePosition)) == moveDirection.down && Vector2.Distance(firstPos, Input.mousePosition) > 5f)
								{
									//鼠标从上往下滑动
                                    AudioManager.instance.PlaySound("siren_sound");
									beginwhistel = false;
									currentTarget = string.Empty;
									transform.Find("btn_complete").GetComponent<RectTransform>().DOAnchorPosY(-120,2).SetEase(Ease.OutBounce).OnComplete(delegate
									{
										transform.Find("btn_complete").GetComponent<RectTransform>().DOAnchorPosY(120,2).OnComplete(delegate
										{
										   beginwhistel = true;
										});
									});
								}
							}
						}
					}
				}
			}
			// A tap is pressed and released on the button without a qualifying swipe, and it
			// triggers the same horn and bounce.
			if (Input.GetMouseButtonUp(0))
			{
				if (currentTarget=="complete")
				{
					AudioManager.instance.PlaySound("siren_sound");
					currentTarget = string.Empty;
					beginwhistel = false;
					transform.Find("btn_complete").GetComponent<RectTransform>().DOAnchorPosY(-120,2).SetEase(Ease.OutBounce).OnComplete(delegate
					{
						transform.Find("btn_complete").GetComponent<RectTransform>().DOAnchorPosY(120,2).OnComplete(delegate
						{
							beginwhistel = true;
						});
					});
				}
			}
		}
	}

	IEnumerator showStar()
	{
		AudioManager.instance.PlaySound("fireworks_sound");
		transform.Find("star").gameObject.SetActive(true);
		yield return new WaitForSeconds(3f);
		transform.Find("star").gameObject.SetActive(false);
	}

	public moveDirection GetMoveDirection(Vector2 startPos, Vector2 mousePos)
	{
		//根据鼠标滑动方向，实现移动平台上的物体的移动
		float angle = Vector2.Angle(mousePos - startPos, Vector2.right);
		if (startPos.y > mousePos.y)
		{
			angle = 360 - angle;
		}
		
		// The comparisons are strict, so an angle of exactly 0, 15, 160, 225 or 315 falls through
		// to none.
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


	private void GenerateTrain(){
		// The prefab is chosen by GameData's trainName and instantiated as a child of the "train"
		// node.
		go = Resources.Load (trainPrefab + GameData.instance.trainName) as GameObject;
		go = Instantiate (go,transform.Find("train").transform);
		Texture2D drawTexture = GameData.instance.drawTexture;
		Texture2D stickerTexture = GameData.instance.stickerTexture;
		// A null texture leaves the prefab's own sprite in place. Otherwise the whole texture
		// becomes a sprite with a centred pivot.
		if (drawTexture != null){
			go.transform.Find ("surface").GetComponent<Image> ().sprite = Sprite.Create (drawTexture, 
				new Rect (0, 0, drawTexture.width, drawTexture.height), new Vector2 (0.5f, 0.5f) );
		}
		if (stickerTexture != null) {
			go.transform.Find ("stickers").GetComponent<Image> ().sprite = Sprite.Create (stickerTexture, 
				new Rect (0, 0, stickerTexture.width, stickerTexture.height), new Vector2 (0.5f, 0.5f));
		}
	}
	IEnumerator FinishDrive(){
        AudioManager.instance.PlaySound("game_success_sound");
        // Gives the success sound, stars and level-up time to play before returning to DrawSelect.
        yield return new WaitForSeconds (8f);
        SceneManager.LoadScene("DrawSelect");

    }
}
