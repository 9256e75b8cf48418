/*
 * A string-keyed event hub with separate registries for plain, hat (Costume.ID), ball (Ball.Type)
 * and int score events. The same name in two registries is two unrelated events. Start calls
 * create an event on its first listener, and a trigger with no registered name does nothing. The
 * instance is found in the scene on first use and initialized once.
 */
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine;
using System;

/// <summary>
/// These UnityEvent subclasses give each payload type a concrete, non-generic event class.
/// </summary>
[Serializable] public class MyHatEvent : UnityEvent<Costume.ID> {}
public class MyBallEvent : UnityEvent<Ball.Type> {}
public class MyScoreEvent : UnityEvent<int> {}

public class EventManager : MonoBehaviour
{
    private Dictionary<string, UnityEvent> eventDictionary;
    
    private Dictionary<string, MyHatEvent> hatEventDictionary;
    private Dictionary<string, MyBallEvent> ballEventDictionary;
    private Dictionary<string, MyScoreEvent> scoreEventDictionary;
    
    private static EventManager eventManager;
    /// <summary>
    /// If no EventManager is in the scene, this returns null and any Start or Trigger call throws
    /// on the dictionary access.
    /// </summary>
    public static EventManager instance
    {
        get
        {
            if (!eventManager)
            {
                eventManager = FindObjectOfType (typeof (EventManager)) as EventManager;

                if (eventManager)
                {
                    eventManager.Init();
                }
            }

            return eventManager;
        }
    }

    /// <summary>
    /// Only creates dictionaries that are missing, so a repeated call keeps existing registrations.
    /// </summary>
    void Init()
    {
        if (null == eventDictionary)
        {
            eventDictionary = new Dictionary<string, UnityEvent>();
        }
        if (null == hatEventDictionary)
        {
            hatEventDictionary = new Dictionary<string, MyHatEvent>();
        }
        if (null == scoreEventDictionary)
        {
            scoreEventDictionary = new Dictionary<string, MyScoreEvent>();
        }
        if (null == ballEventDictionary)
        {
            ballEventDictionary = new Dictionary<string, MyBallEvent>();
        }
    }


    #region EVENTS FOR MY CUSTOMIZATION EVENT

    /// <summary>
    /// The first listener for a name creates its event; later ones are added to it.
    /// </summary>
    public static void StartListeningEventForBall(string eventName, UnityAction<Ball.Type> listener)
    {
        MyBallEvent thisEvent = null;
        if (instance.ballEventDictionary.TryGetValue(eventName, out thisEvent))
        {
            thisEvent.AddListener(listener);
        }
        else
        {
            thisEvent = new MyBallEvent();
            thisEvent.AddListener(listener);
            instance.ballEventDictionary.Add(eventName, thisEvent);
        }
    }
    
    public static void StopListeningEventForBall(string eventName, UnityAction<Ball.Type> listener)
    {
        // Tests the backing field instead of the property, so removal during teardown never
        // searches the scene. Unity's == also treats a destroyed manager as null.
        if (eventManager == null) return;
        MyBallEvent thisEvent = null;
        if (instance.ballEventDictionary.TryGetValue(eventName, out thisEvent))
        {
            thisEvent.RemoveListener(listener);
        }
    }

    /// <summary>
    /// Does nothing when no listener was ever registered under the name.
    /// </summary>
    public static void TriggerBallEvent(string eventName, Ball.Type ballType)
    {
        MyBallEvent thisEvent = null;
        if (instance.ballEventDictionary.TryGetValue(eventName, out thisEvent))
        {
            thisEvent.Invoke(ballType);
        }
    }
    
    #endregion
    
    
    #region EVENTS FOR HATS
    /// <summary>
    /// Same flow as the ball events, keyed in the hat registry.
    /// </summary>
    public static void StartListeningEventForHat(string eventName, UnityAction<Costume.ID> listener)
    {
        MyHatEvent thisEvent = null;
        if (instance.hatEventDictionary.TryGetValue(eventName, out thisEvent))
        {
            thisEvent.AddListener(listener);
        }
        else
        {
            thisEvent = new MyHatEvent();
            thisEvent.AddListener(listener);
            instance.hatEventDictionary.Add(eventName, thisEvent);
        }
    }

    public static void StopListeningEventForHat(string eventName, UnityAction<Costume.ID> listener)
    {
        if (eventManager == null) return;
        MyHatEvent thisEvent = null;
        if (instance.hatEventDictionary.TryGetValue(eventName, out thisEvent))
        {
            thisEvent.RemoveListener(listener);
        }
    }
    
    public static void TriggerHatEvent(string eventName, Costume.ID costumeID)
    {
        MyHatEvent thisEvent = null;
        if (instance.hatEventDictionary.TryGetValue(eventName, out thisEvent))
        {
            thisEvent.Invoke(costumeID);
        }
    }
    #endregion
    
    #region EVENTS FOR SCORES
    /// <summary>
    /// Same flow again for int score payloads, in their own registry.
    /// </summary>
    public static void StartListeningEventForScore(string eventName, UnityAction<int> listener)
    {
        MyScoreEvent thisEvent = null;
        if (instance.scoreEventDictionary.TryGetValue(eventName, out thisEvent))
        {
            thisEvent.AddListener(listener);
        }
        else
        {
            thisEvent = new MyScoreEvent();
            thisEvent.AddListener(listener);
            instance.scoreEventDictionary.Add(eventName, thisEvent);
        }
    }

    public static void StopListeningEventForScore(string eventName, UnityAction<int> listener)
    {
        if (eventManager == null) return;
        MyScoreEvent thisEvent = null;
        if (instance.scoreEventDictionary.TryGetValue(eventName, out thisEvent))
        {
            thisEvent.RemoveListener(listener);
        }
    }
    
    public static void TriggerScoreEvent(string eventName, int score)
    {
        MyScoreEvent thisEvent = null;
        if (instance.scoreEventDictionary.TryGetValue(eventName, out thisEvent))
        {
            thisEvent.Invoke(score);
        }
    }
    #endregion

    /// <summary>
    /// No-argument events, stored apart from every typed registry.
    /// </summary>
    public static void StartListening(string eventName, UnityAction listener)
    {
        UnityEvent thisEvent = null;
        if (instance.eventDictionary.TryGetValue (eventName, out thisEvent))
        {
			thisEvent.AddListener (listener);
		} 
        else
        {
			thisEvent = new UnityEvent ();
			thisEvent.AddListener (listener);
			instance.eventDictionary.Add (eventName, thisEvent);
		}
	}

	public static void StopListening(string eventName, UnityAction listener)
    {
		if (eventManager == null) return;
		UnityEvent thisEvent = null;
		if (instance.eventDictionary.TryGetValue (eventName, out thisEvent))
		{
			thisEvent.RemoveListener (listener);
		}
	}

	public static void TriggerEvent(string eventName)
    {
		UnityEvent thisEvent = null;
		if (instance.eventDictionary.TryGetValue (eventName, out thisEvent))
		{
			thisEvent.Invoke ();
		}
	}
}
