/*
 * Routes named, parameterless events through a static map from name to delegate: Subscribe chains
 * a callback onto a name, UnSubscribe unchains it, and Broadcast runs every chained callback or
 * logs an error when there are none.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class EventKit
{
    public delegate void Callback();

    private static Dictionary<string, Callback> events = new Dictionary<string, Callback>();

    public static void Subscribe(string eventName, Callback method)
    {
        if (!events.ContainsKey(eventName))
        {
            events.Add(eventName, null);
        }
        events[eventName] = (Callback)Delegate.Combine(events[eventName], method);
    }
    public static void UnSubscribe(string eventName, Callback method)
    {
        // A name that was never subscribed throws KeyNotFoundException here. Removing the last
        // callback leaves the name mapped to null, which Broadcast then reports as an error.
        events[eventName] = (Callback)Delegate.Remove(events[eventName], method);
    }
    public static void Broadcast(string eventName)
    {
        Callback callback = null;
        if (events.TryGetValue(eventName, out callback) && callback != null)
        {
            callback();
        }
        else
        {
            Debug.LogErrorFormat(
                "Given event name {0} is not exist or there are no subscriptions to that event.", eventName);
        }
    }
}
