/*
 * Provides one persistent manager that loads UI prefabs from Resources, puts them under a canvas
 * the caller passes in, and stretches them to fill it. It also blocks and restores input by
 * turning off the scene's EventSystem. The instance comes from one of two places: a manager placed
 * in a scene registers itself in Awake, or the instance property creates one on first access.
 * Prefabs are cached in static fields after their first load. The settings page and the parental
 * gate each keep one instance that is reused and re-parented on every show, while the other pages
 * make a new copy per call.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class UIManager : MonoBehaviour {

    public static readonly float LevelUpTime = 2f;
    public static readonly float PeriodUpTime = 2f;
    /// <summary>
    /// Backing field for the instance property. It is set either by Awake on a manager placed in a
    /// scene or by the lazy getter below.
    /// </summary>
    private static UIManager _instance;

    /// <summary>
    /// 获取UIManager 的实例，第一次获取的时候 会创建实例
    /// </summary>
    public static UIManager instance 
    { 
        get
        {
            // Unity calls Awake during AddComponent on an active GameObject, and isAwakeInit is
            // still true at that moment. So the object created here also gets DontDestroyOnLoad
            // and registers itself before the flag is cleared.
            if (_instance == null)
            {
                GameObject go = new GameObject();
                go.name = "UIManager";
                _instance = go.AddComponent<UIManager>();

                _instance.isAwakeInit = false;
            }
            return _instance;
        }
            
    }

    /// <summary>
    /// Starts as true so that a manager placed in a scene registers itself as the shared instance
    /// in Awake.
    /// </summary>
    bool isAwakeInit = true;

    void Awake()
    {
        // Keeps this GameObject alive across scene loads and makes it the shared instance. If
        // another copy runs Awake later, it replaces _instance with itself.
        if (isAwakeInit)
        {
			DontDestroyOnLoad (this.gameObject);
            _instance = this;
        }
    }

    void OpenScene(string sceneName, float delayTime = 0f, bool syncOpen = false)
    {

    }

    /// <summary>
    /// 屏幕上锁，unlockTime 大于0时在该时间后解锁
    /// </summary>
    public void LockScreen(float unlockTime = -1)
    {
        // Locking runs in a coroutine that waits first, so input stays enabled for about 0.01
        // seconds after this call returns.
        StartCoroutine(LockScreenCoroutine(unlockTime));
    }
    /// <summary>
    /// 屏幕解锁
    /// </summary>
    public void UnlockScreen()
    {
        // Goes through the same coroutine with zero delay, so the EventSystem is re-enabled after
        // the coroutine's yield rather than inside this call.
        StartCoroutine(UnlockScreenCoroutine(0));
    }
    public IEnumerator LockScreenCoroutine(float unlockTime)
    {
        // The brief wait means the lock takes effect on a later frame, not in the frame where
        // LockScreen was called.
        yield return new WaitForSeconds(0.01f);
        // Input is blocked by finding the GameObject named EventSystem and disabling its
        // component, so an object with that exact name must exist in the active scene.
        UnityEngine.EventSystems.EventSystem eventSystem = GameObject.Find("EventSystem").GetComponent<UnityEngine.EventSystems.EventSystem>();
        eventSystem.enabled = false;
        // Only a positive unlockTime schedules an automatic unlock; the default -1, or 0, leaves
        // input off until UnlockScreen is called. Example: LockScreen(2) disables input after
        // about 0.01 s and turns it back on about 2 s later.
        if (unlockTime > 0)
        {
            StartCoroutine(UnlockScreenCoroutine(unlockTime));
        }
    }
    public IEnumerator UnlockScreenCoroutine(float time)
    {
        yield return new WaitForSeconds(time);
        
        UnityEngine.EventSystems.EventSystem eventSystem = GameObject.Find("EventSystem").GetComponent<UnityEngine.EventSystems.EventSystem>();
        // Setting enabled to false and then true turns the component off and on, so both its
        // OnDisable and OnEnable run even if it was already enabled.
        eventSystem.enabled = false;
        eventSystem.enabled = true;
    }
    /// <summary>
    ///  摧毁子节点
    /// </summary>
    /// <param name="transform"></param>
    public static void DestroyChildren (Transform transform)
    {
        // A null transform is ignored.
        if (transform == null)
            return;
        // Destroy is deferred until later in the frame, so the children are still attached while
        // this loop walks over them.
        foreach (Transform c in transform)
        {
            GameObject.Destroy(c.gameObject);
        }
    }

    /// <summary>
    /// 显示2D特效动画
    /// </summary>
    /// <param name="parent">挂载父节点</param>
    /// <param name="path">资源路径</param>
    public void  ShowParticle(Transform parent,Vector3 pos, string path)
    {
        // Loads the prefab from the Resources path, instantiates it and places it at pos in the
        // parent's local space.
        GameObject objPt = Resources.Load<GameObject>(path);
        Transform trans = GameObject.Instantiate<GameObject>(objPt).transform;
        trans.parent = parent;
        trans.localPosition = pos;
        Particle2DSystem ps = trans.GetComponent<Particle2DSystem>();
        // Play is called only when the Particle2DSystem is not already set to start on awake,
        // which avoids starting it a second time.
        if (!ps.playOnAwake)
        {
            ps.Play();
        }
    }

    /// <summary>
    /// 显示特效动画  遍历组件局部ParticleSystem
    /// </summary>
    /// <param name="parent">挂载父节点</param>
    /// <param name="path">资源路径</param>
    public void  ShowParticle3D(Transform parent,Vector3 pos, string path)
    {
        GameObject objPt = Resources.Load<GameObject>(path);
        Transform trans = GameObject.Instantiate<GameObject>(objPt).transform;
        trans.parent = parent;
        trans.localPosition = pos;
        // Unlike ShowParticle, this checks every ParticleSystem in the instance's hierarchy,
        // including the root, and starts each one that does not play on awake.
        ParticleSystem[] pss = trans.GetComponentsInChildren<ParticleSystem>();
        for (int i = 0; i < pss.Length; i++)
        {
            if (!pss[i].playOnAwake)
            {
                pss[i].Play();
            }
        }
    }
    
    /// <summary>
    /// The settings prefab is cached here, along with the single settings instance that is reused.
    /// If the canvas holding that instance is destroyed, the reference compares equal to null and a
    /// new instance is created on the next show.
    /// </summary>
    static GameObject settingPrefab;
    static GameObject settingInst;

    /// <summary>
    /// Prefab caches for pages that get a fresh instance on every show.
    /// </summary>
    static GameObject releaxPrefab;
    static GameObject shopPrefab;
    static GameObject EvalutePrefab;
    static GameObject ExchangePrefab;
    static GameObject AboutPagePrefab;
    static GameObject ADshowPrefab;
    /// <summary>
    /// Prefab cache and single reused instance for the parental gate, handled the same way as the
    /// settings page.
    /// </summary>
    static GameObject parentalGatePrefab;
    static GameObject parentalGate;

    public void ShowGameSetting(Transform canvas)
    {
        // With a null canvas, this method does nothing.
        if (canvas != null)
        {
            if (settingPrefab == null)
            {
                settingPrefab = Resources.Load<GameObject>("Prefabs/GameSetting/GameSetting");
            }
            if (settingInst == null)
            {
                settingInst = GameObject.Instantiate(settingPrefab);
            }
            // The cached instance is reactivated and re-parented, so showing it on a different
            // canvas moves the same object there.
            settingInst.SetActive(true);
            settingInst.transform.SetParent(canvas);
            // A scale of one and zero offsets on both corners make the RectTransform's edges sit
            // exactly on its anchors. The page fills the canvas when its anchors stretch across
            // it.
            settingInst.transform.localScale = Vector3.one;
            settingInst.GetComponent<RectTransform>().offsetMax = Vector2.zero;
            settingInst.GetComponent<RectTransform>().offsetMin = Vector2.zero;
        }
    }

    /// <summary>
    /// Makes a new instance on every call and returns it to the caller. Returns null without
    /// loading anything when canvas is null.
    /// </summary>
    public GameObject ShowReleax(Transform canvas)
    {
        if (canvas != null)
        {
            if (releaxPrefab == null)
            {
                releaxPrefab = Resources.Load<GameObject>("Prefabs/Releax/Releax");
            }
            GameObject releaxInst = GameObject.Instantiate<GameObject>(releaxPrefab);
            releaxInst.SetActive(true);
            releaxInst.transform.SetParent(canvas);
            releaxInst.transform.localScale = Vector3.one;
            releaxInst.GetComponent<RectTransform>().offsetMax = Vector2.zero;
            releaxInst.GetComponent<RectTransform>().offsetMin = Vector2.zero;
            return releaxInst;
        }
        return null;
    }

    public  Transform ShowLevelUp(Transform parentT,Vector3 pos)
    {
        // Places the instance by world position rather than local position, and starts its
        // LevelUp2 animation before returning the transform.
        Transform levelupTrans = Resources.Load<Transform>("LevelUp2/LevelUp2");
        Transform transLevel = GameObject.Instantiate<Transform>(levelupTrans);
        transLevel.parent = parentT;
        transLevel.localScale = Vector3.one;
        transLevel.position = pos;
        transLevel.GetComponent<LevelUp2>().ShowLevelUp();

        return transLevel; 
    }
    /// <summary>
    /// Same pattern as ShowReleax but with the shop prefab, so each call adds another shop instance
    /// to the canvas.
    /// </summary>
    public GameObject ShowShop(Transform canvas)
    {
        if (canvas != null)
        {
            if (shopPrefab == null)
            {
                shopPrefab = Resources.Load<GameObject>("UIPrefab/UI_shop");
            }
            GameObject shopInst = GameObject.Instantiate<GameObject>(shopPrefab);
            shopInst.SetActive(true);
            shopInst.transform.SetParent(canvas);
            shopInst.transform.localScale = Vector3.one;
            shopInst.GetComponent<RectTransform>().offsetMax = Vector2.zero;
            shopInst.GetComponent<RectTransform>().offsetMin = Vector2.zero;
            return shopInst;
        }
        return null;
    }

    /// <summary>
    /// The evaluate, exchange, about and ad pages share one pattern: a new instance on each call
    /// with a fixed object name.
    /// </summary>
    public void ShowEvalute(Transform canvas)
    {
        if (canvas != null)
        {
            if (EvalutePrefab == null)
            {
                EvalutePrefab = Resources.Load<GameObject>("UIPrefab/UI_EvalutePage");
            }
            GameObject evaluteInst = GameObject.Instantiate<GameObject>(EvalutePrefab);
            evaluteInst.name = "Evalute";
            evaluteInst.SetActive(true);
            evaluteInst.transform.SetParent(canvas);
            evaluteInst.transform.localScale = Vector3.one;
            // Zeroing anchoredPosition3D before the offsets also clears any z position carried by
            // the prefab.
            evaluteInst.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
            evaluteInst.GetComponent<RectTransform>().offsetMax = Vector2.zero;
            evaluteInst.GetComponent<RectTransform>().offsetMin = Vector2.zero;
        }
    }

    public void ShowExchangePage(Transform canvas)
    {
        if (canvas != null)
        {
            if (ExchangePrefab == null)
            {
                ExchangePrefab = Resources.Load<GameObject>("UIPrefab/UI_Exchange");
            }
            GameObject exchangeInst = GameObject.Instantiate<GameObject>(ExchangePrefab);
            exchangeInst.name = "UI_Exchange";
            exchangeInst.SetActive(true);
            exchangeInst.transform.SetParent(canvas);
            exchangeInst.transform.localScale = Vector3.one;
            exchangeInst.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
            exchangeInst.GetComponent<RectTransform>().offsetMax = Vector2.zero;
            exchangeInst.GetComponent<RectTransform>().offsetMin = Vector2.zero;
        }
    }

    public void ShowAboutPage(Transform canvas)
    {
        if (canvas != null)
        {
            if (AboutPagePrefab == null)
            {
                AboutPagePrefab = Resources.Load<GameObject>("UIPrefab/UI_AboutUs");
            }
            GameObject aboutUsInst = GameObject.Instantiate<GameObject>(AboutPagePrefab);
            aboutUsInst.name = "AboutUs";
            aboutUsInst.SetActive(true);
            aboutUsInst.transform.SetParent(canvas);
            aboutUsInst.transform.localScale = Vector3.one;
            aboutUsInst.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
            aboutUsInst.GetComponent<RectTransform>().offsetMax = Vector2.zero;
            aboutUsInst.GetComponent<RectTransform>().offsetMin = Vector2.zero;
        }
    }

    public void ShowADPage(Transform canvas)
    {
        if (canvas != null)
        {
            if (ADshowPrefab == null)
            {
                ADshowPrefab = Resources.Load<GameObject>("UIPrefab/UI_ADtip");
            }
            GameObject ADInst = GameObject.Instantiate<GameObject>(ADshowPrefab);
            ADInst.name = "ADTip";
            ADInst.SetActive(true);
            ADInst.transform.SetParent(canvas);
            ADInst.transform.localScale = Vector3.one;
            ADInst.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
            ADInst.GetComponent<RectTransform>().offsetMax = Vector2.zero;
            ADInst.GetComponent<RectTransform>().offsetMin = Vector2.zero;
        }
    }

    public ParentalGate ShowParentalGate(Transform canvas)
    {
        if (canvas != null)
        {

            if (parentalGatePrefab == null)
            {
                parentalGatePrefab = Resources.Load<GameObject>("UIPrefab/ParentalGate");
            }
            // One parental gate instance is reused; RefreshText runs on every show, before the
            // gate is re-parented.
            if (parentalGate == null)
            {
                parentalGate = GameObject.Instantiate<GameObject>(parentalGatePrefab);
            }
            parentalGate.SetActive(true);
            parentalGate.GetComponent<ParentalGate>().RefreshText();
            parentalGate.transform.SetParent(canvas);
            parentalGate.transform.localScale = Vector3.one;
            parentalGate.GetComponent<RectTransform>().offsetMax = Vector2.zero;
            parentalGate.GetComponent<RectTransform>().offsetMin = Vector2.zero;
        }

        return parentalGate.GetComponent<ParentalGate>();
    }
}
