/*
 * Turns a Unity AnimationEvent into an EventData and passes it to any onDragonBoneEvent
 * subscribers. The event's string parameter is split on '$' into the event name, a string
 * parameter and a sound name. The int and float parameters are copied over unchanged.
 */
using System;
using UnityEngine;

namespace Bones2D {
    [System.Serializable]
    public class EventData
    {
        public string eventName;
        public string stringParam;
        public int intParam;
        public float floatParam;
        public string sound;
    }

    [DisallowMultipleComponent]
    public class AnimEvent : MonoBehaviour
    {
        public event Action<EventData> onDragonBoneEvent;

        public void OnAnimEvent(AnimationEvent evt)
        {
            // Nothing is built when there are no subscribers, so the event costs nothing unless
            // something listens.
            if (onDragonBoneEvent != null)
            {
                EventData param = new EventData();
                if (!string.IsNullOrEmpty(evt.stringParameter) && evt.stringParameter.Length > 0)
                {
                    // For example, "hit$left$boom" gives eventName "hit", stringParam "left" and
                    // sound "boom". "hit$$boom" leaves stringParam null, because empty segments
                    // are skipped.
                    string[] range = evt.stringParameter.Split('$');
                    param.eventName = range[0];
                    if (range.Length > 1 && !string.IsNullOrEmpty(range[1]))
                    {
                        param.stringParam = range[1];
                    }
                    if (range.Length > 2 && !string.IsNullOrEmpty(range[2]))
                    {
                        param.sound = range[2];
                    }
                }
                param.intParam = evt.intParameter;
                param.floatParam = evt.floatParameter;
                onDragonBoneEvent(param);
            }
        }
    }
}
