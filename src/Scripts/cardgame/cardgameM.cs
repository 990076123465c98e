/*
 * Shows a train card menu: each of twelve card buttons, when tapped, records which train was
 * chosen and opens a new info panel loaded from Resources, while a quit button returns to the
 * start scene. Start attaches all listeners, and also shows an interstitial ad, sets the
 * visibility of a text on the sibling load page from an IapManager switch, and starts the
 * background music. The chosen train is kept in choosetrain and read through getCurrentType; each
 * listener sets it before calling RefreshText on the new panel.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class cardgameM : MonoBehaviour {
    /// <summary>
    /// One value per card button, plus none, the value held before any card is tapped.
    /// </summary>
    public enum TrainType{
        steamtrain,
        ice,
        snowtrain,
        cable,
        tramcar,
        monorailtrain,
        subway,
        maglevtrain,
        highspeedrail,
        underseatrain,
        twotrain,
        bullet,
        none
    }
    /// <summary>
    /// Holds the most recently opened info panel; each tap overwrites it, and this class never
    /// destroys a panel.
    /// </summary>
    GameObject go;
    static UnityEngine.Events.UnityAction jz;
    /// <summary>
    /// Last train tapped; this class never resets it, so it keeps the last choice until another
    /// card is tapped.
    /// </summary>
    TrainType choosetrain = TrainType.none;
    /// <summary>
    /// Path relative to a Resources folder, loaded by every card listener.
    /// </summary>
    string infoPrefab = "GamePrefab/1_cardgame/traininfo"; 
	// Use this for initialization
	void Start () {
        // Start runs once per instance, so every listener below is added exactly once, and the ad
        // and music calls repeat each time this menu is created.
        ADManager.instance.showInterstital("main");
        // IapManager.instance is used directly, so it must be set before this Start runs; the
        // "kefu" switch decides whether the sibling loadPage/txt is shown.
        transform.parent.Find("loadPage/txt").gameObject.SetActive(IapManager.instance.SwitchState("kefu"));
        brameTia.AudioManager.instance.PlaybgMusic("card_game_bgm");
        // The steamtrain card sets the pattern that every card listener repeats with its own
        // TrainType.
        transform.Find("Allcard/steamtrain").GetComponent<Button>().onClick
            .AddListener(() =>
            {
                brameTia.AudioManager.instance.PlaySound("tap_card_sound");
                // Setting the type before RefreshText means getCurrentType already returns the
                // tapped train during that call.
                choosetrain = TrainType.steamtrain;
                // Loads the prefab asset, then replaces go with a live copy; the asset itself is
                // never added to the scene.
                go = Resources.Load(infoPrefab) as GameObject;
                go = GameObject.Instantiate(go);
                // SetParent without a second argument keeps world position and scale, so the next
                // four lines reset the rect to zero offsets and unit scale under this menu.
                go.transform.SetParent(transform);
                go.GetComponent<traininfoM>().RefreshText();
                go.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
                // With both offsets at zero the panel's edges lie exactly on its anchors, so a
                // prefab with stretched anchors fills this menu.
                go.GetComponent<RectTransform>().offsetMax = Vector2.zero;
                go.GetComponent<RectTransform>().offsetMin = Vector2.zero;
                go.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
            });
        transform.Find("Allcard/ice").GetComponent<Button>().onClick
            .AddListener(() =>
            {
                brameTia.AudioManager.instance.PlaySound("tap_card_sound");
                // Tapping several cards in a row opens one panel per tap, each a separate instance
                // stacked under this menu.
                choosetrain = TrainType.ice;
                go = Resources.Load(infoPrefab) as GameObject;
                go = GameObject.Instantiate(go);
                go.transform.SetParent(transform);
                go.GetComponent<traininfoM>().RefreshText();
                go.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
                go.GetComponent<RectTransform>().offsetMax = Vector2.zero;
                go.GetComponent<RectTransform>().offsetMin = Vector2.zero;
                go.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
            });
        transform.Find("Allcard/snowtrain").GetComponent<Button>().onClick
            .AddListener(() =>
            {
                brameTia.AudioManager.instance.PlaySound("tap_card_sound");
                choosetrain = TrainType.snowtrain;
                go = Resources.Load(infoPrefab) as GameObject;
                // Each tap calls Resources.Load again before instantiating, rather than reusing an
                // earlier copy.
                go = GameObject.Instantiate(go);
                go.transform.SetParent(transform);
                go.GetComponent<traininfoM>().RefreshText();
                go.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
                go.GetComponent<RectTransform>().offsetMax = Vector2.zero;
                go.GetComponent<RectTransform>().offsetMin = Vector2.zero;
                go.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
            });
        transform.Find("Allcard/cable").GetComponent<Button>().onClick
            .AddListener(() =>
            {
                brameTia.AudioManager.instance.PlaySound("tap_card_sound");
                choosetrain = TrainType.cable;
                go = Resources.Load(infoPrefab) as GameObject;
                go = GameObject.Instantiate(go);
                go.transform.SetParent(transform);
                go.GetComponent<traininfoM>().RefreshText();
                go.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
                go.GetComponent<RectTransform>().offsetMax = Vector2.zero;
                go.GetComponent<RectTransform>().offsetMin = Vector2.zero;
                go.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
            });
        transform.Find("Allcard/tramcar").GetComponent<Button>().onClick
            .AddListener(() =>
            {
                brameTia.AudioManager.instance.PlaySound("tap_card_sound");
                // Only the TrainType assigned here differs from the steamtrain listener; the panel
                // setup is the same.
                choosetrain = TrainType.tramcar;
                go = Resources.Load(infoPrefab) as GameObject;
                go = GameObject.Instantiate(go);
                go.transform.SetParent(transform);
                go.GetComponent<traininfoM>().RefreshText();
                go.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
                go.GetComponent<RectTransform>().offsetMax = Vector2.zero;
                go.GetComponent<RectTransform>().offsetMin = Vector2.zero;
                go.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
            });
        transform.Find("Allcard/monorailtrain").GetComponent<Button>().onClick
            .AddListener(() =>
            {
                brameTia.AudioManager.instance.PlaySound("tap_card_sound");
                choosetrain = TrainType.monorailtrain;
                go = Resources.Load(infoPrefab) as GameObject;
                go = GameObject.Instantiate(go);
                go.transform.SetParent(transform);
                go.GetComponent<traininfoM>().RefreshText();
                go.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
                go.GetComponent<RectTransform>().offsetMax = Vector2.zero;
                go.GetComponent<RectTransform>().offsetMin = Vector2.zero;
                go.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
            });
        transform.Find("Allcard/subway").GetComponent<Button>().onClick
            .AddListener(() =>
            {
                brameTia.AudioManager.instance.PlaySound("tap_card_sound");
                choosetrain = TrainType.subway;
                go = Resources.Load(infoPrefab) as GameObject;
                go = GameObject.Instantiate(go);
                go.transform.SetParent(transform);
                go.GetComponent<traininfoM>().RefreshText();
                go.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
                go.GetComponent<RectTransform>().offsetMax = Vector2.zero;
                go.GetComponent<RectTransform>().offsetMin = Vector2.zero;
                go.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
            });
        transform.Find("Allcard/maglevtrain").GetComponent<Button>().onClick
            .AddListener(() =>
            {
                brameTia.AudioManager.instance.PlaySound("tap_card_sound");
                // A later tap on another card replaces choosetrain, so getCurrentType reports only
                // the most recent card.
                choosetrain = TrainType.maglevtrain;
                go = Resources.Load(infoPrefab) as GameObject;
                go = GameObject.Instantiate(go);
                go.transform.SetParent(transform);
                go.GetComponent<traininfoM>().RefreshText();
                go.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
                go.GetComponent<RectTransform>().offsetMax = Vector2.zero;
                go.GetComponent<RectTransform>().offsetMin = Vector2.zero;
                go.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
            });
        transform.Find("Allcard/highspeedrail").GetComponent<Button>().onClick
            .AddListener(() =>
            {
                brameTia.AudioManager.instance.PlaySound("tap_card_sound");
                choosetrain = TrainType.highspeedrail;
                go = Resources.Load(infoPrefab) as GameObject;
                go = GameObject.Instantiate(go);
                go.transform.SetParent(transform);
                go.GetComponent<traininfoM>().RefreshText();
                go.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
                go.GetComponent<RectTransform>().offsetMax = Vector2.zero;
                go.GetComponent<RectTransform>().offsetMin = Vector2.zero;
                go.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
            });
        transform.Find("Allcard/underseatrain").GetComponent<Button>().onClick
            .AddListener(() =>
            {
                brameTia.AudioManager.instance.PlaySound("tap_card_sound");
                choosetrain = TrainType.underseatrain;
                go = Resources.Load(infoPrefab) as GameObject;
                go = GameObject.Instantiate(go);
                go.transform.SetParent(transform);
                go.GetComponent<traininfoM>().RefreshText();
                go.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
                go.GetComponent<RectTransform>().offsetMax = Vector2.zero;
                go.GetComponent<RectTransform>().offsetMin = Vector2.zero;
                go.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
            });
        transform.Find("Allcard/twotrain").GetComponent<Button>().onClick
            .AddListener(() =>
            {
                brameTia.AudioManager.instance.PlaySound("tap_card_sound");
                // twotrain is its own TrainType value, separate from the other eleven cards.
                choosetrain = TrainType.twotrain;
                go = Resources.Load(infoPrefab) as GameObject;
                go = GameObject.Instantiate(go);
                go.transform.SetParent(transform);
                go.GetComponent<traininfoM>().RefreshText();
                go.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
                go.GetComponent<RectTransform>().offsetMax = Vector2.zero;
                go.GetComponent<RectTransform>().offsetMin = Vector2.zero;
                go.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
            });
        transform.Find("Allcard/bullet").GetComponent<Button>().onClick
            .AddListener(() =>
            {
                brameTia.AudioManager.instance.PlaySound("tap_card_sound");
                choosetrain = TrainType.bullet;
                go = Resources.Load(infoPrefab) as GameObject;
                go = GameObject.Instantiate(go);
                go.transform.SetParent(transform);
                go.GetComponent<traininfoM>().RefreshText();
                go.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
                go.GetComponent<RectTransform>().offsetMax = Vector2.zero;
                go.GetComponent<RectTransform>().offsetMin = Vector2.zero;
                go.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
            });
        // The quit button sets no train choice; it plays the button sound and loads "startscene"
        // in single mode, which unloads this scene together with any open info panels.
        transform.Find("Allcard/btn_quit").GetComponent<Button>().onClick
            .AddListener(() =>
            {
                brameTia.AudioManager.instance.PlayButtonSound();
                SceneManager.LoadScene("startscene");
            });
    }
	
    /// <summary>
    /// Returns the last tapped card's type, or none if no card has been tapped on this instance
    /// yet.
    /// </summary>
    public TrainType getCurrentType(){
        return choosetrain;
    }

}
