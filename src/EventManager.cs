/*
 * Named-event hub where listeners register an action taking a GameObject under a string name, and
 * TriggerEvent invokes all of them with an optional GameObject. The dictionary is static, so
 * registrations outlive a manager instance or scene and listeners must remove themselves.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class EventManager : MonoBehaviour
{
    private static EventManager _instance;
    public static EventManager Instance
    {
        get
        {
            // The lookup is lazy and cached. With no manager in the scene it logs and returns
            // null.
            if (_instance == null)
            {
                _instance = FindObjectOfType<EventManager>();

                if (_instance == null)
                {
                    Debug.Log("Nemas ve scene zadny Event Manager");
                }
            }
            return _instance;
        }
    }
    private static Dictionary<string, UnityEvent<GameObject>> eventDictionary = new Dictionary<string, UnityEvent<GameObject> >();

    public void TriggerEvent(string eventName, GameObject gameObject = null)
    {
        UnityEvent<GameObject> thisEvent;
        if (eventDictionary.TryGetValue(eventName, out thisEvent))
        {
            thisEvent.Invoke(gameObject);
        }
        else
            Debug.LogWarning("Udalost " + eventName + " nema zadne posluchace.");
    }



    public void StartListening(string eventName, UnityAction<GameObject> action)
    {
        UnityEvent<GameObject> thisEvent;
        // An event is created on first subscription and never removed, so triggering one whose
        // listeners have all left logs no warning.
        if (!eventDictionary.TryGetValue(eventName, out thisEvent))
        {
            thisEvent = new UnityEvent<GameObject>();
            eventDictionary.Add(eventName, thisEvent);
        }
        thisEvent.AddListener(action);
    }

    public void StopListening(string eventName, UnityAction<GameObject> action)
    {
        UnityEvent<GameObject> thisEvent;
        if (eventDictionary.TryGetValue(eventName, out thisEvent))
        {
            thisEvent.RemoveListener(action);
        }            
    }
}
