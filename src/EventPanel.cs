using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// manages the visual aspect of events
/// </summary>
public class EventPanel : MonoBehaviour
{
    // field in canvas where flavour text is shown
    public Text flavorField;

    // references to the option buttons and options that each button has
    public GameObject[] optionButtons;
    public Text[] optionTexts;

    // contains the a dropdown menu for each button - with unit picker
    public GameObject[] dropdownObjects;
    public Dropdown[] dropdownMenus;

    // determines if we are still in the "choice" phase of event or wheter we are showing results
    private bool showChoices = false;
    // stores references to the simplegui class - used to show item definitions when pressed
    private SimpleGUI GUI;

    // continue button references - replaces the choice buttons after choice was made
    public GameObject continuebutton;
    // references to a random selected unit for events
    public Unit randomUnit;
    // stores current event
    private Event e;

    // when awake
    private void Awake()
    {
        // get references to soldier death screen
        sds = GameObject.Find("SoldierDeath").GetComponent<SoldierDeathScreen>();
        // get reference to continue button
		continuebutton = transform.Find("ContinueButton").gameObject;
        // change text size
        flavorField.fontSize = Screen.width / 40;
        // get reference to simplegui
        GUI = GameObject.FindGameObjectWithTag("GUI").GetComponent<SimpleGUI>();

        // while for all options
        for (int i = 0; i < optionTexts.Length; i++)
        {
            // change text size
            optionTexts[i].fontSize = Screen.width / 45;
            // optionTexts and dropdownMenus are indexed together, so dropdownMenus needs at least
            // as many entries.
            dropdownMenus[i].captionText.fontSize = Screen.width / 45;
        }
    }

    // sets the visual aspect of an event aka which flavor text will be printed
    // which options are shown etc
    public void SetEvent(Event ev)
    {
        // reset values
        Reset();
        // store event
        e = ev;
        // For events taking a random unit, "{0}" in the flavor text is filled with that unit's
        // name.
        if (e.takesRandomUnit)
        {
            // get random unit from squad
            randomUnit = Squad.instance.GetUnit(Random.Range(0, Squad.instance.GetSize()));
            // set flavor text
            flavorField.text = e.flavourText.Replace("{0}", randomUnit.GetName());
		} else
        {
            // set flavortext without replacing unit placeholder
            flavorField.text = e.flavourText;
        }

        // loop over all options that the event has
        for (int i = 0; i < e.options.Length; i++)
        {
            // set buttons on which an option can be chosen visible
            optionButtons[i].SetActive(true);
            // set buttons text to the option text
            optionTexts[i].text = e.options[i].optionText;
            // The dropdown lists squad members in squad order, so its value is used directly as a
            // squad index.
            if (e.options[i].needsUnitAssinging)
            {
                // show unit dropdown menu on button
                dropdownObjects[i].SetActive(true);
                // set options of unit dropdown menu to the squad
                dropdownMenus[i].AddOptions(GetUnitOptions());
			}
        }
    }

    // even random unit number replacment wasnt enough and we needed to reset the name to a unit
    // that was defined by another event aka the mental event getting queued twice with different names
    // use only with a copy of an event in combination with the setevent function
    public void SetEventUnit(Unit u)
    {
        randomUnit = u;
        flavorField.text = e.flavourText.Replace("{0}", randomUnit.GetName());
    }

    // resets all options
    private void Reset()
    {
        showChoices = true;
        randomUnit = null;
        // Four slots are always reset, so every button, dropdown and menu array needs at least
        // four entries.
        for (int i = 0; i < 4; i++)
        {
            optionButtons[i].SetActive(false);
            dropdownObjects[i].SetActive(false);
            dropdownMenus[i].ClearOptions();
        }
    }

    // shows the outcome aka the flavor text for the outcome can contain
    // three different unit variables for different events
    public void ShowResults(int option, int outcome, Unit assignedUnit)
    {
        showChoices = false;
        // In result texts "{0}" is the random unit, or empty if none, and "{1}" the unit chosen in
        // this option's dropdown before the outcome ran.
        if (randomUnit != null)
        {
            flavorField.text = string.Format(e.options[option].resultFlavourText[outcome],
                randomUnit.GetName(), assignedUnit.GetName());
        }
        else
        {
            flavorField.text = string.Format(e.options[option].resultFlavourText[outcome],
                string.Empty, assignedUnit.GetName());
        }
    }

    // returns a list of strings/unitnames to show in a dropdown menu
    private List<Dropdown.OptionData> GetUnitOptions()
    {
        List<Unit> units = Squad.instance.GetUnits();
        List<Dropdown.OptionData> options = new List<Dropdown.OptionData>();

        foreach (Unit u in units)
        {
			// Unit classes index classIcons, so it needs an icon for every class value.
			options.Add(new Dropdown.OptionData(u.GetName(),classIcons[(int)u.GetClass()]));
        }

        return options;
    }

    // index of the chosen index index currently
    private int activeButtonNumber = -1;
    // sets the active index aka chosen button number and runs the outcome
    public void SetButtonChoice(int buttonNumber)
    {
        // check if any moreinfo dialoges are open - dont allow choosing choice
        // if any are open still
        bool pressable = true;
        // Choices are ignored while any more-info dialog is open.
        for (int i = 0; i < GUI._activeMoreInfo.Length; i++)
        {
            if (GUI._activeMoreInfo[i])
            {
                // disable choices
                pressable = false;
                break;
            }
        }
        if (pressable)
        {
            activeButtonNumber = buttonNumber;
            // run the outcome of the event
            EventHandler.instance.RunOutcome(buttonNumber);
            // reset active buttoncount
            activeButtonNumber = -1;
        }
    }

    // manages which buttons are active/visible at the moment
    void Update()
    {
        // Continue and the option buttons are swapped every frame, so state set elsewhere is
        // overwritten here.
        continuebutton.SetActive(!showChoices);

        for (int i = 0; i < e.options.Length; i++)
        {
            optionButtons[i].SetActive(showChoices);
        }
    }

    // references the soldierdeathscreen
    SoldierDeathScreen sds;

    // event is done - hide screen again
    public void FinishEvent()
    {
        // check if more info dialoges are hopen
        bool pressable = true;
        for (int i = 0; i < GUI._activeMoreInfo.Length; i++)
        {
            if (GUI._activeMoreInfo[i])
            {
                // disable continuation if more info is open
                pressable = false;
                break;
            }
        }
        if (pressable)
        {
            // display killed soldier if one is stored
            if (sds.GetUnitCount() != 0)
            {
                // A stored dead soldier is shown first and this panel is hidden; the checks below
                // still run.
                sds.DisplayUnit();
                gameObject.SetActive(false);
            }
            // exception for the last event where we hide the screen with the
            // endscreen
            if (e == EventHandler.instance.eventList.GetEvent("Campaign", 3))
            {
                GameObject.Find("Room").SendMessage("newLevel");
            }
            // if normal event - deactive as normal
            else
            {
                EventHandler.instance.DeactiveEvent();
            }
        }
    }

    // returns the unit that the player has assigned to the current outcome chosen
    public Unit GetAssignedUnit(int option)
    {
        Debug.Log("Getting unit now");
        // The dropdown value is used as an index into the squad, so the squad must not have
        // changed since the options were built.
        return Squad.instance.units[dropdownMenus[option].value];
    }
	public Sprite[] classIcons;
}
