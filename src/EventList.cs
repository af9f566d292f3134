using System;
using UnityEngine;
/// <summary>
/// holds all events that can be used
/// </summary>
public class EventList : MonoBehaviour
{
    // contains event lists
    [SerializeField]
    public eList[] eventlists;

    // serializable class that manages one eventlist
    [Serializable]
    public class eList
    {
        // name of the events list
        [SerializeField]
        public string ListName;

        // events of the list
        [SerializeField]
        public Event[] events;

        // access an event within the list with eventlist[index]
        public Event this[int i]
        {
            // Indexer on the list's events array, so out of range indices throw like the array
            // does.
            get { return events[i]; }
            set { events[i] = value; }
        }
    }

    /// <summary>
    /// Returns null when the list name is missing or the index is past the end, after logging which
    /// case it was.
    /// </summary>
    public Event GetEvent(string list, int index)
    {
        Event[] eventToUse = null;
        for (int i = 0; i < eventlists.Length; i++)
        {
            if (eventlists[i].ListName == list)
            {
                eventToUse = eventlists[i].events;
                break;
            }
        }

        // if event to use is not null aka the entered eventlist exists
        if (eventToUse != null)
        {
            // Only the upper bound is checked; a negative index still throws.
            if (index < eventToUse.Length)
            {
                return eventToUse[index];

            }
            else
            {
                Debug.Log("Array Out of Bounds: Event number too high");
            }
        }
        else
        {
            Debug.Log("EVENTHANDLER: Did not find event list with name: " + list);
        }

        return null;
    }
}
