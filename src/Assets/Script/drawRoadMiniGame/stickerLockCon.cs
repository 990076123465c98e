/*
 * Syncs the sticker picker with LevelManager for 23 sticker slots spread over five scroll views:
 * Food, Dinosaur, Toy, Planet and Animal. When LevelManager.instance.isStickerLock returns true
 * for a slot's key, the slot's lock overlay is hidden and its UGUIDrag is enabled; when it returns
 * false, the overlay is shown and dragging is disabled. Start applies this once when the object
 * starts, and RefreshLock repeats the identical pass on demand, so the two must list the same
 * slots. Slots not named here keep whatever lock and drag state the scene gives them.
 */
using UnityEngine;
using DG.Tweening;

/// <summary>
/// Keeps no state of its own. Each pass reads LevelManager afresh, so the picker shows a change
/// only after RefreshLock runs or the object starts again.
/// </summary>
public class stickerLockCon : MonoBehaviour 
{

	// Use this for initialization
	void Start () 
	{
		// Each key is the scroll view name, an underscore and the child number under Content, so
		// Food/Viewport/Content/1 pairs with "Food_1". If a path and its key disagree, one slot
		// shows another slot's state.
		transform.Find("Food/Viewport/Content/1/lock").gameObject.SetActive(!LevelManager.instance.isStickerLock("Food_1"));
		transform.Find("Food/Viewport/Content/2/lock").gameObject.SetActive(!LevelManager.instance.isStickerLock("Food_2"));
		transform.Find("Food/Viewport/Content/3/lock").gameObject.SetActive(!LevelManager.instance.isStickerLock("Food_3"));
		// Food gates six slots: 1, 2, 3, 5, 9 and 11. The numbers skip, so Food children such as 4
		// or 6 are left alone here.
		transform.Find("Food/Viewport/Content/5/lock").gameObject.SetActive(!LevelManager.instance.isStickerLock("Food_5"));
		transform.Find("Food/Viewport/Content/9/lock").gameObject.SetActive(!LevelManager.instance.isStickerLock("Food_9"));
		transform.Find("Food/Viewport/Content/11/lock").gameObject.SetActive(!LevelManager.instance.isStickerLock("Food_11"));

		// Dinosaur gates four slots: 1, 2, 4 and 8.
		transform.Find("Dinosaur/Viewport/Content/1/lock").gameObject.SetActive(!LevelManager.instance.isStickerLock("Dinosaur_1"));
		transform.Find("Dinosaur/Viewport/Content/2/lock").gameObject.SetActive(!LevelManager.instance.isStickerLock("Dinosaur_2"));
		transform.Find("Dinosaur/Viewport/Content/4/lock").gameObject.SetActive(!LevelManager.instance.isStickerLock("Dinosaur_4"));
		transform.Find("Dinosaur/Viewport/Content/8/lock").gameObject.SetActive(!LevelManager.instance.isStickerLock("Dinosaur_8"));

		// Toy gates four slots: 1, 5, 6 and 9.
		transform.Find("Toy/Viewport/Content/1/lock").gameObject.SetActive(!LevelManager.instance.isStickerLock("Toy_1"));
		transform.Find("Toy/Viewport/Content/5/lock").gameObject.SetActive(!LevelManager.instance.isStickerLock("Toy_5"));
		transform.Find("Toy/Viewport/Content/6/lock").gameObject.SetActive(!LevelManager.instance.isStickerLock("Toy_6"));
		transform.Find("Toy/Viewport/Content/9/lock").gameObject.SetActive(!LevelManager.instance.isStickerLock("Toy_9"));

		// Planet gates five slots, 6, 7, 9, 10 and 11, so its lower-numbered children are never
		// touched.
		transform.Find("Planet/Viewport/Content/6/lock").gameObject.SetActive(!LevelManager.instance.isStickerLock("Planet_6"));
		transform.Find("Planet/Viewport/Content/7/lock").gameObject.SetActive(!LevelManager.instance.isStickerLock("Planet_7"));
		transform.Find("Planet/Viewport/Content/9/lock").gameObject.SetActive(!LevelManager.instance.isStickerLock("Planet_9"));
		transform.Find("Planet/Viewport/Content/10/lock").gameObject.SetActive(!LevelManager.instance.isStickerLock("Planet_10"));
		transform.Find("Planet/Viewport/Content/11/lock").gameObject.SetActive(!LevelManager.instance.isStickerLock("Planet_11"));

		// Animal gates four slots: 2, 3, 7 and 11. This brings the total to 23 overlays set above.
		transform.Find("Animal/Viewport/Content/2/lock").gameObject.SetActive(!LevelManager.instance.isStickerLock("Animal_2"));
		transform.Find("Animal/Viewport/Content/3/lock").gameObject.SetActive(!LevelManager.instance.isStickerLock("Animal_3"));
		transform.Find("Animal/Viewport/Content/7/lock").gameObject.SetActive(!LevelManager.instance.isStickerLock("Animal_7"));
		transform.Find("Animal/Viewport/Content/11/lock").gameObject.SetActive(!LevelManager.instance.isStickerLock("Animal_11"));

		// The drag flag takes the result without negation, so for every slot the overlay and
		// UGUIDrag always end up opposite: true means no overlay and dragging allowed, false means
		// overlay shown and dragging blocked. UGUIDrag is read from the slot object itself, not
		// from its lock child.
		transform.Find("Food/Viewport/Content/1").GetComponent<UGUIDrag>().enabled = LevelManager.instance.isStickerLock("Food_1");
		transform.Find("Food/Viewport/Content/2").GetComponent<UGUIDrag>().enabled = LevelManager.instance.isStickerLock("Food_2");
		transform.Find("Food/Viewport/Content/3").GetComponent<UGUIDrag>().enabled = LevelManager.instance.isStickerLock("Food_3");
		transform.Find("Food/Viewport/Content/5").GetComponent<UGUIDrag>().enabled = LevelManager.instance.isStickerLock("Food_5");
		transform.Find("Food/Viewport/Content/9").GetComponent<UGUIDrag>().enabled = LevelManager.instance.isStickerLock("Food_9");
		transform.Find("Food/Viewport/Content/11").GetComponent<UGUIDrag>().enabled = LevelManager.instance.isStickerLock("Food_11");

		// Each slot queries LevelManager twice, once for its overlay and once here for dragging,
		// which makes 46 queries per pass.
		transform.Find("Dinosaur/Viewport/Content/1").GetComponent<UGUIDrag>().enabled = LevelManager.instance.isStickerLock("Dinosaur_1");
		transform.Find("Dinosaur/Viewport/Content/2").GetComponent<UGUIDrag>().enabled = LevelManager.instance.isStickerLock("Dinosaur_2");
		transform.Find("Dinosaur/Viewport/Content/4").GetComponent<UGUIDrag>().enabled = LevelManager.instance.isStickerLock("Dinosaur_4");
		transform.Find("Dinosaur/Viewport/Content/8").GetComponent<UGUIDrag>().enabled = LevelManager.instance.isStickerLock("Dinosaur_8");

		transform.Find("Toy/Viewport/Content/1").GetComponent<UGUIDrag>().enabled = LevelManager.instance.isStickerLock("Toy_1");
		transform.Find("Toy/Viewport/Content/5").GetComponent<UGUIDrag>().enabled = LevelManager.instance.isStickerLock("Toy_5");
		transform.Find("Toy/Viewport/Content/6").GetComponent<UGUIDrag>().enabled = LevelManager.instance.isStickerLock("Toy_6");
		transform.Find("Toy/Viewport/Content/9").GetComponent<UGUIDrag>().enabled = LevelManager.instance.isStickerLock("Toy_9");

		transform.Find("Planet/Viewport/Content/6").GetComponent<UGUIDrag>().enabled = LevelManager.instance.isStickerLock("Planet_6");
		transform.Find("Planet/Viewport/Content/7").GetComponent<UGUIDrag>().enabled = LevelManager.instance.isStickerLock("Planet_7");
		transform.Find("Planet/Viewport/Content/9").GetComponent<UGUIDrag>().enabled = LevelManager.instance.isStickerLock("Planet_9");
		transform.Find("Planet/Viewport/Content/10").GetComponent<UGUIDrag>().enabled = LevelManager.instance.isStickerLock("Planet_10");
		transform.Find("Planet/Viewport/Content/11").GetComponent<UGUIDrag>().enabled = LevelManager.instance.isStickerLock("Planet_11");

		transform.Find("Animal/Viewport/Content/2").GetComponent<UGUIDrag>().enabled = LevelManager.instance.isStickerLock("Animal_2");
		transform.Find("Animal/Viewport/Content/3").GetComponent<UGUIDrag>().enabled = LevelManager.instance.isStickerLock("Animal_3");
		transform.Find("Animal/Viewport/Content/7").GetComponent<UGUIDrag>().enabled = LevelManager.instance.isStickerLock("Animal_7");
		transform.Find("Animal/Viewport/Content/11").GetComponent<UGUIDrag>().enabled = LevelManager.instance.isStickerLock("Animal_11");
	}

