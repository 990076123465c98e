/*
 * Sets up the sticker scene. The chosen train's sprites and mask material are loaded by train
 * name, the body is sized and placed from its sprite's pixel size, and the player's drawing, if
 * there is one, is laid over the body. Every sticker in the five scroll lists gets drag callbacks.
 * Dropping a sticker clones stickerPrefab onto the train body at the drop point with a rising
 * sorting order, then sends the dragged icon back. Toggles show or hide matching children of box,
 * and NextScene passes the final texture through GameData before loading the train game.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;
using System.IO;

public class Stickers : GameBase
{
    public Transform trainBody;
    public Transform trainWheel;
    public Transform trainBase;

    public Transform drawBody;
    public Transform foodStickerRoot;
    public Transform dinosaurStickerRoot;
    public Transform toyStickerRoot;
    public Transform planetStickerRoot;
    public Transform animalStickerRoot;
    public Transform stickerPrefab;

    public Transform box;


    /// <summary>
    /// Counts placed stickers. The count is added to the prefab's sorting order, so each new
    /// sticker draws above the earlier ones.
    /// </summary>
    private int addedStickNumber;
    // Use this for initialization
    void Start()
    {
        // Runs GameBase's start logic before the train is set up.
        base.Start();
        string trainName = GameData.instance.trainName;
        string bottomSpriteName = "_bottom";
        string topSpriteName = "_top";
        int trainSortingOrder = 301;

        // For the steam train, the _top and _bottom suffixes swap between body and wheel, and the
        // wheel's sorting order drops from 301 to 101. So for that train the wheel renderer shows
        // the _bottom image.
        if (trainName == "steamtrain")
        {
            bottomSpriteName = "_top";
            topSpriteName = "_bottom";
            trainSortingOrder = 101;
        }

        trainBody.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Image/Train/" + trainName + bottomSpriteName);
        trainWheel.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Image/Train/" + trainName + topSpriteName);
        trainWheel.GetComponent<SpriteRenderer>().sortingOrder = trainSortingOrder;

        Rect bodySpriteRect = trainBody.GetComponent<SpriteRenderer>().sprite.rect;
        // Sprite rects are in pixels, and dividing by 100 converts them to world units at 100
        // pixels per unit; the mask is centred on the body. Example: a 600x300 sprite gives a mask
        // starting at (-3, -1.5) with size 6x3.
        trainBody.GetComponent<SpriteMask>().maskSize = new Rect(-bodySpriteRect.width / 100.0f / 2.0f,
                                                                        -bodySpriteRect.height / 100.0f / 2.0f,
                                                                        bodySpriteRect.width / 100.0f,
                                                                        bodySpriteRect.height / 100.0f);
        Material spriteMaskMat = Resources.Load<Material>("Mat/" + trainName
                                                        + "_MaskByTextureMat");
        trainBody.GetComponent<SpriteRenderer>().material = spriteMaskMat;
        // maskMaterials[0] is assigned in place, so the mask's material array must already hold at
        // least one entry.
        trainBody.GetComponent<SpriteMask>().maskMaterials[0] = spriteMaskMat;

        // The LeftBottom and RightTop markers are moved to the body's corners in local space,
        // using the same half sizes as the mask.
        trainBody.Find("LeftBottom").localPosition = new Vector3(-bodySpriteRect.width / 100.0f / 2.0f,
                                                                        -bodySpriteRect.height / 100.0f / 2.0f, 0);
        trainBody.Find("RightTop").localPosition = new Vector3(bodySpriteRect.width / 100.0f / 2.0f,
                                                                        bodySpriteRect.height / 100.0f / 2.0f, 0);

        Rect baseSpriteRect = trainBase.GetComponent<SpriteRenderer>().sprite.rect;
        Rect wheelSpriteRect = trainWheel.GetComponent<SpriteRenderer>().sprite.rect;

        // Body and wheel both rest on the base: each is raised by half its own height plus half
        // the base height. Example: a 100 px base and a 300 px body put the body at local y = 1.5
        // + 0.5 = 2.
        trainBody.SetLocalPosY(bodySpriteRect.height / 100.0f / 2.0f + baseSpriteRect.height / 100.0f / 2.0f);
        trainWheel.SetLocalPosY(wheelSpriteRect.height / 100.0f / 2.0f + baseSpriteRect.height / 100.0f / 2.0f);

        // Only direct children of the body that have a SpriteRenderer get the mask material;
        // deeper descendants are left as they are.
        foreach (Transform item in trainBody)
        {
            if (item.GetComponent<SpriteRenderer>() != null)
                item.GetComponent<SpriteRenderer>().material = spriteMaskMat;
        }


        // Each list must contain Viewport/Content, and every direct child of that content needs a
        // UGUIDrag.
        AddStickerDragEvents(foodStickerRoot.Find("Viewport/Content"));
        AddStickerDragEvents(dinosaurStickerRoot.Find("Viewport/Content"));
        AddStickerDragEvents(toyStickerRoot.Find("Viewport/Content"));
        AddStickerDragEvents(planetStickerRoot.Find("Viewport/Content"));
        AddStickerDragEvents(animalStickerRoot.Find("Viewport/Content"));

        Texture2D texture = GameData.instance.drawTexture;
        if (texture != null)
        {
            drawBody.GetComponent<SpriteRenderer>().sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));

            // Sprite.Create defaults to 100 pixels per unit, which matches the conversion above,
            // so this scale makes the drawing as wide as the body sprite. Example: a 600 px body
            // and a 1200 px texture give a scale of 0.5.
            float scale = bodySpriteRect.width / texture.width;
            drawBody.localScale = new Vector3(scale, scale, 1);
            drawBody.position = trainBody.position;
        }
    }

    void AddStickerDragEvents(Transform stickerContent)
    {
        // Handlers are added with +=, so calling this twice on the same content would fire each
        // handler twice.
        foreach (Transform item in stickerContent)
        {
            item.GetComponent<UGUIDrag>().OnPrevBeginDragAction += OnPrevBeginDragAction;
            item.GetComponent<UGUIDrag>().OnEndDragAction += OnEndDragAction;
        }
    }

    protected override void ShowHint()
    {

        // The hint hand appears only when both the general tips setting and the sticker game tip
        // are on. It then moves to anchored y 50 over 2 seconds, restarting endlessly.
        if (TipsManager.instance.GetisShowTips() && TipsManager.instance.GetStickergameTip())
        {
            hintHand.gameObject.SetActive(true);
            hintHand.GetComponent<RectTransform>().DOAnchorPosY(50, 2).SetLoops(-1, LoopType.Restart);
        }

    }

    private void Update()
    {
        // Any left mouse press anywhere in the scene hides the hint.
        if (Input.GetMouseButtonDown(0))
        {
            HideHint();
        }
    }

    public void OnPrevBeginDragAction(UGUIDrag drag, PointerEventData pointerEventData)
    {
        brameTia.AudioManager.instance.PlaySound("sticker_selection_sound");
    }

    public void OnEndDragAction(UGUIDrag drag, PointerEventData pointerEventData)
    {
        // Example: if the prefab's sorting order is 10, the first placed sticker gets 11 and the
        // third gets 13.
        addedStickNumber++;
        Transform sticker = Instantiate(stickerPrefab);
        sticker.GetComponent<SpriteRenderer>().sprite = drag.GetComponent<Image>().sprite;
        sticker.GetComponent<SpriteRenderer>().sortingOrder = stickerPrefab.GetComponent<SpriteRenderer>().sortingOrder + addedStickNumber;
        sticker.GetComponent<SpriteRenderer>().enabled = true;
        // Parented to trainBody and given the body's material, so the sticker moves with the body
        // and renders with the same material.
        sticker.parent = trainBody;
        sticker.GetComponent<SpriteRenderer>().material = trainBody.GetComponent<SpriteRenderer>().material;
        // The sticker goes to the dragged element's world position at the end of the drag, which
        // is read before BackPosition returns the element.
        sticker.position = drag.transform.position;
        sticker.gameObject.SetActive(true);
        
        sticker.gameObject.layer = LayerMask.NameToLayer("Share");
        
        drag.BackPosition();

        brameTia.AudioManager.instance.PlaySound("sticker_place_sound");
    }

    public void OnToggleChange(Toggle toggle)
    {
        Debug.Log("toggle: " + toggle.name);
        // The toggle's name must match a direct child of box; that child's active state follows
        // isOn.
        box.Find(toggle.name).gameObject.SetActive(toggle.isOn);
    }

    protected override void NextScene(Texture2D texture)
    {
        // The texture is handed over through GameData.instance before the scene switch.
        GameData.instance.stickerTexture = texture;
        SceneManager.LoadScene("traingame");
    }
}
