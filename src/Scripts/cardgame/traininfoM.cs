/*
 * Shows the info card for one train type in the card game, then hands off to that train's driving
 * game. Start puts a native ad over a loading page that fades in for three seconds. When the fade
 * ends it hides the ad, may show an interstitial, enables input and plays the train's voice clip.
 * RefreshText fills labels and images from the language data for the type that the parent
 * cardgameM reports. Update shows a bobbing tip after six seconds and watches for a press or
 * downward drag on btn_complete, which leads to LoadDriveGame creating the drive prefab and
 * destroying this panel.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using brameTia;

using LitJson;

public class traininfoM : MonoBehaviour
{
	/// <summary>
	/// Language table that RefreshText reads from LanguageManager and then indexes with fixed keys.
	/// </summary>
	private JsonData UIjsondata;

	//计算时间 6s出提示
	private float timer;
	/// <summary>
	/// Holds the drive prefab loaded from Resources, then is overwritten with the instantiated copy
	/// in LoadDriveGame.
	/// </summary>
	private GameObject go;
	/// <summary>
	/// Resources folder prefix for card sprites, giving paths such as
	/// "Texture/cardgame/bullet_info".
	/// </summary>
	private string Texpath = "Texture/cardgame/";
	/// <summary>
	/// Stays true until the six-second timer runs out, so the tip check in Update runs once per
	/// panel.
	/// </summary>
	private bool showComplete = true;
    /// <summary>
    /// Starts true so Update ignores input while the loading page shows; the loading fade sets it
    /// false, and the finish gesture sets it true again.
    /// </summary>
    private bool gameisEnd = true;

    /// <summary>
    /// Static, so it is shared by every panel and survives this object being destroyed. Each
    /// completed loading fade adds one, and odd results show an interstitial: going from 0 to 1
    /// shows one, from 1 to 2 does not.
    /// </summary>
    private static int counter;

	/// <summary>
	/// Set to "complete" on the first held frame whose raycast hits btn_complete; a later drag or
	/// release is only acted on once this is set.
	/// </summary>
	private string currentTarget = string.Empty;
	/// <summary>
	/// Screen position saved on the first frame the press hits the button; later frames measure the
	/// drag from here.
	/// </summary>
	private Vector2 firstPos = Vector2.zero;//第一次按下的位置
	/// <summary>
	/// Resources folder prefix for the driving-game prefabs loaded in LoadDriveGame.
	/// </summary>
	private string driveGamePrefab = "GamePrefab/2_drivegame/";

	// Use this for initialization
	void Start()
	{
		// The ad rect is centred at half the screen size. On a 1920x1080 screen that is x 480, y
		// 270, width 960, height 540. It is hidden when the loading fade completes.
		ADManager.instance.ShowNativeAd2("loading", new Rect(Screen.width / 4f, Screen.height / 4f, Screen.width / 2f, Screen.height / 2f));
		

		// The loading page's text is visible only when IapManager reports the "kefu" switch as on.
		transform.Find("loadPage/txt").gameObject.SetActive(IapManager.instance.SwitchState("kefu"));


		// The quit button stops narration, plays the click sound, re-shows the sibling Allcard
		// panel and removes this one.
		transform.Find("btn_quit").GetComponent<Button>().onClick.AddListener(() =>
		{
			AudioManager.instance.StopVoice();
			AudioManager.instance.PlayButtonSound();
			transform.parent.Find("Allcard").gameObject.SetActive(true);
			// Deactivating first hides the panel at once, because Destroy only takes effect at the
			// end of the frame.
			transform.gameObject.SetActive(false);
			Destroy(transform.gameObject);
		});

		// Replays the current train's narration. The type comes from the parent's cardgameM, so
		// this panel must sit directly under it. tramcar uses the "tram" clip, and an unlisted
		// type plays nothing.
		transform.Find("btn_voice").GetComponent<Button>().onClick.AddListener(() =>
		{
			switch (transform.parent.GetComponent<cardgameM>().getCurrentType())
			{
				case cardgameM.TrainType.bullet:
					AudioManager.instance.PlayVoice("bullet");
					break;
				case cardgameM.TrainType.cable:
					AudioManager.instance.PlayVoice("cable");
					break;
				case cardgameM.TrainType.highspeedrail:
					AudioManager.instance.PlayVoice("highspeedrail");
					break;
				case cardgameM.TrainType.ice:
					AudioManager.instance.PlayVoice("ice");
					break;
				case cardgameM.TrainType.maglevtrain:
					AudioManager.instance.PlayVoice("maglevtrain");
					break;
				case cardgameM.TrainType.monorailtrain:
					AudioManager.instance.PlayVoice("monorailtrain");
					break;
				case cardgameM.TrainType.snowtrain:
					AudioManager.instance.PlayVoice("snowtrain");
					break;
				case cardgameM.TrainType.steamtrain:
					AudioManager.instance.PlayVoice("steamtrain");
					break;
				case cardgameM.TrainType.subway:
					AudioManager.instance.PlayVoice("subway");
					break;
				case cardgameM.TrainType.tramcar:
					AudioManager.instance.PlayVoice("tram");
					break;
				case cardgameM.TrainType.twotrain:
					AudioManager.instance.PlayVoice("twotrain");
					break;
				case cardgameM.TrainType.underseatrain:
					AudioManager.instance.PlayVoice("underseatrain");
					break;
				default:
					break;
			}

		});

		// Fading the loading image to full alpha over 3 seconds acts as the loading delay; the
		// card becomes usable in OnComplete.
		transform.Find("loadPage").GetComponent<Image>().DOFade(1f, 3).OnComplete(() =>
		{
			ADManager.instance.HideNativeAd();
			transform.Find("loadPage").gameObject.SetActive(false);
			counter++;
			if(counter%2 == 1){
				ADManager.instance.ShowInterstitialVideoAd("level");
			}
            // Update starts reading input only from here, after the loading page is gone.
            gameisEnd = false;
			// Uses the same type-to-clip mapping as the voice button, so the narration starts
			// automatically once.
			switch (transform.parent.GetComponent<cardgameM>().getCurrentType())
			{
				case cardgameM.TrainType.bullet:
					AudioManager.instance.PlayVoice("bullet");
					break;
				case cardgameM.TrainType.cable:
					AudioManager.instance.PlayVoice("cable");
					break;
				case cardgameM.TrainType.highspeedrail:
					AudioManager.instance.PlayVoice("highspeedrail");
					break;
				case cardgameM.TrainType.ice:
					AudioManager.instance.PlayVoice("ice");
					break;
				case cardgameM.TrainType.maglevtrain:
					AudioManager.instance.PlayVoice("maglevtrain");
					break;
				case cardgameM.TrainType.monorailtrain:
					AudioManager.instance.PlayVoice("monorailtrain");
					break;
				case cardgameM.TrainType.snowtrain:
					AudioManager.instance.PlayVoice("snowtrain");
					break;
				case cardgameM.TrainType.steamtrain:
					AudioManager.instance.PlayVoice("steamtrain");
					break;
				case cardgameM.TrainType.subway:
					AudioManager.instance.PlayVoice("subway");
					break;
				case cardgameM.TrainType.tramcar:
					AudioManager.instance.PlayVoice("tram");
					break;
				case cardgameM.TrainType.twotrain:
					AudioManager.instance.PlayVoice("twotrain");
					break;
				case cardgameM.TrainType.underseatrain:
					AudioManager.instance.PlayVoice("underseatrain");
					break;
				default:
					break;
			}
		});


	}

	// Update is called once per frame
	void Update()
	{
		// The tip delay counts from the first Update, so the three-second loading fade uses part
		// of the six seconds.
		if (showComplete)
		{
			if (timer < 6)
			{
				timer += Time.deltaTime;
			}
			else
			{
				showComplete = false;
				// If either TipsManager check is false, the tip never appears for this panel,
				// because showComplete has already been cleared.
				if (TipsManager.instance.GetisShowTips() && TipsManager.instance.GetcardgameTip())
				{
				    // Moves the tip 10 units down and back forever, 1 second per leg; the tween is
				    // killed when the player presses.
				    transform.Find("tip").GetComponent<RectTransform>().DOAnchorPosY(transform.Find("tip").GetComponent<RectTransform>().anchoredPosition.y - 10, 1).SetLoops(-1, LoopType.Yoyo);
				    // Full alpha makes the tip visible, and Update later uses alpha 1 to tell that
				    // the tip is showing.
				    transform.Find("tip").GetComponent<Image>().color = new Color32(255, 255, 255, 255);
                }
				
			}
		}

	    if (!gameisEnd)
	    {
	        // GetMouseButton is true on every frame the button is held, so this block runs each
	        // frame of a press or drag.
	        if (Input.GetMouseButton(0))
	        {
	            if (transform.Find("tip").GetComponent<Image>().color.a == 1)
	            {
	                transform.Find("tip").gameObject.SetActive(false);
	                transform.Find("tip").GetComponent<RectTransform>().DOKill(false);
	            }
	            //射线检测
	            RaycastHit2D rayHit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
	            if (rayHit.collider != null)
	            {
	                if (rayHit.collider.gameObject.tag == "drivegame")
	                {
	                    if (rayHit.collider.gameObject.name == "btn_complete")
	                    {
	                        //如果点击的元素不是记录的元素
	                        if (currentTarget != "complete")
	                        {
	                            currentTarget = "complete";
	                            firstPos = Input.mousePosition;
	                        }
	                        else
	                        {
	                            // The drag counts as down when GetMoveDirection says so and it is
	                            // longer than 5 pixels. For example, from (100,200) to (102,150)
	                            // the angle is about 87.7°, which becomes 272.3° because y fell,
	                            // so the drag is down and 50 pixels long.
	                            if (GetMoveDirection(firstPos, Input.mousePosition) == moveDirection.down && Vector2.Distance(firstPos, Input.mousePosition) > 5)
	                            {
	                                gameisEnd = true;
	                                transform.Find("tip").gameObject.SetActive(false);
	                                AudioManager.instance.StopVoice();
	                                AudioManager.instance.PlaySound("siren_sound");
	                                // The button drops to y -120 with a bounce over 2 seconds, and
	                                // only then does the drive game load. Setting gameisEnd first
	                                // keeps Update from starting this again on later frames.
	                                transform.Find("btn_complete").GetComponent<RectTransform>().DOAnchorPosY(-120, 2).SetEase(Ease.OutBounce).OnComplete(() =>
	                                {
	                                    LoadDriveGame();
	                                });
	                            }
	                        }
	                    }
	                }
	            }
	        }

	        //如果没有触摸
	        if (Input.GetMouseButtonUp(0))
	        {
	            //如果按下物体为当前的
	            if (currentTarget == "complete")
	            {
                    gameisEnd = true;
                    transform.Find("tip").gameObject.SetActive(false);
                    AudioManager.instance.StopVoice();
                    AudioManager.instance.PlaySound("siren_sound");
                    transform.Find("btn_complete").GetComponent<RectTransform>().DOAnchorPosY(-120, 2).SetEase(Ease.OutBounce).OnComplete(() =>
	                {
	                    LoadDriveGame();
	                });
	            }
	        }
	    }

	}

	/// <summary>
	/// Labels come from the language JSON: three fixed headings, then name, speed and country keys
	/// whose prefix depends on the type (tramcar reads "streetcar_" keys, underseatrain reads
	/// "hss_"). Sprites are "&lt;type&gt;_info" plus a function icon. SetNativeSize resizes the
	/// icon to match its sprite. An unlisted type leaves those fields as they were.
	/// </summary>
	public void RefreshText()
	{
		UIjsondata = LanguageManager.instance.GetUILanguage();
		transform.Find("Alltext/txt_function").GetComponent<Text>().text = UIjsondata["function"].ToString();
		transform.Find("Alltext/txt_speed").GetComponent<Text>().text = UIjsondata["speed"].ToString();

		transform.Find("Alltext/txt_country").GetComponent<Text>().text = UIjsondata["country"].ToString();
		switch (transform.parent.GetComponent<cardgameM>().getCurrentType())
		{
			case cardgameM.TrainType.bullet:
				transform.Find("Alltext/txt_trainname").GetComponent<Text>().text = UIjsondata["hsb_name"].ToString();
				transform.Find("Alltext/txt_speedM").GetComponent<Text>().text = UIjsondata["hsb_speed"].ToString();

				transform.Find("Alltext/txt_countryM").GetComponent<Text>().text = UIjsondata["hsb_country"].ToString();
				transform.Find("img_train").GetComponent<Image>().sprite = Resources.Load<Sprite>(Texpath + "bullet_info");
				transform.Find("img_function").GetComponent<Image>().sprite = Resources.Load<Sprite>(Texpath + "function_passenger");

				transform.Find("img_function").GetComponent<Image>().SetNativeSize();
				break;
			case cardgameM.TrainType.cable:
				transform.Find("Alltext/txt_trainname").GetComponent<Text>().text = UIjsondata["cable_name"].ToString();
				transform.Find("Alltext/txt_speedM").GetComponent<Text>().text = UIjsondata["cable_speed"].ToString();

				transform.Find("Alltext/txt_countryM").GetComponent<Text>().text = UIjsondata["cable_country"].ToString();
				transform.Find("img_train").GetComponent<Image>().sprite = Resources.Load<Sprite>(Texpath + "cable_info");
				transform.Find("img_function").GetComponent<Image>().sprite = Resources.Load<Sprite>(Texpath + "function_passenger");

				transform.Find("img_function").GetComponent<Image>().SetNativeSize();
				break;
			case cardgameM.TrainType.highspeedrail:
				transform.Find("Alltext/txt_trainname").GetComponent<Text>().text = UIjsondata["hsp_name"].ToString();
				transform.Find("Alltext/txt_speedM").GetComponent<Text>().text = UIjsondata["hsp_speed"].ToString();

				transform.Find("Alltext/txt_countryM").GetComponent<Text>().text = UIjsondata["hsp_country"].ToString();
				transform.Find("img_train").GetComponent<Image>().sprite = Resources.Load<Sprite>(Texpath + "highspeedrail_info");
				transform.Find("img_function").GetComponent<Image>().sprite = Resources.Load<Sprite>(Texpath + "function_passenger");

				transform.Find("img_function").GetComponent<Image>().SetNativeSize();
				break;
			case cardgameM.TrainType.ice:
				transform.Find("Alltext/txt_trainname").GetComponent<Text>().text = UIjsondata["ice_name"].ToString();
				transform.Find("Alltext/txt_speedM").GetComponent<Text>().text = UIjsondata["ice_speed"].ToString();

				transform.Find("Alltext/txt_countryM").GetComponent<Text>().text = UIjsondata["ice_country"].ToString();
				transform.Find("img_train").GetComponent<Image>().sprite = Resources.Load<Sprite>(Texpath + "ice_info");
				transform.Find("img_function").GetComponent<Image>().sprite = Resources.Load<Sprite>(Texpath + "function_transport");

				transform.Find("img_function").GetComponent<Image>().SetNativeSize();
				break;
			case cardgameM.TrainType.maglevtrain:
				transform.Find("Alltext/txt_trainname").GetComponent<Text>().text = UIjsondata["maglev_name"].ToString();
				transform.Find("Alltext/txt_speedM").GetComponent<Text>().text = UIjsondata["maglev_speed"].ToString();

				transform.Find("Alltext/txt_countryM").GetComponent<Text>().text = UIjsondata["maglev_country"].ToString();
				transform.Find("img_train").GetComponent<Image>().sprite = Resources.Load<Sprite>(Texpath + "maglevtrain_info");
				transform.Find("img_function").GetComponent<Image>().sprite = Resources.Load<Sprite>(Texpath + "function_passenger");

				transform.Find("img_function").GetComponent<Image>().SetNativeSize();
				break;
			case cardgameM.TrainType.monorailtrain:
				transform.Find("Alltext/txt_trainname").GetComponent<Text>().text = UIjsondata["monorail_name"].ToString();
				transform.Find("Alltext/txt_speedM").GetComponent<Text>().text = UIjsondata["monorail_speed"].ToString();

				transform.Find("Alltext/txt_countryM").GetComponent<Text>().text = UIjsondata["monorail_country"].ToString();
				transform.Find("img_train").GetComponent<Image>().sprite = Resources.Load<Sprite>(Texpath + "monorailtrain_info");
				transform.Find("img_function").GetComponent<Image>().sprite = Resources.Load<Sprite>(Texpath + "function_passenger");

				transform.Find("img_function").GetComponent<Image>().SetNativeSize();
				break;
			case cardgameM.TrainType.snowtrain:
				transform.Find("Alltext/txt_trainname").GetComponent<Text>().text = UIjsondata["snowtrain_name"].ToString();
				transform.Find("Alltext/txt_speedM").GetComponent<Text>().text = UIjsondata["snowtrain_speed"].ToString();

				transform.Find("Alltext/txt_countryM").GetComponent<Text>().text = UIjsondata["snowtrain_country"].ToString();
				transform.Find("img_train").GetComponent<Image>().sprite = Resources.Load<Sprite>(Texpath + "snowtrain_info");
				transform.Find("img_function").GetComponent<Image>().sprite = Resources.Load<Sprite>(Texpath + "function_snow");

				transform.Find("img_function").GetComponent<Image>().SetNativeSize();
				break;
			case cardgameM.TrainType.steamtrain:
				transform.Find("Alltext/txt_trainname").GetComponent<Text>().text = UIjsondata["steamtrain_name"].ToString();
				transform.Find("Alltext/txt_speedM").GetComponent<Text>().text = UIjsondata["steamtrain_speed"].ToString();

				transform.Find("Alltext/txt_countryM").GetComponent<Text>().text = UIjsondata["steamtrain_country"].ToString();
				transform.Find("img_train").GetComponent<Image>().sprite = Resources.Load<Sprite>(Texpath + "steamtrain_info");
				transform.Find("img_function").GetComponent<Image>().sprite = Resources.Load<Sprite>(Texpath + "function_transport");

				transform.Find("img_function").GetComponent<Image>().SetNativeSize();
				break;
			case cardgameM.TrainType.subway:
				transform.Find("Alltext/txt_trainname").GetComponent<Text>().text = UIjsondata["subway_name"].ToString();
				transform.Find("Alltext/txt_speedM").GetComponent<Text>().text = UIjsondata["subway_speed"].ToString();

				transform.Find("Alltext/txt_countryM").GetComponent<Text>().text = UIjsondata["subway_country"].ToString();
				transform.Find("img_train").GetComponent<Image>().sprite = Resources.Load<Sprite>(Texpath + "subway_info");
				transform.Find("img_function").GetComponent<Image>().sprite = Resources.Load<Sprite>(Texpath + "function_passenger");

				transform.Find("img_function").GetComponent<Image>().SetNativeSize();
				break;
			case cardgameM.TrainType.tramcar:
				transform.Find("Alltext/txt_trainname").GetComponent<Text>().text = UIjsondata["streetcar_name"].ToString();
				transform.Find("Alltext/txt_speedM").GetComponent<Text>().text = UIjsondata["streetcar_speed"].ToString();

				transform.Find("Alltext/txt_countryM").GetComponent<Text>().text = UIjsondata["streetcar_country"].ToString();
				transform.Find("img_train").GetComponent<Image>().sprite = Resources.Load<Sprite>(Texpath + "tramcar_info");
				transform.Find("img_function").GetComponent<Image>().sprite = Resources.Load<Sprite>(Texpath + "function_passenger");

				transform.Find("img_function").GetComponent<Image>().SetNativeSize();
				break;
			case cardgameM.TrainType.twotrain:
				transform.Find("Alltext/txt_trainname").GetComponent<Text>().text = UIjsondata["ddt_name"].ToString();
				transform.Find("Alltext/txt_speedM").GetComponent<Text>().text = UIjsondata["ddt_speed"].ToString();

				transform.Find("Alltext/txt_countryM").GetComponent<Text>().text = UIjsondata["ddt_country"].ToString();
				transform.Find("img_train").GetComponent<Image>().sprite = Resources.Load<Sprite>(Texpath + "twotrain_info");
				transform.Find("img_function").GetComponent<Image>().sprite = Resources.Load<Sprite>(Texpath + "function_passenger");

				transform.Find("img_function").GetComponent<Image>().SetNativeSize();
				break;
			case cardgameM.TrainType.underseatrain:
				transform.Find("Alltext/txt_trainname").GetComponent<Text>().text = UIjsondata["hss_name"].ToString();
				transform.Find("Alltext/txt_speedM").GetComponent<Text>().text = UIjsondata["hss_speed"].ToString();

				transform.Find("Alltext/txt_countryM").GetComponent<Text>().text = UIjsondata["hss_country"].ToString();
				transform.Find("img_train").GetComponent<Image>().sprite = Resources.Load<Sprite>(Texpath + "underseatrain_info");
				transform.Find("img_function").GetComponent<Image>().sprite = Resources.Load<Sprite>(Texpath + "function_passenger");

				transform.Find("img_function").GetComponent<Image>().SetNativeSize();
				break;
			default:
				break;
		}

		// Gives the current language's font to each direct child of Alltext, so every child there
		// needs a Text component or the font assignment throws.
		foreach (Transform txt in transform.Find("Alltext").transform)
		{
			txt.GetComponent<Text>().font = LanguageManager.instance.GetFont();
		}
	}
	/// <summary>
	/// Swipe directions returned by GetMoveDirection; this class acts only on down, and
	/// GetMoveDirection never returns all.
	/// </summary>
	public enum moveDirection
	{
		left,//左
		right,//右
		up,//上
		down,//下
		none,//无
		all,//所有
	}
    /// <summary>
    /// 这个是判断滑动方向
    /// </summary>
    public moveDirection GetMoveDirection(Vector2 startPos, Vector2 mousePos)
    {
        // Vector2.Angle gives an unsigned 0–180° angle from the right. Flipping downward moves to
        // 360 minus that spreads the angle around a full circle, counter-clockwise from the right.
        float angle = Vector2.Angle(mousePos - startPos, Vector2.right);
        if (startPos.y > mousePos.y) angle = 360 - angle;
        // Every bound is exclusive, so exactly 0, 15, 160, 225 or 315 degrees returns none. So
        // does no movement at all, since Vector2.Angle returns 0 for a zero vector. The up range
        // (15–160) is wider than the left range (160–225).
        if ((angle > 315 && angle < 360) || angle < 15 && angle > 0)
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
    /// Uses the loading page on the grandparent, because this panel is about to be destroyed. It
    /// shows the same centred native ad, waits for a 3-second fade, then spawns the drive game
    /// under this panel's parent.
    /// </summary>
    private void LoadDriveGame(){
		
		transform.parent.parent.Find("loadPage").gameObject.SetActive(true);
		ADManager.instance.ShowNativeAd2("loading", new Rect(Screen.width / 4f, Screen.height / 4f, Screen.width / 2f, Screen.height / 2f));
		transform.parent.parent.Find("loadPage").GetComponent<Image>().DOFade(1f, 3).OnComplete(() => {
			transform.parent.parent.Find("loadPage").gameObject.SetActive(false);
			
			// Follows the same rule as Start: the ad is hidden, and the shared counter decides
			// whether an interstitial plays.
			ADManager.instance.HideNativeAd();
			// This panel's own loading page is already inactive after Start, so this only repeats
			// that state.
			transform.Find("loadPage").gameObject.SetActive(false);
			counter++;
			if(counter%2 == 1){
				ADManager.instance.ShowInterstitialVideoAd("level");
			}
			// Picks the drive prefab for the current train type from the parent cardgameM, with
			// names like "GamePrefab/2_drivegame/bulletDrive".
			switch (transform.parent.GetComponent<cardgameM>().getCurrentType())
					{
						case cardgameM.TrainType.bullet:
							 go = Resources.Load(driveGamePrefab + "bulletDrive") as GameObject;
							break;
						case cardgameM.TrainType.cable:
							 go =	 Resources.Load(driveGamePrefab + "cableDrive") as GameObject;
							break;
						case cardgameM.TrainType.highspeedrail:
							 go =	 Resources.Load(driveGamePrefab + "highspeedrailDrive") as GameObject;
							break;
						case cardgameM.TrainType.ice:
							 go =	 Resources.Load(driveGamePrefab + "icetrainDrive") as GameObject;
							break;
						case cardgameM.TrainType.maglevtrain:
							 go =	 Resources.Load(driveGamePrefab + "maglevtrainDrive") as GameObject;
							break;
						case cardgameM.TrainType.monorailtrain:
							 go =	 Resources.Load(driveGamePrefab + "monorailtrainDrive") as GameObject;
							break;
						case cardgameM.TrainType.snowtrain:
							 go =	 Resources.Load(driveGamePrefab + "snowtrainDrive") as GameObject;
							break;
						case cardgameM.TrainType.steamtrain:
							 go =	 Resources.Load(driveGamePrefab + "steamtrainDrive") as GameObject;
							break;
						case cardgameM.TrainType.subway:
							 go =	 Resources.Load(driveGamePrefab + "subwayDrive") as GameObject;
							break;
						case cardgameM.TrainType.tramcar:
							 go =	 Resources.Load(driveGamePrefab + "tramDrive") as GameObject;
							break;
						case cardgameM.TrainType.twotrain:
							 go =	 Resources.Load(driveGamePrefab + "twotrainDrive") as GameObject;
							break;
						case cardgameM.TrainType.underseatrain:
							 go =	 Resources.Load(driveGamePrefab + "underseatrainDrive") as GameObject;
							break;
						default:
							break;
					}
			// go now refers to the scene instance instead of the prefab asset.
			go = Instantiate(go);
			// SetParent keeps world position by default, so the RectTransform is reset next. Zero
			// offsets make the rect match its anchors, which fills the parent when the prefab's
			// anchors stretch.
			go.transform.SetParent(transform.parent.transform);
			go.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
			go.GetComponent<RectTransform>().offsetMax = Vector2.zero;
			go.GetComponent<RectTransform>().offsetMin = Vector2.zero;
			// Resets the scale to 1, which reparenting may have changed to keep the world size.
			go.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
			// The drive game now sits under the same parent, and this panel hides and destroys
			// itself, as the quit button does.
			transform.gameObject.SetActive(false);
			Destroy(transform.gameObject);
		});
	}
}
