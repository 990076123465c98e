/*
 * Runs a memory pairs round: ShowIcons shuffles the given sprites, doubles them so each appears
 * twice, puts them on randomly picked cards under the FoodFlipCardFrame child and starts the
 * DisplayIcons entrance plus an optional looping shake hint. Taps arrive through OnSingleTouch,
 * which turns at most two cards face up with FlipCard, and CheckMatch runs once the second flip
 * ends. A match sends copies of both cards to the same-named child of train, and a mismatch turns
 * both back down. firstCard and secondCard are the shared state that gates input, and matchNumber
 * counts pairs until the Game object gets LevelUp.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using brameTia;
using UnityEngine.Events;

public class FoodFlipCard : MonoBehaviour
{
	/// <summary>
	/// Looked up by name in Awake, so a GameObject called "Game" must exist in the scene when this
	/// component wakes.
	/// </summary>
	private Transform game;
	public List<Sprite> icons;
	List<Transform> displayItems = new List<Transform>();
	/// <summary>
	/// Looping shake sequences for the hinted cards; CheckMatch kills all of them on the first
	/// successful match.
	/// </summary>
	List<Sequence> sequencesHint = new List<Sequence>();

	//图标数，不能少于2个
	public int maxIconNumber;

	public Transform train;

	void Awake()
	{
		game = GameObject.Find("Game").transform;
	}

	void Start()
	{

	}

	void OnEnable ()
	{

	}

	void Update()
	{

	}

	/// <summary>
	/// Incremented once per matched pair in CheckMatch and compared with icons.Count to decide when
	/// the level is over.
	/// </summary>
	int matchNumber;

	/// <summary>
	/// Cycles through 0 to 3 on each match.
	/// </summary>
	int succedSoundIdx;

	/// <summary>
	/// Reveals the prepared cards one after another with a random 0 to 0.1 s gap, so they pop in as
	/// a staggered cascade rather than all at once.
	/// </summary>
	IEnumerator DisplayIcons()
	{
		AudioManager.instance.PlaySound("card_out");

		//display times
		float displayTime = 0.2f;
		
		for (int i = 0; i < displayItems.Count; i++)
		{
			//random time per icon
			float deltaTime = Random.Range(0f, 0.1f);
			float deltaPos = 1f;
			float deltaPos2 = 3f;
			yield return new WaitForSeconds(deltaTime);
			Transform foodItem = displayItems[i];
			foodItem.gameObject.SetActive(true);
			
			Vector3 pos = foodItem.position;
			// The card is pushed up to 1 unit away in x and y, and the tween below pulls it back
			// to the saved position in 0.1 s, giving a small jump-in effect.
			foodItem.position += new Vector3(Random.Range(-deltaPos, deltaPos), Random.Range(-deltaPos, deltaPos), 0);
			Vector3 pos2 = new Vector3(Random.Range(-deltaPos2, deltaPos2), Random.Range(-deltaPos2, deltaPos2), 0);

			Sequence sequence = DOTween.Sequence();
			sequence.Append(foodItem.DOMove(pos, 0.1f));
			
			SpriteRenderer[] sr = foodItem.GetComponentsInChildren<SpriteRenderer>();
			for (int a = 0; a < sr.Length; a++)
				sr[a].DOFade(1, displayTime);

			// ShowIcons left each card at scale 5 to 8 and fully transparent, so this fades it in
			// while it shrinks to normal size over 0.2 s.
			foodItem.DOScale(1, displayTime);
		}
	}

	private Transform firstCard;
	private Transform secondCard;

	/// <summary>
	/// Precondition: the FoodFlipCardFrame child needs at least twice as many card children as
	/// there are sprites, because each doubled entry removes one card from cardList. Cards left
	/// over stay inactive.
	/// </summary>
	public void ShowIcons(List<Sprite> icons)
	{
		//store sprites
		this.icons = icons;

		//random icons
		icons = MathUtil.RandomSort(icons);

		//copy icons
		icons.AddRange(icons);

		//get first icon name
		string firstIconName = icons[0].name;

		//random icons
		icons = MathUtil.RandomSort(icons);

		//cards
		Transform cards = transform.Find("FoodFlipCardFrame");

		// Working pool of free cards; each pick removes its card, so no card gets two sprites.
		List<Transform> cardList = new List<Transform>();

		//foreach card, disable it
		foreach (Transform card in cards)
		{
			card.gameObject.SetActive(false);
			card.localScale = Vector3.one;
			// Touch is turned back on here because CheckMatch disables it on matched cards from an
			// earlier round.
			card.GetComponent<SpriteTouch>().enabled = true;
			
			cardList.Add(card);
		}

		displayItems.Clear();

		List<Transform> hintItems = new List<Transform>();

		for (int i = 0; i < icons.Count; i++)
		{
			//随机索引
			int cardIndex = Random.Range(0, cardList.Count);
			Transform card = cardList[cardIndex];
			cardList.Remove(card);
	
			//update icon
			Transform icon = card.Find("icon");
			icon.localScale = Vector3.one;
			SpriteRenderer renderer = icon.GetComponent<SpriteRenderer>();
			renderer.sprite = icons[i];
			// Gives each card a distinct sorting order starting at 101, e.g. the third card gets
			// 103.
			renderer.sortingOrder = i + 101;
			
			//flip icon
			renderer.transform.localScale = new Vector3(-1, 1, 1);

			//icon tag
			card.name = icons[i].name;

			//display items
			displayItems.Add(card);

			float randomIconSize = Random.Range(5f, 8f);
			card.localScale = new Vector3(randomIconSize, randomIconSize, 1);

			//遍历所有子对象的sprite 并且设置透明度
			SpriteRenderer[] srs = card.GetComponentsInChildren<SpriteRenderer>();
			for (int a = 0; a < srs.Length; a++)
				srs[a].DOFade(0, 0);

			card.gameObject.SetActive(false);

			// Both copies of the first sprite after the first shuffle carry this name, so the hint
			// always marks one whole pair.
			if (card.name == firstIconName)
			{
				hintItems.Add(card);
			}

			// Sizes the tap collider to the icon sprite, dividing its pixel rect by 100 to get
			// units, e.g. a 250 x 180 sprite gives a 2.5 x 1.8 collider.
			float width = icon.GetComponent<SpriteRenderer>().sprite.rect.width / 100;
			float height = icon.GetComponent<SpriteRenderer>().sprite.rect.height / 100;
			card.GetComponent<BoxCollider2D>().size = new Vector2(width, height);
		}

		ScheduleManager.Schedule(()=>{
			// StartCoroutine cannot run on an inactive GameObject, so the entrance is skipped if
			// the object was deactivated before the scheduled call.
			if (gameObject.activeSelf)
			{
				StartCoroutine(DisplayIcons());
			}
		}, 0.1f, false, 1f);

		//show hint
		int hintTimes = PlayerPrefs.GetInt("HintFlipCardTimes");
		// The hint is shown only while the stored counter is below 3. The counter rises when the
		// scheduled action runs, so at most three rounds get the shake.
		if (hintTimes < 3)
		{
			ScheduleManager.Schedule(() =>
			{
				for (int a = 0; a < hintItems.Count; a++)
				{
					Transform icon = hintItems[a];
					Sequence sequence = DOTween.Sequence();
					sequence.Append(icon.DOShakeRotation(2, 45, 5));
					sequence.AppendInterval(2);
					// An infinite loop of a 2 s shake and a 2 s pause; it runs until CheckMatch
					// kills it.
					sequence.SetLoops(-1);
					sequencesHint.Add(sequence);
				}

				hintTimes++;
				PlayerPrefs.SetInt("HintFlipCardTimes", hintTimes);
			}, 1f, false, 1f);
		}
	}

	/// <summary>
	/// Puts every card face down by drawing the icon at 303 beneath the back sprite at 305.
	/// </summary>
	void HideIcons()
	{
		//cards
		Transform cards = transform.Find("FoodFlipCardFrame");

		//foreach card, turn it face down
		foreach (Transform card in cards)
		{
			SpriteRenderer icon = card.Find("icon").GetComponent<SpriteRenderer>();
			icon.sortingOrder = 303;
			SpriteRenderer backgroundSpriteRenderer = card.Find("brand").GetComponent<SpriteRenderer>();
			backgroundSpriteRenderer.sprite = Resources.Load<Sprite>("Image/FlipCard/smallcard2");
			backgroundSpriteRenderer.sortingOrder = 305;
		}
	}

	/// <summary>
	/// Turns the card in two 0.2 s halves: to 90 degrees, where it is edge-on, the sprites and
	/// sorting orders are swapped unseen, then on to 180. Face up draws the icon (305) over the
	/// brand (303), and face down reverses that. onFlipEnd fires after the second half.
	/// </summary>
	void FlipCard(Transform card, bool showCard = false, UnityAction onFlipEnd = null)
	{
		AudioManager.instance.PlaySound("turnover");

		if (showCard)
		{
			//reverse card
			card.DOLocalRotate(new Vector3(0, 90, 0), 0.2f).OnComplete(()=>{
				//show icon
				SpriteRenderer icon = card.Find("icon").GetComponent<SpriteRenderer>();
				icon.sortingOrder = 305;
				SpriteRenderer backgroundSpriteRenderer = card.Find("brand").GetComponent<SpriteRenderer>();
				backgroundSpriteRenderer.sprite = Resources.Load<Sprite>("Image/FlipCard/smallcard1");
				backgroundSpriteRenderer.sortingOrder = 303;

				card.DOLocalRotate(new Vector3(0, 180, 0), 0.2f).OnComplete(()=>{
					if (onFlipEnd != null)
					{
						onFlipEnd();
					}
				});
			});
		}
		else
		{
			card.DOLocalRotate(new Vector3(0, 90, 0), 0.2f, RotateMode.FastBeyond360).OnComplete(()=>{
				//hidden
				SpriteRenderer icon = card.Find("icon").GetComponent<SpriteRenderer>();
				icon.sortingOrder = 303;
				SpriteRenderer background = card.Find("brand").GetComponent<SpriteRenderer>();
				background.sprite = Resources.Load<Sprite>("Image/FlipCard/smallcard2");
				background.sortingOrder = 305;
				
				card.DOLocalRotate(new Vector3(0, 180, 0), 0.2f).OnComplete(()=>{
					// Only CheckMatch calls the face-down branch, and it always passes a callback.
					onFlipEnd();
				});
			});
		}
	}

	void CheckMatch()
	{
		// Names come from the sprite names set in ShowIcons, so equal names mean the same food.
		if (firstCard.name == secondCard.name)
		{
			// train needs a child named exactly after each sprite; it is the target the matched
			// pair flies into.
			Transform mouth = train.Find(firstCard.name);
			
			for (int a = 0; a < sequencesHint.Count; a++)
			{
				sequencesHint[a].Kill();
			}

			succedSoundIdx++;
			succedSoundIdx %= 4;
			AudioManager.instance.PlaySound("right2");
			AudioManager.instance.PlayVoice(firstCard.name);

			//disable touch component
			firstCard.GetComponent<SpriteTouch>().enabled = false;
			secondCard.GetComponent<SpriteTouch>().enabled = false;
			
			//move to mouths heart
			Transform foodItem1 = Instantiate<Transform>(firstCard);
			foodItem1.position = firstCard.position;
			foodItem1.localScale = firstCard.localScale;
			foodItem1.Find("brand").GetComponent<SpriteRenderer>().sortingOrder = 401;
			foodItem1.Find("icon").GetComponent<SpriteRenderer>().sortingOrder = 402;
			Transform foodItem2 = Instantiate<Transform>(secondCard);
			foodItem2.position = secondCard.position;
			foodItem2.localScale = secondCard.localScale;
			foodItem2.Find("brand").GetComponent<SpriteRenderer>().sortingOrder = 411;
			foodItem2.Find("icon").GetComponent<SpriteRenderer>().sortingOrder = 412;
			//hide icons
			firstCard.gameObject.SetActive(false);
			secondCard.gameObject.SetActive(false);

			//get half half
			Vector3 half = new Vector3((foodItem1.position.x + foodItem2.position.x) / 2f,
				(foodItem1.position.y + foodItem2.position.y) / 2f, 0);
				
			Transform icon1 = foodItem1.transform.Find("icon");
			Transform icon2 = foodItem2.transform.Find("icon");
			Transform brand1 = foodItem1.transform.Find("brand");
			Transform brand2 = foodItem2.transform.Find("brand");
				
			foodItem1.DOMove(half, 0.2f);
			foodItem2.DOMove(half, 0.2f).OnComplete(()=>{
				foodItem1.DOScale(0, 0.5f);
				foodItem2.DOScale(0, 0.5f);
						
				foodItem1.DOMove(mouth.position, 0.5f).OnComplete(()=>{
					Destroy(foodItem1.gameObject);
					
					string iconName = mouth.GetComponent<SpriteRenderer>().sprite.name;
					// Swaps the target's sprite for the one whose name has "_1" replaced by "_2"
					// under Image/FlipCard, e.g. apple_1 becomes apple_2.
					mouth.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Image/FlipCard/" + iconName.Replace("_1", "_2"));
				});
						
				// The pair slots clear only after the 0.2 s move to the midpoint, so OnSingleTouch
				// ignores taps until then.
				firstCard = null;
				secondCard = null;
				
				UIManager.instance.ShowParticle3D(foodItem1.parent, foodItem1.localPosition, "Particle/starPartical/kolaStar/prefab/star_yellow");

				Sequence sequence = DOTween.Sequence();
				// A sequence holding only a callback runs it on the next tween update, which
				// destroys the second copy and counts the pair.
				sequence.AppendCallback(()=>{
					Destroy(foodItem2.gameObject);
				
					matchNumber++;
					// Once matchNumber reaches icons.Count, "LevelUp" is sent to the Game object
					// after a scheduled delay.
					if (matchNumber >= icons.Count)
					{
						ScheduleManager.Schedule(() => {
							UnityEngine.GameObject.Find("Game").SendMessage("LevelUp");
						}, 1, false, 1);
					}
				});
			});
		}
		else
		{
			//fliped flie
			AudioManager.instance.PlaySound("wrong2");

			//disable touch component
			firstCard.GetComponent<SpriteTouch>().enabled = false;
			secondCard.GetComponent<SpriteTouch>().enabled = false;

			// Each card re-enables its own touch and clears its own slot when its flip-back ends.
			// Both flips last the same 0.4 s, so the slots free up together.
			FlipCard(firstCard, false, ()=>{
				//enable touch component
				firstCard.GetComponent<SpriteTouch>().enabled = true;
				firstCard = null;
			});

			FlipCard(secondCard, false, ()=>{
				//enable touch component
				secondCard.GetComponent<SpriteTouch>().enabled = true;
				secondCard = null;
			});
		}
	}

	/// <summary>
	/// Called for each tapped card. It plays the "card" sound even for ignored taps, then fills the
	/// first free slot. Tapping the face-up first card again does nothing, and only the second flip
	/// triggers CheckMatch.
	/// </summary>
	public void OnSingleTouch(SpriteTouch st)
	{
		AudioManager.instance.PlaywordSound("card");

		//only two cards can be flipped at most
		if (firstCard != null && secondCard != null)
		{
			//if two cards are flipped, let user waited there
			return;
		}

		if (firstCard == null)
		{
			//flip first card
			firstCard = st.transform;
			FlipCard(firstCard, true); //翻开
		}
		else if (secondCard == null && firstCard != st.transform)
		{
			//flip second card
			secondCard = st.transform;
			FlipCard(secondCard, true, ()=>{ //翻开结束之后
				CheckMatch(); //开始匹配
			});
		}
	}
}
