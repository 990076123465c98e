/*
 * Runs a callback after a delay, and optionally again at a fixed interval, as a coroutine on a
 * single manager object that the private instance property creates on first use and keeps across
 * scene loads.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

public class ScheduleManager : MonoBehaviour
{
    private static ScheduleManager _instance;

    private static ScheduleManager instance
    {
        get
        {
            if (_instance == null)
            {
                GameObject go = new GameObject("ScheduleManager");
                DontDestroyOnLoad(go);
                _instance = go.AddComponent<ScheduleManager>();
            }
            return _instance;
        }
    }

    /// <summary>
    /// delay 秒后调用 action，loop 时之后每 interval 秒再调用
    /// </summary>
    public static void Schedule(UnityAction action, float delay, bool loop = false, float interval = 1f)
    {
        instance.StartCoroutine(instance.Run(action, delay, loop, interval));
    }

    private IEnumerator Run(UnityAction action, float delay, bool loop, float interval)
    {
        // WaitForSeconds counts scaled time, so a Time.timeScale of 0 holds the calls back.
        yield return new WaitForSeconds(delay);
        action();
        while (loop)
        {
            yield return new WaitForSeconds(interval);
            action();
        }
    }
}
