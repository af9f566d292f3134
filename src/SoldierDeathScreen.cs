/*
 * Queues dead units and shows them one at a time, using the child Text field's original text as a
 * format string filled with each unit's name. DisplayUnit shows the front of the queue and removes
 * it. FinishUnitDisplay then shows the next one or, once the queue is empty, hides the children
 * and closes the active event. If the squad also has no units left, it sends the start screen to
 * its game-over state and resets it.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class SoldierDeathScreen : Singleton<SoldierDeathScreen>
{
    string baseMessage;
    Text textfield;

    List<Unit> units;
    public bool currActive;

    private void Start()
    {
        units = new List<Unit>();
        textfield = transform.Find("Text").GetComponent<Text>();
        // The template is captured before any edit, so each display formats from the untouched
        // text.
        baseMessage = textfield.text;
    }

    public void AddUnit(Unit u)
    {
        units.Add(u);
    }

    public int GetUnitCount()
    {
        return units.Count;
    }

    public void DisplayUnit()
    {
        foreach(Transform t in this.transform)
        {
            // enable all chids
            t.gameObject.SetActive(true);
        }

        currActive = true;
        // At least one unit must be queued, because index 0 is read without a check.
        textfield.text = string.Format(baseMessage, units[0].GetName());
        units.RemoveAt(0);
    }

    public void FinishUnitDisplay()
    {
        if (units.Count != 0)
            DisplayUnit();
        else
        {
            currActive = false;
            foreach (Transform t in this.transform)
            {
                // disable all chids
                t.gameObject.SetActive(false);
            }

            // run usual death code
            Singleton<EventHandler>.instance.DeactiveEvent();

            if (Singleton<Squad>.instance.units.Count == 0)
            {
                StartScreen room = GameObject.Find("Room").GetComponent<StartScreen>();
                room.SetStatus(5);
                PlayerPrefs.SetInt("Playing", 0);
                GameObject.Find("Room").GetComponent<StartScreen>().Reset();
            }
        }
    }
}
