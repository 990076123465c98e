// Plain stand-in for the billing SDK's Unity adapter. Billing answers unpaid: purchase, restore,
// checkIAP and query are logged and never report a purchase. The remote switches are read from the
// settings file <persistentDataPath>/sdk_switches.txt ("name=on" a line); all are off without it.
using System.IO;
using System.Linq;
using UnityEngine;

public enum SkuType { Managed, Unmanaged }

public class IapAdapter
{
    static IapAdapter instance;

    public static IapAdapter getInstance()
    {
        if (instance == null) instance = new IapAdapter();
        return instance;
    }

    static void Call(string what) { Debug.Log("IapAdapter." + what); }

    public void setGameObjectName(string gameObjectName) { Call("setGameObjectName " + gameObjectName); }
    public void checkIAP() { Call("checkIAP"); }
    public void purchase(string productId, string sku, int price, string productName, string productDesc) { Call("purchase " + productId + " " + sku); }
    public void restore() { Call("restore"); }
    public void query() { Call("query"); }
    public void UseRedemptionCode(string code) { Call("UseRedemptionCode " + code); }
    public void CopyToClip(string msg) { Call("CopyToClip " + msg); }

    // No WeChat here.
    public bool GoWechat() { Call("GoWechat"); return false; }

    public bool SwitchState(string switchName)
    {
        string file = Path.Combine(Application.persistentDataPath, "sdk_switches.txt");
        return File.Exists(file) && File.ReadAllLines(file).Any(l => l.Trim() == switchName + "=on");
    }
}
