using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Named events, one manager per scene, so a scene's listeners go with it when the next scene loads.
/// </summary>
public class EventManager : MonoBehaviour {

    public static EventManager instance = null;

    private Dictionary<string, UnityEvent> events = new Dictionary<string, UnityEvent>();

    void Awake() {
        instance = this;
    }

    public static void StartListening(string eventName, UnityAction listener) {
        UnityEvent thisEvent;
        if (!instance.events.TryGetValue(eventName, out thisEvent)) {
            thisEvent = new UnityEvent();
            instance.events.Add(eventName, thisEvent);
        }
        thisEvent.AddListener(listener);
    }

    /// <summary>
    /// Does nothing when the scene has no manager or the event no listener.
    /// </summary>
    public static void TriggerEvent(string eventName) {
        UnityEvent thisEvent;
        if (instance != null && instance.events.TryGetValue(eventName, out thisEvent)) {
            thisEvent.Invoke();
        }
    }
}
