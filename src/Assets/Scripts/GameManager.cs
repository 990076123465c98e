/*
 * Enforces a play-then-rest cycle from a MonoBehaviour singleton that survives scene loads. While
 * the mode is on, Update adds frame time to gametimer until it reaches GameTime (3600 seconds by
 * default). After that, it makes sure a RelaxPage exists under Canvas, feeds it the seconds left
 * and counts relaxtimer up to RelaxTime (120 by default). When the rest time ends it destroys the
 * page and resets both timers, and play time is counted again from zero.
 */
using DG.Tweening;
using UnityEngine;

public class GameManager : MonoBehaviour
{
    public static GameManager instance;
    public bool isDebug = true;
    private string currentTransport = string.Empty;

    private float gametimer;
    private bool isKeepEyeMode =true;
    private float GameTime = 3600;
 
    private float relaxtimer;
    private float RelaxTime = 120;

    private float adtimer;
    private bool isshowAd;
    private GameObject relaxG;

    void Awake()
    {
        instance = this;
        // Keeps this object, and so the timers, alive when scenes change; a later Awake on another
        // copy would replace instance.
        DontDestroyOnLoad(this);
    }

    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {

        if (isKeepEyeMode == true)
        {

            // Play phase: time builds up only while below GameTime, then the rest branch runs on
            // every later frame until the timers reset.
            if (gametimer < GameTime)
            {
                gametimer += Time.deltaTime;

            }
            else
            {


                //keep eye
                if (!GameObject.Find("Canvas/RelaxPage"))
                {
                    // Created from Resources on the first frame of the rest phase; it needs an
                    // object named Canvas in the scene.
                    relaxG = Resources.Load("UIPrefab/RelaxPage") as GameObject;
                    relaxG = Instantiate(relaxG, Vector3.zero, Quaternion.identity);
                    relaxG.name = "RelaxPage";
                    relaxG.transform.SetParent(GameObject.Find("Canvas").transform);

                    // Zero offsets stretch the page to fill the Canvas rectangle, and scale 1
                    // undoes any scaling from reparenting.
                    relaxG.GetComponent<RectTransform>().offsetMax = Vector2.zero;
                    relaxG.GetComponent<RectTransform>().offsetMin = Vector2.zero;
                    relaxG.transform.localScale = new Vector3(1, 1, 1);
                }
                else
                {
                    // Example: RelaxTime 120 and relaxtimer 30 pass 90 seconds to the page. On the
                    // frame the page is created this call is skipped, so its first update comes
                    // one frame later.
                    GameObject.Find("Canvas/RelaxPage").GetComponent<UI_relaxpage>().SetTime(RelaxTime - relaxtimer);

                }

 
                if (relaxtimer < RelaxTime)
                {
                    relaxtimer += Time.deltaTime;
                }
                else
                {
                    // Ending the rest removes the page and zeroes both timers, which starts a new
                    // full play period.
                    Destroy(GameObject.Find("Canvas/RelaxPage").gameObject);
                    gametimer = 0;
                    relaxtimer = 0;
                }
            }

        }

    }

    /// <summary>
    /// Changing either length also restarts its timer, so the new length counts from zero.
    /// </summary>
    public void SetGameTime(int time)
    {
        this.GameTime = time;
        this.gametimer = 0;
    }

    public void SetRelaxTime(int time)
    {
        this.RelaxTime = time;
        this.relaxtimer = 0;
    }

    /// <summary>
    /// Turning the mode on or off resets both timers. It does not remove a RelaxPage that is
    /// already showing.
    /// </summary>
    public void OpenKeepEyeModel(bool isopen)
    {

        this.isKeepEyeMode = isopen;
        gametimer = 0;
        relaxtimer = 0;
    }

    public bool GetisOpneKeepEyeMode()
    {
        return this.isKeepEyeMode;
    }



    public void SetAdisshow(bool showad)
    {
        this.isshowAd = showad;
    }


    /// <summary>
    /// Seconds spent so far in the current rest phase; the value is 0 during play.
    /// </summary>
    public float GetrelaxTimer()
    {
        return this.relaxtimer;
    }


}