	/// <summary>
	/// Call this after a sticker's state changes in LevelManager so the picker catches up. Because
	/// it sets both halves for all 23 slots, it can lock a slot again as well as unlock one.
	/// </summary>
	public void RefreshLock()
	{
		// transform.Find returns null when a child path is missing, and the chained call then
		// throws. That ends the refresh part-way, and the slots after the failing line keep their
		// old state.
		transform.Find("Food/Viewport/Content/1/lock").gameObject.SetActive(!LevelManager.instance.isStickerLock("Food_1"));
		transform.Find("Food/Viewport/Content/2/lock").gameObject.SetActive(!LevelManager.instance.isStickerLock("Food_2"));
		transform.Find("Food/Viewport/Content/3/lock").gameObject.SetActive(!LevelManager.instance.isStickerLock("Food_3"));
		transform.Find("Food/Viewport/Content/5/lock").gameObject.SetActive(!LevelManager.instance.isStickerLock("Food_5"));
		transform.Find("Food/Viewport/Content/9/lock").gameObject.SetActive(!LevelManager.instance.isStickerLock("Food_9"));
		transform.Find("Food/Viewport/Content/11/lock").gameObject.SetActive(!LevelManager.instance.isStickerLock("Food_11"));

		// Same four Dinosaur slots as in Start. If a slot is added to only one of the two methods,
		// it is right at start-up but goes stale after a refresh, or the other way round.
		transform.Find("Dinosaur/Viewport/Content/1/lock").gameObject.SetActive(!LevelManager.instance.isStickerLock("Dinosaur_1"));
		transform.Find("Dinosaur/Viewport/Content/2/lock").gameObject.SetActive(!LevelManager.instance.isStickerLock("Dinosaur_2"));
		transform.Find("Dinosaur/Viewport/Content/4/lock").gameObject.SetActive(!LevelManager.instance.isStickerLock("Dinosaur_4"));
		transform.Find("Dinosaur/Viewport/Content/8/lock").gameObject.SetActive(!LevelManager.instance.isStickerLock("Dinosaur_8"));

		transform.Find("Toy/Viewport/Content/1/lock").gameObject.SetActive(!LevelManager.instance.isStickerLock("Toy_1"));
		transform.Find("Toy/Viewport/Content/5/lock").gameObject.SetActive(!LevelManager.instance.isStickerLock("Toy_5"));
		transform.Find("Toy/Viewport/Content/6/lock").gameObject.SetActive(!LevelManager.instance.isStickerLock("Toy_6"));
		transform.Find("Toy/Viewport/Content/9/lock").gameObject.SetActive(!LevelManager.instance.isStickerLock("Toy_9"));

		transform.Find("Planet/Viewport/Content/6/lock").gameObject.SetActive(!LevelManager.instance.isStickerLock("Planet_6"));
		transform.Find("Planet/Viewport/Content/7/lock").gameObject.SetActive(!LevelManager.instance.isStickerLock("Planet_7"));
		transform.Find("Planet/Viewport/Content/9/lock").gameObject.SetActive(!LevelManager.instance.isStickerLock("Planet_9"));
		transform.Find("Planet/Viewport/Content/10/lock").gameObject.SetActive(!LevelManager.instance.isStickerLock("Planet_10"));
		transform.Find("Planet/Viewport/Content/11/lock").gameObject.SetActive(!LevelManager.instance.isStickerLock("Planet_11"));

		transform.Find("Animal/Viewport/Content/2/lock").gameObject.SetActive(!LevelManager.instance.isStickerLock("Animal_2"));
		transform.Find("Animal/Viewport/Content/3/lock").gameObject.SetActive(!LevelManager.instance.isStickerLock("Animal_3"));
		transform.Find("Animal/Viewport/Content/7/lock").gameObject.SetActive(!LevelManager.instance.isStickerLock("Animal_7"));
		transform.Find("Animal/Viewport/Content/11/lock").gameObject.SetActive(!LevelManager.instance.isStickerLock("Animal_11"));

		// The drag half reuses the keys from the overlay half above. The two halves touch separate
		// objects, so their order does not change the result.
		transform.Find("Food/Viewport/Content/1").GetComponent<UGUIDrag>().enabled = LevelManager.instance.isStickerLock("Food_1");
		transform.Find("Food/Viewport/Content/2").GetComponent<UGUIDrag>().enabled = LevelManager.instance.isStickerLock("Food_2");
		transform.Find("Food/Viewport/Content/3").GetComponent<UGUIDrag>().enabled = LevelManager.instance.isStickerLock("Food_3");
		transform.Find("Food/Viewport/Content/5").GetComponent<UGUIDrag>().enabled = LevelManager.instance.isStickerLock("Food_5");
		transform.Find("Food/Viewport/Content/9").GetComponent<UGUIDrag>().enabled = LevelManager.instance.isStickerLock("Food_9");
		transform.Find("Food/Viewport/Content/11").GetComponent<UGUIDrag>().enabled = LevelManager.instance.isStickerLock("Food_11");

		transform.Find("Dinosaur/Viewport/Content/1").GetComponent<UGUIDrag>().enabled = LevelManager.instance.isStickerLock("Dinosaur_1");
		transform.Find("Dinosaur/Viewport/Content/2").GetComponent<UGUIDrag>().enabled = LevelManager.instance.isStickerLock("Dinosaur_2");
		transform.Find("Dinosaur/Viewport/Content/4").GetComponent<UGUIDrag>().enabled = LevelManager.instance.isStickerLock("Dinosaur_4");
		transform.Find("Dinosaur/Viewport/Content/8").GetComponent<UGUIDrag>().enabled = LevelManager.instance.isStickerLock("Dinosaur_8");

		transform.Find("Toy/Viewport/Content/1").GetComponent<UGUIDrag>().enabled = LevelManager.instance.isStickerLock("Toy_1");
		transform.Find("Toy/Viewport/Content/5").GetComponent<UGUIDrag>().enabled = LevelManager.instance.isStickerLock("Toy_5");
		transform.Find("Toy/Viewport/Content/6").GetComponent<UGUIDrag>().enabled = LevelManager.instance.isStickerLock("Toy_6");
		transform.Find("Toy/Viewport/Content/9").GetComponent<UGUIDrag>().enabled = LevelManager.instance.isStickerLock("Toy_9");

		// Planet again starts at 6. A new Planet slot needs a line in both halves of both methods,
		// four lines in all, for its overlay and dragging to stay in step.
		transform.Find("Planet/Viewport/Content/6").GetComponent<UGUIDrag>().enabled = LevelManager.instance.isStickerLock("Planet_6");
		transform.Find("Planet/Viewport/Content/7").GetComponent<UGUIDrag>().enabled = LevelManager.instance.isStickerLock("Planet_7");
		transform.Find("Planet/Viewport/Content/9").GetComponent<UGUIDrag>().enabled = LevelManager.instance.isStickerLock("Planet_9");
		transform.Find("Planet/Viewport/Content/10").GetComponent<UGUIDrag>().enabled = LevelManager.instance.isStickerLock("Planet_10");
		transform.Find("Planet/Viewport/Content/11").GetComponent<UGUIDrag>().enabled = LevelManager.instance.isStickerLock("Planet_11");

		// Animal is the last group, so once these lines run, every listed slot has both its
		// overlay and its drag flag matching LevelManager.
		transform.Find("Animal/Viewport/Content/2").GetComponent<UGUIDrag>().enabled = LevelManager.instance.isStickerLock("Animal_2");
		transform.Find("Animal/Viewport/Content/3").GetComponent<UGUIDrag>().enabled = LevelManager.instance.isStickerLock("Animal_3");
		transform.Find("Animal/Viewport/Content/7").GetComponent<UGUIDrag>().enabled = LevelManager.instance.isStickerLock("Animal_7");
		transform.Find("Animal/Viewport/Content/11").GetComponent<UGUIDrag>().enabled = LevelManager.instance.isStickerLock("Animal_11");
	}
}
