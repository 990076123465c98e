/*
 * Builds a five-piece road strip under this object and, alongside it, a list of background cue
 * strings that traingameC reads one per scroll step. GenerateRoad first lays road0, road1 and
 * road2 in a random order, using each one once. It then adds a random fourth piece and finishes
 * with road3. Each piece is a prefab loaded from Resources, parented here and placed by its child
 * index. Each road0, road1 or road2 piece adds three cue entries, and road3 closes the list with
 * two "house" entries, so one call yields 14 entries.
 */
using System.Collections.Generic;
using UnityEngine;

public class RoadGenerateM : MonoBehaviour
{

	private float distance;
	private string roadprefabPath = "GamePrefab/3_traingame/Road/";
	private GameObject road;
	/// <summary>
	/// Overwritten with the new child's index before every use, so the starting value of 2 is never
	/// read for placement.
	/// </summary>
	private int CurrentRoadNum = 2;

	/// <summary>
	/// Holds three cues per ordinary road piece, in the order the pieces are laid. Repeated
	/// GenerateRoad calls append to this list and add more children, because nothing here clears
	/// either one.
	/// </summary>
	private List<string> bgAnimation = new List<string>();
	// Use this for initialization
	void Start()
	{

	}

	//初始生成路
	public void GenerateRoad()
	{
		// Random.Range with int arguments excludes the upper bound, so pos is 0, 1 or 2. This
		// picks the first piece, and the switch below builds the other two of the set so that none
		// repeats.
		int pos = Random.Range(0, 3);
		road = Resources.Load(roadprefabPath +"road"+ pos) as GameObject;
		road = Instantiate(road);
		road.transform.SetParent(this.transform);
		road.transform.localScale = new Vector3(1, 1, 1);
		// childCount-1 is the index of the child just parented, so each piece sits one 1667-unit
		// width to the right of the one before it. For example, if this object starts empty, the
		// five pieces land at x = 0, 1667, 3334, 5001 and 6668.
		CurrentRoadNum = this.transform.childCount-1;
		road.transform.GetComponent<RectTransform>().anchoredPosition3D = new Vector3((CurrentRoadNum)*1667,-70,0);
		switch(pos)
		{
			case 0:
				bgAnimation.Add("tree");
				bgAnimation.Add("tree");
				bgAnimation.Add("tree");
				// Range(1, 3) gives 1 or 2, which leaves out road0 because it has already been
				// used. The inner switch then adds whichever of road1 and road2 remains.
				int nextPos = Random.Range(1, 3);
				road = Resources.Load(roadprefabPath +"road"+ nextPos) as GameObject;
				road = Instantiate(road);
				road.transform.SetParent(this.transform);
				road.transform.localScale = new Vector3(1, 1, 1);
				CurrentRoadNum = this.transform.childCount-1;
				road.transform.GetComponent<RectTransform>().anchoredPosition3D = new Vector3((CurrentRoadNum)*1667,-70,0);
				switch(nextPos)
				{
					// Adds cues for two pieces at once, river x3 for the road1 just placed and
					// normal/cave/cave for the road2 placed below. This keeps the cue order
					// matched to the piece order.
					case 1:
						bgAnimation.Add("river");
						bgAnimation.Add("river");
						bgAnimation.Add("river");
						bgAnimation.Add("normal");
						bgAnimation.Add("cave");
						bgAnimation.Add("cave");
						road = Resources.Load(roadprefabPath +"road2") as GameObject;
						road = Instantiate(road);
						road.transform.SetParent(this.transform);
						road.transform.localScale = new Vector3(1, 1, 1);
						CurrentRoadNum = this.transform.childCount-1;
						road.transform.GetComponent<RectTransform>().anchoredPosition3D = new Vector3((CurrentRoadNum)*1667,-70,0);
						break;
					case 2:
						bgAnimation.Add("normal");
						bgAnimation.Add("cave");
						bgAnimation.Add("cave");
						bgAnimation.Add("normal");
						bgAnimation.Add("river");
						bgAnimation.Add("river");
						road = Resources.Load(roadprefabPath +"road1") as GameObject;
						road = Instantiate(road);
						road.transform.SetParent(this.transform);
						road.transform.localScale = new Vector3(1, 1, 1);
						CurrentRoadNum = this.transform.childCount-1;
						road.transform.GetComponent<RectTransform>().anchoredPosition3D = new Vector3((CurrentRoadNum)*1667,-70,0);
						break;
					default:
						break;
				}
				// The fourth piece can be any of the three ordinary roads, including a repeat. Its
				// cue triple follows the same mapping: 0 gives tree, 1 gives river, and 2 gives
				// normal, cave, cave.
				int nextPos2 = Random.Range(0, 3);
				road = Resources.Load(roadprefabPath +"road"+ nextPos2) as GameObject;
				road = Instantiate(road);
				road.transform.SetParent(this.transform);
				road.transform.localScale = new Vector3(1, 1, 1);
				CurrentRoadNum = this.transform.childCount-1;
				road.transform.GetComponent<RectTransform>().anchoredPosition3D = new Vector3((CurrentRoadNum)*1667,-70,0);
				switch (nextPos2)
				{
					case 0:
						bgAnimation.Add("tree");
						bgAnimation.Add("tree");
						bgAnimation.Add("tree");
						break;
					case 1:
						bgAnimation.Add("river");
						bgAnimation.Add("river");
						bgAnimation.Add("river");
						break;
					case 2:
						bgAnimation.Add("normal");
						bgAnimation.Add("cave");
						bgAnimation.Add("cave");
						break;
					default:
						break;
				}
				// Two "house" cues stand for the final road3 piece laid after the outer switch.
				// traingameC ends the drive when it meets this consecutive pair.
				bgAnimation.Add("house");
				bgAnimation.Add("house");
				break;
			case 1:
				bgAnimation.Add("river");
				bgAnimation.Add("river");
				bgAnimation.Add("river");
				// Range(0, 2) gives 0 or 1. Case 0 lays road0 then road2, and any other value lays
				// road2 then road0, adding each piece's cues just before it is placed.
				int nextPos1 = Random.Range(0, 2);
				switch (nextPos1)
				{
					case 0:
						bgAnimation.Add("tree");
						bgAnimation.Add("tree");
						bgAnimation.Add("tree");
						road = Resources.Load(roadprefabPath +"road"+ 0) as GameObject;
						road = Instantiate(road);
						road.transform.SetParent(this.transform);
						road.transform.localScale = new Vector3(1, 1, 1);
						CurrentRoadNum = this.transform.childCount-1;
						road.transform.GetComponent<RectTransform>().anchoredPosition3D = new Vector3((CurrentRoadNum)*1667,-70,0);
						bgAnimation.Add("normal");
						bgAnimation.Add("cave");
						bgAnimation.Add("cave");
						road = Resources.Load(roadprefabPath +"road"+ 2) as GameObject;
						road = Instantiate(road);
						road.transform.SetParent(this.transform);
						road.transform.localScale = new Vector3(1, 1, 1);
						CurrentRoadNum = this.transform.childCount - 1;
						road.transform.GetComponent<RectTransform>().anchoredPosition3D = new Vector3((CurrentRoadNum) * 1667, -70, 0);
						break;
					default:
						bgAnimation.Add("normal");
						bgAnimation.Add("cave");
						bgAnimation.Add("cave");
						road = Resources.Load(roadprefabPath +"road"+ 2) as GameObject;
						road = Instantiate(road);
						road.transform.SetParent(this.transform);
						road.transform.localScale = new Vector3(1, 1, 1);
						CurrentRoadNum = this.transform.childCount-1;
						road.transform.GetComponent<RectTransform>().anchoredPosition3D = new Vector3((CurrentRoadNum)*1667,-70,0);
						bgAnimation.Add("tree");
						bgAnimation.Add("tree");
						bgAnimation.Add("tree");
						road = Resources.Load(roadprefabPath +"road"+ 0) as GameObject;
						road = Instantiate(road);
						road.transform.SetParent(this.transform);
						road.transform.localScale = new Vector3(1, 1, 1);
						CurrentRoadNum = this.transform.childCount - 1;
						road.transform.GetComponent<RectTransform>().anchoredPosition3D = new Vector3((CurrentRoadNum) * 1667, -70, 0);
						break;
				}
				
				int nextPos3 = Random.Range(0, 3);
				road = Resources.Load(roadprefabPath +"road"+ nextPos3) as GameObject;
				road = Instantiate(road);
				road.transform.SetParent(this.transform);
				road.transform.localScale = new Vector3(1, 1, 1);
				CurrentRoadNum = this.transform.childCount-1;
				road.transform.GetComponent<RectTransform>().anchoredPosition3D = new Vector3((CurrentRoadNum)*1667,-70,0);
				switch (nextPos3)
				{
					case 0:
						bgAnimation.Add("tree");
						bgAnimation.Add("tree");
						bgAnimation.Add("tree");
						break;
					case 1:
						bgAnimation.Add("river");
						bgAnimation.Add("river");
						bgAnimation.Add("river");
						break;
					case 2:
						bgAnimation.Add("normal");
						bgAnimation.Add("cave");
						bgAnimation.Add("cave");
						break;
					default:
						break;
				}
				bgAnimation.Add("house");
				bgAnimation.Add("house");
				break;
			case 2:
				bgAnimation.Add("normal");
				bgAnimation.Add("cave");
				bgAnimation.Add("cave");
				// Range(0, 2) gives 0 or 1, which is used directly as the prefab number, so road0
				// or road1 is placed here. The inner switch then adds the other one.
				int nextPos4 = Random.Range(0, 2);
				road = Resources.Load(roadprefabPath +"road"+ nextPos4) as GameObject;
				road = Instantiate(road);
				road.transform.SetParent(this.transform);
				road.transform.localScale = new Vector3(1, 1, 1);
				CurrentRoadNum = this.transform.childCount-1;
				road.transform.GetComponent<RectTransform>().anchoredPosition3D = new Vector3((CurrentRoadNum)*1667,-70,0);
				switch (nextPos4)
				{
					case 0:
						bgAnimation.Add("tree");
						bgAnimation.Add("tree");
						bgAnimation.Add("tree");
						bgAnimation.Add("normal");
						bgAnimation.Add("river");
						bgAnimation.Add("river");
						road = Resources.Load(roadprefabPath +"road"+ 1) as GameObject;
						road = Instantiate(road);
						road.transform.SetParent(this.transform);
						road.transform.localScale = new Vector3(1, 1, 1);
						CurrentRoadNum = this.transform.childCount-1;
						road.transform.GetComponent<RectTransform>().anchoredPosition3D = new Vector3((CurrentRoadNum)*1667,-70,0);
						break;
					case 1:
						bgAnimation.Add("river");
						bgAnimation.Add("river");
						bgAnimation.Add("river");
						bgAnimation.Add("tree");
						bgAnimation.Add("tree");
						bgAnimation.Add("tree");
						road = Resources.Load(roadprefabPath +"road"+ 0) as GameObject;
						road = Instantiate(road);
						road.transform.SetParent(this.transform);
						road.transform.localScale = new Vector3(1, 1, 1);
						CurrentRoadNum = this.transform.childCount-1;
						road.transform.GetComponent<RectTransform>().anchoredPosition3D = new Vector3((CurrentRoadNum)*1667,-70,0);
						break;
					default:
						break;
				}
				int nextPos5 = Random.Range(0, 3);
				road = Resources.Load(roadprefabPath +"road"+ nextPos5) as GameObject;
				road = Instantiate(road);
				road.transform.SetParent(this.transform);
				road.transform.localScale = new Vector3(1, 1, 1);
				CurrentRoadNum = this.transform.childCount-1;
				road.transform.GetComponent<RectTransform>().anchoredPosition3D = new Vector3((CurrentRoadNum)*1667,-70,0);
				switch (nextPos5)
				{
					case 0:
						bgAnimation.Add("tree");
						bgAnimation.Add("tree");
						bgAnimation.Add("tree");
						break;
					case 1:
						bgAnimation.Add("river");
						bgAnimation.Add("river");
						bgAnimation.Add("river");
						break;
					case 2:
						bgAnimation.Add("normal");
						bgAnimation.Add("cave");
						bgAnimation.Add("cave");
						break;
					default:
						break;
				}
				bgAnimation.Add("house");
				bgAnimation.Add("house");
				break;
			default:
				break;
		}
		// road3 is always the last piece, whatever was chosen above.
		road = Resources.Load(roadprefabPath +"road"+3) as GameObject;
		road = Instantiate(road);
		road.transform.SetParent(this.transform);
		road.transform.localScale = new Vector3(1, 1, 1);
		CurrentRoadNum = this.transform.childCount-1;
		road.transform.GetComponent<RectTransform>().anchoredPosition3D = new Vector3((CurrentRoadNum)*1667,-70,0);
	}
	/// <summary>
	/// Returns the field itself, so the caller shares this list rather than receiving a copy.
	/// </summary>
	public List<string> GetBgAnimation()
	{
		return bgAnimation;
	}

}
