/*
 * Singleton that keeps the chosen units in order, beside the scene objects that stand for them,
 * and survives scene loads. Units are added up to amount, and they gain or lose statuses together.
 * While playing is true, a dead unit is swapped for a grave marker at its object's position and
 * the game is saved.
 */
using System.Collections.Generic;
using UnityEngine;

/*Contains references to all units and their bars. Also distribute provisions*/
public class Squad : Singleton<Squad>
{
	//fields
	public List<Unit> units;
    private int provisions;
    public int amount = 4;

    public GameObject[] squadRepresentations;

    [SerializeField] private GameObject deathMarker;

    public bool playing = false;

    //methods
    protected Squad() {}

	/// <summary>
	/// Finds the marker template and the Soldier-tagged objects once; death handling assumes
	/// squadRepresentations[k] stands for units[k].
	/// </summary>
	void Awake()
	{
		units = new List<Unit>();

		// Keeps this object, and with it the unit list, across scene loads.
		DontDestroyOnLoad(this);

        deathMarker = GameObject.Find("SoliderGrav");
        squadRepresentations = GameObject.FindGameObjectsWithTag("Soldier");
	}
    //Allocate provisions, clamped to 0..100. Always returns true
    public bool ChangeProvision(int delta)
    {
        this.provisions += delta;
        // Example: 90 provisions plus a delta of 25 gives 115, which is clamped to 100.
        if (this.provisions > 100)
        {
            this.provisions = 100;
        }
        if (this.provisions < 0)
        {
            this.provisions = 0;
        }

        return true;

    }

    //Get squad
    public List<Unit> GetUnits()
    {
        // An empty squad yields null rather than an empty list.
        if (units.Count != 0)
        {
            return units;
        }
        return null;
    }

    //Get unit
    public Unit GetUnit(int which)
    {
        return units[which];
    }

    public int GetSize()
    {
        return units.Count;
    }

    // return status
    public Status GetUnitStatus(int which)
    {
            return this.units[which].GetUnitStatus();
    }

    public bool SetStatuses(int which, int ment)
    {
        int tmp = 0;
        foreach (Unit unit in units)
        {
            // A ment of zero counts as an increase. Every unit is counted, so the result is true
            // whenever the loop finishes.
            if(ment >= 0)
            {
                unit.IncrementStatus(which);
            }
            else
            {
                unit.DecrementStatus(which);
            }
            tmp++;
        }
        if (tmp == units.Count)
        {
            return true;
        }
        return false;
    }

    // return all statuses
    public List<Status> GetAllUnitStatus()
    {
        List<Status> tmp = new List<Status>();

        foreach (Unit unit in units)
        {
            tmp.Add(unit.GetUnitStatus());
        }

        return tmp;
    }

    public void RemoveUnitFromList(int index)
    {       
        units.RemoveAt(index);
        if(playing)
        {
            // Unity's tag search skips inactive objects, so the refreshed array no longer holds
            // the hidden soldier, and its indices line up again with the shortened unit list.
            squadRepresentations[index].SetActive(false);
            Instantiate(deathMarker, squadRepresentations[index].transform.position, squadRepresentations[index].transform.rotation);
            squadRepresentations = GameObject.FindGameObjectsWithTag("Soldier");

            if(units.Count < 1)
            {
                Debug.Log("GAME OVER");
            }
        }
    }

    public void RemoveUnit(Unit unit)
    {
        // The position is read before removal so the matching scene object can be found. Outside
        // play, as in the squad picker, only the list changes, and a unit not in it is ignored.
        int pos = units.IndexOf(unit);
        if(playing)
        {
            GameObject.Find("SoldierDeath").GetComponent<SoldierDeathScreen>().AddUnit(unit);
            squadRepresentations[pos].SetActive(false);
            Instantiate(deathMarker, squadRepresentations[pos].transform.position, squadRepresentations[pos].transform.rotation);
            squadRepresentations = GameObject.FindGameObjectsWithTag("Soldier");
            Singleton<SaveLoad>.instance.Save();
        }
        units.Remove(unit);
    }

    public void AddUnit(Unit u){
        // Units beyond amount, 4 by default, are dropped without notice.
        if(units.Count < amount)
            units.Add(u);
    }

    public void Reset(){
        // Clears the units only; squadRepresentations and provisions keep their values.
        units = new List<Unit>();
    }
}
