/*
 * A serializable soldier record holding health, morale, class, flavour text, a portrait, and a
 * Status struct with wound, sickness and infection states. Health changes are clamped to 0 to 100,
 * and dropping to zero removes the unit from the squad singleton. Display strings are derived from
 * health and morale thresholds. The status methods step the sickness and infection enums one value
 * at a time with bounds checks.
 */
using UnityEngine;
using System;

[System.Serializable]
public class Unit
{
    [SerializeField]
    private int     _health;                       // on a scale 1-100
    [SerializeField]
    private int     _moral;                        // as above but affects decision making
    [SerializeField]
    private string  _name;
    [SerializeField]
    private Enums.SoldierClass  _class;                    // class of combatant, reflects nicely on gamestate
    [SerializeField]
    private string  _civilStatus;                  // also give some fun flavour as a soldier.
    [SerializeField]
    private string  _profession;                   // this is purely for fun
    [SerializeField]
    private string  _militaryHistory;              // too
    [SerializeField]
    private string  _background;                   // do not have negative stat impacts
    [SerializeField]
    private Texture _picture;

    /// <summary>
    /// A struct, so GetUnitStatus returns a copy; changes persist only through the increment and
    /// decrement methods.
    /// </summary>
    private Status  _statuses;                     // statuses (effects?)


    /// <summary>
    /// Class, flavour text and picture keep their defaults here; Init resets the same numeric and
    /// status fields for reuse.
    /// </summary>
    public Unit(int number)     // constructor
    {
        _name = "Solider " + number;
        _health = 100;
        _moral = 100;
        _statuses._infec = Enums.Infection.none;
        _statuses._wound = false;
        _statuses._sick = Enums.Sickness.healthy;
    }

    public void Init(int number)
    {
        _name = "Solider "+number;
        _health = 100;
        _moral = 100;
        _statuses._wound = false;
        _statuses._infec = Enums.Infection.none;
        _statuses._sick = Enums.Sickness.healthy;
    }

     // getters
    public string GetName() { return _name; }
    public Enums.SoldierClass GetClass() { return _class; }
    public string GetCivilStatus() { return _civilStatus; }
    public string GetProfession() { return _profession; }
    public string GetHistory() { return _militaryHistory; }
    public string GetBackground() { return _background; }
    public int GetHealth() { return _health; }
    public int GetMoral() { return _moral; }
    public Texture GetPicture() { return _picture; }
    /// <summary>
    /// Demolition maps to Demolitionman, and any value outside the four cases falls back to
    /// Infantry.
    /// </summary>
    public string GetClassString()
    {
        switch(_class)
        {
            case Enums.SoldierClass.Infantry:
                return "Infantry";
            case Enums.SoldierClass.Medic:
                return "Medic";
            case Enums.SoldierClass.Demolition:
                return "Demolitionman";
            case Enums.SoldierClass.Sharpshooter:
                return "Sharpshooter";
        }

        return "Infantry";
    }

    public string GetHealthString()
    {
        // Example: health 85 reads Grazed, 20 reads Dying, and 9 reads Dead. The Dying band
        // includes 10, while the higher bands exclude their lower bound.
        if (_health >= 100)
            return "Uninjured";
        else if (_health > 80)
            return "Grazed";
        else if (_health > 60)
            return "Hurt";
        else if (_health > 40)
            return "Wounded";
        else if (_health > 20)
            return "Crippled";
        else if (_health >= 10)
            return "Dying";
        else
            return "Dead";
    }

    public string GetMoralString()
    {
        // Death takes precedence over morale, so a unit at zero health reads Dead whatever its
        // morale. Otherwise morale 100 reads Confident, 76 Agitated, and 0 Mind broken.
        if (_health <= 0)
            return "Dead";
        else if (_moral >= 100)
            return "Confident";
        else if (_moral > 75)
            return "Agitated";
        else if (_moral > 50)
            return "Uneased";
        else if (_moral > 25)
            return "Depressed";
        else if (_moral > 0)
            return "Panic";
        else
            return "Mind broken";
    }

    /// <summary>
    /// which selects the status: 0 clears the wound flag, 1 advances sickness, and 2 advances
    /// infection. Returns false when the enum is already at its last value or for any other index.
    /// </summary>
    public bool IncrementStatus(int which)
    {
        switch(which)
        {
            case 0:
                _statuses._wound = false;
                return true;
            case 1:
                if (_statuses._sick == Enums.Sickness.active)
                    return false;
                _statuses._sick += 1;
                return true;
            case 2:
                if (_statuses._infec == Enums.Infection.illness)
                    return false;
                _statuses._infec += 1;
                return true;
        }
        return false;
    }

    /// <summary>
    /// Mirror of IncrementStatus: 0 sets the wound flag, and 1 and 2 step sickness or infection
    /// back, returning false once they are at their first value.
    /// </summary>
    public bool DecrementStatus(int which)
    {
        switch (which)
        {
            case 0:
                _statuses._wound = true;
                return true;
            case 1:
                if (_statuses._sick == 0)
                    return false;
                _statuses._sick -= 1;
                return true;
            case 2:
                if (_statuses._infec == 0)
                    return false;
                _statuses._infec -= 1;
                return true;
        }
        return false;
    }

    /// <summary>
    /// Returns false only when the unit dies, and any negative delta vibrates the device. Example:
    /// health 30 with delta -50 gives -20, which is clamped to 0, and the unit is removed from the
    /// squad. Health 90 with +20 is clamped to 100 and clears the wound. Any result in between
    /// marks the unit wounded.
    /// </summary>
    public bool ChangeHealth(int delta)
    {
        _health += delta;
        if (delta<0)
            Handheld.Vibrate();

        if (_health >= 100)
        {
            _health = 100;
            _statuses._wound = false;
            return true;
        }
        else if (_health <= 0)
        {
            _health = 0;
            Singleton<Squad>.instance.RemoveUnit(this);
            return false;
        }
        else
            _statuses._wound = true;

        return true;
    }

    /// <summary>
    /// Morale is clamped to 0 to 100 after the change, and the method returns false once it reaches
    /// 0; for example, 20 with -30 gives 0 and false.
    /// </summary>
    public bool ChangeMoral(int delta)
    {
        _moral += delta;
        _moral = Mathf.Clamp(_moral, 0, 100);

        if (_moral > 0)
            return true;

        return false;
    }

    public Status GetUnitStatus() { return _statuses; }
}

/// <summary>
/// Value type, so a copy returned by GetUnitStatus is detached from the unit it came from.
/// </summary>
public struct Status
{
    private bool _wounded;
    public bool _wound
    {
        get { return _wounded; }
        set { _wounded = value; }
    }
    public Enums.Sickness _sick;
    public Enums.Infection _infec;
}
