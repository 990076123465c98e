/*
 * Puzzle picker. It shows an interstitial and puzzle music on start, stores the tapped button's
 * name as GameData.puzzleName and loads PuzzleTrain, or returns to startscene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using brameTia;
using DG.Tweening;

public class PuzzleSelect : MonoBehaviour
{
	void Start()
    {
        ADManager.instance.showInterstital("main");
        AudioManager.instance.PlaybgMusic("puzzle_game_bgm");
    }
    
    void Update()
    {
        
    }

    public void OnTrainClick(Button button)
	{
		// The button's GameObject name becomes the puzzle name that PuzzleTrain reads.
		GameData.instance.puzzleName = button.name;
		SceneManager.LoadScene("PuzzleTrain");
	}
	
	public void OnBtnBackAction (Button button) {
        AudioManager.instance.PlaySound("button_sound");


		SceneManager.LoadScene("startscene");
    }
}
