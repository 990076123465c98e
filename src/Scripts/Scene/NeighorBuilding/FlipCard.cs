/*
 * Runs the card-matching scene. The category comes from GameData.flipCardSortName, and its index
 * in levelDatas also picks a board layout. ShowPanel replaces the board with a copy of that
 * layout, fills it with shuffled category icons and drives the matching train in. LevelUp advances
 * and saves the category, drives the train out, shows the level-up animation and reloads the scene
 * after levelUpAnimationTime.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.SceneManagement;
using brameTia;

public class FlipCard : MonoBehaviour
{
    public Transform boxPrefab;

    public Transform boxRoot;

    private List<string> wordsToShow;

	//寻找同类卡片所用的模型块名
	private List<string> findSamePanelNames = new List<string>{"2x2","2x3","2x4"};
    
	//当前翻出来的卡片的索引
    private int cardIdx;
	//当前翻出来的卡片块的索引
	private int panelIdx;

	public Transform levelupMask;
	private string sortName = "toycar";

	private Transform train;

    void Awake()
    {      
    }
	// Use this for initialization
	void Start()
	{
        ADManager.instance.showInterstital("main");

        AudioManager.instance.PlaybgMusic("bgm");
		sortName = GameData.instance.flipCardSortName;
		// The same index chooses the layout, so "animal" at index 1 gives "2x3". This relies on
		// levelDatas and findSamePanelNames having matching lengths.
		panelIdx = GameData.instance.levelDatas.IndexOf(sortName);
		ShowPanel();
	}

	// Update is called once per frame
	void Update()
	{

	}

	public void OnBackBtn(Button button)
	{
		button.enabled = false;
		SceneManager.LoadScene("startscene");
	}

	public void OnCardNumberBtn(Button button)
	{
		// Cycles the layout 0, 1, 2, 0 and switches the category with it. The button sprite is
		// named panelIdx + 2, so index 2 loads "Image/FlipCard/4".
		panelIdx++;
		panelIdx %= findSamePanelNames.Count;
		sortName = GameData.instance.levelDatas[panelIdx];
		ShowPanel();
		button.GetComponent<Image>().sprite = Resources.Load<Sprite>("Image/FlipCard/"+(panelIdx+2));
	}

	
	public void LevelUp()
	{
		int index = GameData.instance.levelDatas.IndexOf(sortName);
		index++;
		// Wraps after the last category, so "fruit" goes back to "toycar". It is saved in GameData
		// so the reloaded scene starts with it.
		index %= GameData.instance.levelDatas.Count;
		sortName = GameData.instance.levelDatas[index];
		GameData.instance.flipCardSortName = sortName;
		Vector3 cameraPos = Camera.main.transform.position;
		UIManager.instance.LockScreen();
		AudioManager.instance.PlaySound("siren_sound");
		train.Find("trainHead/smog").gameObject.SetActive(true);
		// Moves the train that ShowPanel activated, so ShowPanel must have run first.
		train.DOLocalMoveX(18.2f,3).OnComplete(delegate () {
			train.Find("trainHead/smog").gameObject.SetActive(false);
			AudioManager.instance.PlaySound("game_success_sound");
			levelupMask.gameObject.SetActive(true);
			UIManager.instance.ShowLevelUp(transform, new Vector3(cameraPos.x, cameraPos.y, 0));

			ScheduleManager.Schedule(() =>
			{
				levelupMask.gameObject.SetActive(false);
				SceneManager.LoadScene("FlipCard");
			}, GameData.instance.levelUpAnimationTime);
		});
        
    }
    

	//显示某种类别的动物关卡
	private void ShowPanel()
	{
		// Clears the old board first so switching layouts does not stack boards.
		if (boxRoot != null)
		{
			UIManager.DestroyChildren(boxRoot);
		}
		string panelName = "FoodFlipCard" + findSamePanelNames[panelIdx];
		Transform findPrefab = boxPrefab.Find(panelName);
		Transform box = Instantiate<Transform>(findPrefab);
		box.localScale = findPrefab.localScale;
		box.position = findPrefab.position;
		box.parent = boxRoot;
		box.gameObject.SetActive(true);

		Sprite[] icons = Resources.LoadAll<Sprite>("Image/FlipCard/" + sortName);
		List<Sprite> iconList = new List<Sprite>(icons);
		iconList = MathUtil.RandomSort(iconList);		
		FoodFlipCard cardCmp = box.GetComponent<FoodFlipCard>();
		// Each icon fills a pair, so half of maxIconNumber icons are taken from the shuffle; 8
		// cards take 4. The category folder must hold at least that many.
		cardCmp.ShowIcons(iconList.GetRange(0, cardCmp.maxIconNumber/2));

		string trainName = "Train" + findSamePanelNames[panelIdx];		
		// The train object is named after the layout, such as "Train2x3", and drives to local x 0
		// over 3 seconds.
		train = transform.Find("pathway/TrainPrefab/"+trainName);
		train.gameObject.SetActive(true);
		train.Find("trainHead/smog").gameObject.SetActive(true);
		train.DOLocalMoveX(0,3).OnComplete(delegate () {
			train.Find("trainHead/smog").gameObject.SetActive(false);
		});
		AudioManager.instance.PlaySound("siren_sound");
	}
}
