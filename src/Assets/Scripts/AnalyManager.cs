/*
 * Forwards level-start and rate-us events to AnalyAdapter, but only on iPhone and Android players;
 * on any other platform each call does nothing. The lazily created singleton holds no state.
 */
using UnityEngine;

public class AnalyManager{
	private static AnalyManager _instance;
	public static AnalyManager instance{
		get{
			if(_instance == null){
				_instance = new AnalyManager ();
			}
			return _instance;
		}
	}
	public void StartLevel(string levelName)
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android) {
            AnalyAdapter.getInstance().startLevel (levelName);
        } 
    }

    public void Rateus() {
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android) {
            AnalyAdapter.getInstance().rateus ();
        } 
    }
}
