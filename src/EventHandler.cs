using UnityEngine;
using System.Collections;

/// <summary>
/// handles the selection of event lists/events and its activation
/// </summary>
public class EventHandler : Singleton<EventHandler>
{
    // stores wether an event is active currently
    public bool currentlyActiveEvent = false;
    // referecne to win condition object
    public WinCondition winCondition;

    /// <summary>
    /// Lookups of currentEvent stay valid only after SetEvent or SetSpecificEvent has set it.
    /// </summary>
    private Event currentEvent;
    // stores reference of the eventpanel in scene
    public EventPanel eventPanel;
    // contains all possible event lists
    public EventList eventList;
    // stores current option thats been chosen
    private int currOption;

    // stores wether an event has been queued to run
    public bool hasQueuedEvent = false;
    // stores queued event
    public Event queuedEvent;
    // contains queued unit that will be assigned to that event
    public Unit queuedUnit;

    // when started
    private void Start()
    {
        // reference queue members
        queuedEvent = null;
        queuedUnit = null;
        // reference eventlist
        GameObject list = GameObject.FindWithTag("EventList");
        if (list != null)
        {
            eventList = list.GetComponent<EventList>();
        }
        else
        {
            Debug.Log("EventList was NOT found in scene!");
        }
        // reference eventpanel
        GameObject events = GameObject.FindWithTag("EventPanel");
        if (events != null)
        {
            eventPanel = events.GetComponent<EventPanel>();
            // The panel is hidden right after its component is taken, since FindWithTag does not
            // find inactive objects.
            events.SetActive(false);
        }
        else
        {
            Debug.Log("EventPanel was NOT found in scene!");
        }
        // reference win condition
        GameObject wc = GameObject.FindWithTag("VictoryCondition");
        if (wc != null)
        {
            winCondition = wc.GetComponent<WinCondition>();
        } else
        {
            Debug.Log("Win condition was NOT found in the scene!");
        }
        
    }

    // sets which event list/lists will be used
    public void SetEvent(string listName)
    {
        // temorary store variable for events
        Event[] eventToUse = null;

        // if there is no queued event
        if(!hasQueuedEvent)
        {
            // go through list of events
            for (int i = 0; i < eventList.eventlists.Length; i++)
            {
                // if specified event reference found in the events stored
                if (eventList.eventlists[i].ListName == listName)
                {
                    // get event array
                    eventToUse = eventList.eventlists[i].events;
                    // stop search
                    break;
                }
            }

            // if event to use is not null aka the entered eventlist exists
            if (eventToUse != null)
            {
                // get random event to show from that event list
                int index = Random.Range(0, eventToUse.Length);
                // Random.Range with int bounds excludes the upper one, so any index in the array
                // can be picked; an empty event array throws here.
                currentEvent = eventToUse[index];
            }
            // notify if event could not be found, and show no event
            else
            {
                Debug.Log("EVENTHANDLER: Did not find event list with name: " + listName);
                return;
            }
        } else
        {
            // A queued event replaces a random pick, and its unit is written into the flavor text
            // only after the panel received the event.
            Debug.Log("Running planned event");
            // use queued event if one exists
            currentEvent = queuedEvent;
        }


        // notify the game that an event is currently active - prevent ending the day until event is finished
        currentlyActiveEvent = true;
        // make sure no hints show when event is active
        Hint.instance.active = false;
        // show event on screen after setting it
        eventPanel.gameObject.SetActive(true);
        // notify panel of the event it has to show
        eventPanel.SetEvent(currentEvent);
        // name the queued unit in the text of the event the panel now holds
        if (hasQueuedEvent)
            eventPanel.SetEventUnit(queuedUnit);
        // reset queued event info
        hasQueuedEvent = false;
        // The queue is cleared on every call, so a queued event runs at most once.
        queuedEvent = null;
        queuedUnit = null;
    }

