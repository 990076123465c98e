/*
 * Shows the finished train. It loads the selected train's top and bottom sprites and fits the
 * body's SpriteMask to the body sprite. It also builds sprites from the drawn and sticker textures
 * that earlier scenes stored in GameData, so both must be set before this scene loads.
 */
using UnityEngine;

public class DriveTest : MonoBehaviour {
    public Transform trainBody;
	public Transform trainWheel;
	public Transform draw;
	public Transform sticker;
	// Use this for initialization
	void Start () {
		string trainName = GameData.instance.trainName;
		trainBody.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Image/Train/"+trainName+"_top");
		trainWheel.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Image/Train/"+trainName+"_bottom");


		// 车头设置mask
		Rect headSize = trainBody.GetComponent<SpriteRenderer>().sprite.rect;
		// The mask rect is centred on the body at 100 pixels per unit; a 400x200 px head gives
		// (-2, -1, 4, 2).
		trainBody.GetComponent<SpriteMask>().maskSize = new Rect(-headSize.width/100/2,-headSize.height/100/2,headSize.width/100,headSize.height/100);
		//pic
		Texture2D drawTexture = GameData.instance.drawTexture;
		draw.GetComponent<SpriteRenderer>().sprite = Sprite.Create(drawTexture, new Rect(0, 0, drawTexture.width, drawTexture.height), new Vector2(0.5f, 0.5f));
		Texture2D stickerTexture = GameData.instance.stickerTexture;
		sticker.GetComponent<SpriteRenderer>().sprite = Sprite.Create(stickerTexture, new Rect(0, 0, stickerTexture.width, stickerTexture.height), new Vector2(0.5f, 0.5f));
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
