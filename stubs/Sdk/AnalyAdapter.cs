// Plain stand-in for the analytics SDK's Unity adapter: it logs each call.
using UnityEngine;

public class AnalyAdapter
{
    static AnalyAdapter instance;

    public static AnalyAdapter getInstance()
    {
        if (instance == null) instance = new AnalyAdapter();
        return instance;
    }

    public void startLevel(string levelName) { Debug.Log("AnalyAdapter.startLevel " + levelName); }
    public void rateus() { Debug.Log("AnalyAdapter.rateus"); }
    public void payProp(int a, string iapid, int count, int b) { Debug.Log("AnalyAdapter.payProp " + iapid); }
}