    // assigns a unit an event from a specific Eventlist that will be shown when a level is cleared
    public void QueueEventWithUnit(string listName, Unit u)
    {	
        // Only one event can be queued; a second call overwrites the first one's event and unit.
        Debug.Log("Queue Event");

        // same as above - get event list we want
        Event[] eventToUse = null;
        for(int i = 0; i < eventList.eventlists.Length;i++)
        {
            if(eventList.eventlists[i].ListName == listName)
            {
                eventToUse = eventList.eventlists[i].events;
                break;
            }
        }

        // if event to use is not null aka the entered eventlist exists
        if(eventToUse != null)
        {
            int index = Random.Range(0, eventToUse.Length);
            queuedEvent = eventToUse[index];

        }
        queuedUnit = u;
        // The flag is set even when the list name was not found, so the next SetEvent would show a
        // null event.
        hasQueuedEvent = true;
    }

    // sets an event from a specified event list
    public void SetSpecificEvent(string listName, int index)
    {
        // same as above - find events list we should be using
        Event[] eventToUse = null;
        for (int i = 0; i < eventList.eventlists.Length; i++)
        {
            if (eventList.eventlists[i].ListName == listName)
            {
                eventToUse = eventList.eventlists[i].events;
                break;
            }
        }

        // if event to use list is not null aka the entered eventlist exists
        if (eventToUse != null)
        {
            // if event at found index exists
            if (index < eventToUse.Length)
            {
                // set the index according event in event panel, show it, notify 
                // the eventhandler that one event is currently acvive
                eventPanel.SetEvent(eventToUse[index]);
                eventPanel.gameObject.SetActive(true);
                currentlyActiveEvent = true;
                // no hints while the event is open, as in SetEvent
                Hint.instance.active = false;
                currentEvent = eventToUse[index];
            }
            else
            {
                Debug.Log("Array Out of Bounds: Event number too high");
            }
        }
        else
        {
            Debug.Log("EVENTHANDLER: Did not find event list with name: " + listName);
        }
    }

    // deactivates the event after showing the results
    public void DeactiveEvent()
    {
        eventPanel.gameObject.SetActive(false);
        currentlyActiveEvent = false;
        Hint.instance.active = true;
    }

    // run the effect on the squad that the player decided the event should have
    public void RunOutcome(int activeButtonNumber)
    {
        // The chosen option is kept for the change methods below, which read the amount through
        // it.
        currOption = activeButtonNumber;
        // get the random outcome to display
        int outcome = DieRoll(currentEvent.options[activeButtonNumber]);

        // the assigned unit is taken before the effects, which may remove it from the squad
        Unit assignedUnit = eventPanel.GetAssignedUnit(activeButtonNumber);
        // loop over all the ways that this outcome can affect the game
        Enums.EventOutcomes[] outComes = currentEvent.options[activeButtonNumber].outcomes[outcome].outcomes;
        for (int i = 0; i < outComes.Length; i++)
        {
            switch (outComes[i])
            {
                case Enums.EventOutcomes.UnitHealthChange:
                    UnitHealthChange(outcome, i);
                    break;
                case Enums.EventOutcomes.RandomUnitHealthChange:
                    RandomUnitHealthChange(outcome, i);
                    break;
                case Enums.EventOutcomes.SquadMoraleChange:
                    SquadMoraleChange(outcome, i);
                    break;
                case Enums.EventOutcomes.UnitMoraleChange:
                    UnitMoraleChange(outcome, i);
                    break;
                case Enums.EventOutcomes.SelectedUnitHealthChange:
                    Debug.Log("Sent result: " + outcome);
                    // UnitHealthChange applies the rolled outcome's amount to the selected unit.
                    UnitHealthChange(outcome, i);
                    break;
                default:
                    Debug.Log("EVENTHANDLER: Outcome probably lacking implementation!");
                    break;
            }}
        // Results are shown after all effects are applied, using the rolled outcome index for the
        // text.
        eventPanel.ShowResults(activeButtonNumber, outcome, assignedUnit);
    }

