/*
 * Holds an event's string key and an ordered list of untyped parameters.
 */
using System.Collections.Generic;

public class ThreadEvent
{
    //this object is similar to Event Notification
    public string Key;
    public List<object> evParams = new List<object>();
}
