/*
 * Runs the train-colouring scene. Start loads the selected train's sprites, sizes the painter
 * canvas to the body sprite and places the LeftBottom and RightTop markers that GameBase's capture
 * crops to; the default pen is a yellow pencil. Update turns mouse input into painter strokes with
 * matching sounds, and the colour and pen buttons change the painter's colour, scale, smoothing
 * and texture. When GameBase finishes its photo, NextScene stores the texture in GameData and
 * opens the Stickers scene.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using brameTia;

public class DrawLineTest : GameBase {

	private float m_alpha = 1f;

	public RenderTexturePainter painter;

	private bool m_isEraser;

	private bool m_clickDraw;
	private bool m_isColorfulLine;

	[Header("Pen objects")]
	public Texture[] penTexs;//不同的笔刷纹理
	private int m_penTexIndex;//笔的纹理索引
	private string penName = "pencil";

	[Header("registered pen ")]
	public Transform pencil;
	public Transform brush;
	public Transform sprayer;
	public Texture pencilTexture;
	public Texture brushTexture;
	public Texture sprayerTexture;
	public Transform trainBody;
	public Transform trainWheel;
	public Transform trainBase;
    private bool clickDraw;

    /// <summary>
    /// Static, so it keeps counting across scene loads; the level interstitial shows on the 1st,
    /// 3rd, 5th entry and so on.
    /// </summary>
    private static int counter = 0;

    void Start()
    {
        //广告
        counter++;
        if (counter % 2 == 1)
        {
            ADManager.instance.ShowInterstitialVideoAd("level");
        }
        
        // The native icon ad stays hidden while this scene is open; OnDestroy shows it again.
        PluginManager.Instance.ShowNativeIconAd(false);
        AudioManager.instance.PlayVoice(GameData.instance.trainName + "1");
		Application.targetFrameRate = 60;
		if (painter)
		{
			m_isEraser = painter.isErase;
			painter.paintType = RenderTexturePainter.PaintType.DrawLine;
			// All three pen icons and the painter get the same colour, so the chosen colour shows
			// on every pen.
			Color currentColor = GetColor("yellow");
			pencil.GetComponent<Image>().color = currentColor;
			brush.GetComponent<Image>().color = currentColor;
			sprayer.GetComponent<Image>().color = currentColor;
			painter.penColor = currentColor;
			painter.brushScale = 0.1f;
			painter.drawLerpDamp = 0.02f;
			painter.penTex = pencilTexture;
		}
		// This class declares its own Start, so Unity does not run GameBase.Start by itself. It is
		// called here to schedule the complete button and subscribe to the pull-ring event.
		base.Start();

		string trainName = GameData.instance.trainName;
		trainBody.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Image/Train/"+trainName+"_top");
		trainWheel.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Image/Train/"+trainName+"_bottom");
		Rect bodySize = trainBody.GetComponent<SpriteRenderer>().sprite.rect;
		// Sprite rects are in pixels, and dividing by 100 turns them into units. For example, a
		// 400x200 px body puts the corners at (-2,-1) and (2,1).
		float bodyLeftOffsetX = -bodySize.width/2/100;
		float bodyLeftOffsetY = -bodySize.height/2/100;
		float bodyRightOffsetX = bodySize.width/2/100;
		float bodyRightOffsetY = bodySize.height/2/100;

		// GameBase.Capture finds these markers by name to crop the screenshot to the train body.
		trainBody.Find("LeftBottom").localPosition = new Vector3(bodyLeftOffsetX,bodyLeftOffsetY,0f);
		trainBody.Find("RightTop").localPosition = new Vector3(bodyRightOffsetX,bodyRightOffsetY,0f);

		Rect baseSize = trainBase.GetComponent<SpriteRenderer>().sprite.rect;
		Rect wheelSize = trainWheel.GetComponent<SpriteRenderer>().sprite.rect;

		//调整车体和下底盘位置	
		trainBody.SetLocalPosY(bodySize.height/100/2 + baseSize.height/100/2);
		trainWheel.SetLocalPosY(wheelSize.height/100/2 + baseSize.height/100/2);

		//设置大小
		painter.canvasWidth = (int)bodySize.width;
		painter.canvasHeight = (int)bodySize.height;
		//设置遮罩
		string position = "_bottom";
		if (trainName == "steamtrain"){
			position = "_top";
		}
		painter.maskTexture = Resources.Load<Texture>("Image/Train/"+ trainName + position);
		// Init runs last, after the canvas size and mask have been set.
		painter.Init();
    }

    protected void OnDestroy()
    {
        PluginManager.Instance.ShowNativeIconAd(true);
    }

	protected override void ShowHint()
    {
        // The hint hand bobs 10 units up and back, one second each way, without end until HideHint
        // kills the tween.
        if (TipsManager.instance.GetisShowTips() && TipsManager.instance.GetcolorgameTip() == true)
        {
            hintHand.gameObject.SetActive(true);
            hintHand.GetComponent<RectTransform>().DOAnchorPosY(hintHand.GetComponent<RectTransform>().anchoredPosition.y + 10, 1).SetLoops(-1, LoopType.Yoyo);
        }
    }

    private void Update()
    {
		// Over UI, a release still ends the stroke and its sound, so a drag that ends on a button
		// does not leave the stroke open. The frame then returns without drawing.
		if (InputUtil.CheckMouseOnUI())
		{
			if (Input.GetMouseButtonUp(0) && painter)
			{
				painter.EndDraw();
                StopWriteSound();
            }
            HideHint();
            return;
		}

		if (Input.GetMouseButtonDown(0))
        {
            HideHint();

			// The sprayer also stamps once at the press position, on top of the held-button
			// drawing below.
			if (painter && penName == "sprayer")
			{
				clickDraw = true;
                AudioManager.instance.PlaySound("spray_paint_sound");
				painter.ClickDraw(Input.mousePosition, null, null, painter.brushScale);
			}
		}

		if (Input.GetMouseButton(0) && painter && !m_clickDraw)
        {
			painter.Drawing(Input.mousePosition);
            PlayWriteSound();
        }
			

		// Releasing the button closes the stroke in the painter and stops the pen's sound.
		if (Input.GetMouseButtonUp(0) && painter)
        {
			painter.EndDraw();
            StopWriteSound();
        }
	}

    private void PlayWriteSound()
    {
        // Pen sounds play on the music channel, so StopWriteSound can end any of them with
        // StopMusic.
        switch (penName)
        {
            case "pencil":
                AudioManager.instance.PlayMusic("pen_paint_sound");
                break;
            case "brush":
                AudioManager.instance.PlayMusic("brush_paint_sound2");
                break;
            case "sprayer":
                AudioManager.instance.PlayMusic("spray_paint_sound");
                break;
            default:
                break;
        }
    }
    private void StopWriteSound()
    {
        switch (penName)
        {
            case "pencil":
                AudioManager.instance.StopMusic();
                break;
            case "brush":
                AudioManager.instance.StopMusic();
                break;
            case "sprayer":
                AudioManager.instance.StopMusic();
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Maps a colour button's name to a colour, and unknown names give black. For example, purple
    /// is (131, 52, 208) divided by 255 per channel.
    /// </summary>
    private Color GetColor(string colorName)
    {
        Color color = Color.black;
        switch (colorName)
        {
            case "yellow":
                color = new Color(1f, 1f, 0f, 1f);
                break;
            case "red":
                color = new Color(1f, 0f, 0f, 1f);
                break;
            case "purple":
                color = new Color(1.0F / 255 * 131, 1.0F / 255 * 52, 1.0F / 255 * 208, 1f);
                break;
            case "green":
                color = new Color(1.0F / 255 * 34, 1.0F / 255 * 171, 1.0F / 255 * 23, 1f);
                break;
            case "white":
                color = new Color(1f, 1f, 1f, 1f);
                break;
            case "grey":
                color = new Color(1.0F / 255 * 161, 1.0F / 255 * 163, 1.0F / 255 * 167, 1f);
                break;
            case "brown":
                color = new Color(1.0F / 255 * 161, 1.0F / 255 * 98, 1.0F / 255 * 44, 1f);
                break;
            case "pink":
                color = new Color(1.0F / 255 * 255, 1.0F / 255 * 100, 1.0F / 255 * 170, 1f);
                break;
            case "blue":
                color = new Color(1.0F / 255 * 14, 1.0F / 255 * 129, 1.0F / 255 * 247, 1f);
                break;
            case "orange":
                color = new Color(1.0F / 255 * 253, 1.0F / 255 * 80, 1.0F / 255 * 20, 1f);
                break;
            default:
                break;
        }
        return color;
    }
	public void OnBtnBackAction (Button button) {
        AudioManager.instance.PlaySound("button_sound");
        SceneManager.LoadScene("DrawSelect");
    }
	/// <summary>
	/// The button's GameObject name picks the colour, so buttons must be named after the cases in
	/// GetColor.
	/// </summary>
	public void OnColorBtnAction(Button button)
	{
		//画笔
		Color currentColor = GetColor(button.name);
		pencil.GetComponent<Image>().color = currentColor;
		brush.GetComponent<Image>().color = currentColor;
		sprayer.GetComponent<Image>().color = currentColor;

		painter.penColor = currentColor;
	}

	private void UnSelectAllPen()
	{
		pencil.Find("stat").gameObject.SetActive(false);
		brush.Find("stat").gameObject.SetActive(false);
		sprayer.Find("stat").gameObject.SetActive(false);
	}
	public void OnPenBtnAction(Button button)
	{
		// penName also selects the stroke sound and the sprayer's extra stamp. An unknown name
		// changes penName but keeps the current painter settings.
		penName = button.name;
		UnSelectAllPen();
		button.transform.Find("stat").gameObject.SetActive(true);
		

		switch (button.name)
		{
			case "pencil":
				painter.brushScale = 0.1f;
				painter.drawLerpDamp = 0.02f;
				painter.penTex = pencilTexture;
				break;
			case "brush":
				painter.brushScale = 0.3f;
				painter.drawLerpDamp = 0.02f;
				painter.penTex= brushTexture;
				break;
			// The sprayer uses drawLerpDamp 4.0, while the pencil and brush use 0.02.
			case "sprayer":
				painter.brushScale = 0.3f;
				painter.drawLerpDamp = 4.0f;
				painter.penTex= sprayerTexture;
				break;
			default:
				break;
		}
	}

	/// <summary>
	/// GameBase calls this after the capture; the texture travels through GameData to the Stickers
	/// scene.
	/// </summary>
	protected override void NextScene(Texture2D texture) {
		GameData.instance.drawTexture = texture;
		SceneManager.LoadScene("Stickers");
	}

	private void OnGUI()
	{
	}

}
