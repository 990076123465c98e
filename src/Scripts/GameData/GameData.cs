/*
 * Holds game-wide shared state in one lazily created instance: the selected puzzle, train and
 * flip-card category names, the category list, and the drawn and sticker textures passed between
 * scenes. It also shows a rating prompt when enough games have been counted and a day has passed
 * since the last prompt. It shows an interstitial on every second call of GetisShowAd.
 */
using System.Collections.Generic;
using System;
using UnityEngine;


public class GameData
{
    public string puzzleName;
    public string trainName;
    public string flipCardSortName;
	//不同的关卡类别
    public List<string> levelDatas;
	//新游戏开始时的关卡索引
    public int startGameIdx;
    //升级动画的伸续时间
    public float levelUpAnimationTime;
	//关卡升级的时候需要从镜像的地儿移动到原来的地方，所以需要延迟
    public const float SCROLL_DELAY_TIME = 0;

    //绘烡后的贴图
    public Texture2D drawTexture;
    //贴纸贴图
	public Texture2D stickerTexture;
	//购买现金
	public float fullversionPrice;

	private GameData()
    {
        puzzleName = "bullet";
        trainName = "ice";
        flipCardSortName = "toycar";
        levelDatas = new List<string> { "toycar", "animal", "fruit"};
        levelUpAnimationTime = 8f;
    }

    private static GameData inst = null;

    /// <summary>
    /// Creates the single instance on first access; the constructor is private, so this property is
    /// the only way to get one.
    /// </summary>
    public static GameData instance
    {
        get
        {
            if (inst == null)
            {
                inst = new GameData();
            }
            return inst;
        }
	}
	public void isShowEvalute()
	{
        // The prompt needs three things: the "showMarket" switch on, at least a day since the
        // stored time, and more than four games counted by SetGameTime. When it shows, the counter
        // resets and the current time is stored for the next day check.
        if (IapManager.instance.SwitchState("showMarket") && CalculateTime(PlayerPrefs.GetString("EvaluteTime")) && GameTime > 4)
        {
            {
                GameTime = 0;
                UIManager.instance.ShowEvalute(GameObject.Find("Canvas").transform);
                PlayerPrefs.SetString("EvaluteTime",System.DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss"));                
            }
        }
	}
	public void SetEvaluteEnd()
	{
		PlayerPrefs.SetInt("isEvalute",1);
	}
	private int GameTime;
	private int adTime;
	public void SetGameTime()
	{
		GameTime++;
	}

    /// <summary>
    /// An empty string means no time was stored yet, so it returns true. Otherwise whole days are
    /// compared: 23 hours gives TotalDays 0.95, truncated to 0, so false.
    /// </summary>
    private bool CalculateTime(string time)
    {
        if (time == string.Empty)
        {
            return true;
        }
       TimeSpan ts = DateTime.Now - Convert.ToDateTime(time);
       if((int)ts.TotalDays < 1)
        {
            return false;
        }else{
            return true;
        }
    }
	public void GetisShowAd()
	{
		/*
		插屏广告退出插屏主页1次，如果第1次不弹，那么第2次肯定弹（不能连续不弹，至少第3次肯定开始弹）
		*/
		if (adTime < 1)
		{
			// adTime alternates 0, 1, 0, so the interstitial shows on the second, fourth, sixth
			// call and so on.
			adTime ++;
		}
		else
		{
			adTime = 0;
			//插页广告--------------------------
			ADManager.instance.showInterstital("main");
		}
	}
}