    // The "Die" roll of the event
    public int DieRoll(Event.Option option)
    {
        // first get all the chances
        float[] aChance = new float[option.chances.Length];
        // sum up all the chance numbers
        float sum = 0;
        // Chances are relative weights, e.g. 1, 1 and 2 become 25%, 25% and 50%.
        for (int i = 0; i < option.chances.Length; i++)
        {
            aChance[i] = option.chances[i];
            sum += aChance[i];
        }

        // store chances per outcome
        float[] percent = new float[option.chances.Length];
        // randomly generate a number between 0 & 100
        float roll = UnityEngine.Random.Range(0f, 1f) * 100; 

        // divide sum by each chance to get the chance as a percent -> easier to handle
        for (int i = 0; i < option.chances.Length; i++)
        {
            // If all weights are 0 the sum is 0 and every percent is NaN, so no comparison passes
            // and the fallback returns 0.
            percent[i] = (aChance[i] / sum) * 100;
            Debug.Log(percent[i]);
        }

        // set 0 as initial buffer
        float buffer = 0;
        Debug.Log("Roll: " + roll);
        // loop over all chances; if the roll value is less than the sum of the current chance plus all preceding chance values
        // return current outcome
        for (int i = 0; i < option.chances.Length; i++)
        {
            // Walks the running total: with 25/25/50 a roll of 40 passes the second bound, 50, and
            // returns 1.
            if (roll < percent[i] + buffer)
            {
                return i;
            }
            buffer += percent[i];
        }

        // if die roll missed any outcome, return first
        return 0;
    }

    // change units health
    // resultindex = outcome index, outcomeIndex = index in the current outcome
    public void UnitHealthChange(int resultIndex, int outcomeIndex)
    {
        // store the assigned unit - selected from event panel dropdown
        Unit unit = eventPanel.GetAssignedUnit(currOption);
        Debug.Log(unit.GetName());
        // change health; a death already queues the unit on the death screen through
        // Squad.RemoveUnit
        unit.ChangeHealth(currentEvent.options[currOption].outcomes[resultIndex].amount[outcomeIndex]);
    }

    // change random units health from squad
    public void RandomUnitHealthChange(int resultIndex, int outcomeIndex)
    {
        // get a random unit from squad
        Unit unit = Squad.instance.GetUnit(UnityEngine.Random.Range(0, Squad.instance.units.Count));
        // change units health
        unit.ChangeHealth(currentEvent.options[currOption].outcomes[resultIndex].amount[outcomeIndex]);
    }

    // change morale for all units in squad
    public void SquadMoraleChange(int resultIndex, int outcomeIndex)
    {
        // get the squad list
        System.Collections.Generic.List<Unit> units = Squad.instance.GetUnits();
        // loop over squad
        foreach (Unit u in units)
        {
            // change moral and check if the wanted moral 
            // results in a crazyness event
            if (!u.ChangeMoral(currentEvent.options[currOption].outcomes[resultIndex].amount[outcomeIndex]))
            {
                // A morale change that returns false queues a mental event for that unit, and only
                // the last such unit stays queued.
                QueueEventWithUnit("Mental Events", u);
            }
        }
    }

    // autoshow crazyness event - use only for testing
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Alpha1))
        {
            // Debug key: queues a "Test" list event for the first squad member.
            QueueEventWithUnit("Test", Squad.instance.units[0]);
        }
    }

    // change moral of only one unit
    public void UnitMoraleChange(int resultIndex, int outcomeIndex)
    {
        // get assigned unit from dropdown
        Unit unit = eventPanel.GetAssignedUnit(currOption);
        // change units moral and check if the wanted moral 
        // results in a crazyness event
        if(!unit.ChangeMoral(currentEvent.options[currOption].outcomes[resultIndex].amount[outcomeIndex]))
        {
            QueueEventWithUnit("Mental Events", unit);
        }
    }
}
