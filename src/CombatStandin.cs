/*
 * Runs a placeholder combat screen drawn with immediate-mode GUI. initCombat raises the static
 * _combatActive flag, and OnGUI then shows three strategy buttons. The chosen strategy goes to
 * CombatRoll, which rolls against a random enemy stance, changes health and morale for every squad
 * unit, and sets _combatEnd with an outcome text. OnGUI shows that text until Continue clears
 * _combatEnd.
 */
using UnityEngine;

public class CombatStandin : MonoBehaviour
{
    // implements placeholder GUI for combat scenario
	[SerializeField]
	public static bool _combatActive = false;
    private bool _combatEnd = false;
    private string _combatOutcome;

    void OnGUI()
    {
        if (_combatActive)
        {
            GUI.Box(new Rect(Screen.width / 4, Screen.height / 4, Screen.width / 2, Screen.height / 2), "\n Combat is inbound! Choose your combat strategy");

            // GUI.Button is true only on the frame it is clicked. The else-if chain lets at most
            // one strategy resolve per click, and clearing _combatActive hides these buttons so
            // the roll is not repeated.
            if (GUI.Button(new Rect((Screen.width/2) - 100, (Screen.height/2) - 75, 200, 50), "Defend!"))
            {
                _combatOutcome = CombatRoll(Enums.CombatSituation.Defensive);
                _combatActive = false;
            }
            else if (GUI.Button(new Rect((Screen.width/2) - 100, (Screen.height/2), 200, 50), "Charge!"))
            {
                _combatOutcome = CombatRoll(Enums.CombatSituation.Offensive);
                _combatActive = false;
            }
            else if (GUI.Button(new Rect((Screen.width/2) - 100, (Screen.height/2) + 75, 200, 50), "Flank!"))
            {
                _combatOutcome = CombatRoll(Enums.CombatSituation.Flanking);
                _combatActive = false;
            }
        }
        else if (_combatEnd)
        {
            GUI.Box(new Rect(Screen.width / 4, Screen.height / 4, Screen.width / 2, Screen.height / 2), _combatOutcome);
            
            if (GUI.Button(new Rect((Screen.width / 2) - 100, (Screen.height /2), 200, 50), "Continue"))
            {
                _combatEnd = false;
            }
        }
    }

	public void initCombat()
	{
		_combatActive = true;
    }

    private string CombatRoll(Enums.CombatSituation _choice)
    {
		int _unitCount = 0;
		foreach (Unit u in Squad.instance.GetUnits ())
		{
			if (u.GetHealth() > 0)
			{
				_unitCount += 1;
			}
		}

		// Share of living units, e.g. 3 alive of 4 gives 0.75; every success rate below is scaled
		// by it, so a weakened squad wins less often.
		float _squadMightIndex = (float)_unitCount / Squad.instance.GetSize();
        
        // The truncated 0–100 roll taken modulo 3 yields 0, 1 or 2, which picks the enemy stance.
        int effectiveChoice = (int)UnityEngine.Random.Range(0f, 100f) % 3;
        Enums.CombatSituation challengeChoice;

        switch(effectiveChoice)
        {
            case 0:
                challengeChoice = Enums.CombatSituation.Defensive;
                break;
            case 1:
                challengeChoice = Enums.CombatSituation.Offensive;
                break;
            case 2:
                challengeChoice = Enums.CombatSituation.Flanking;
                break;
            default:
                challengeChoice = Enums.CombatSituation.Offensive;
                break;
        }

        float successRate = 0;
        
        // Each player choice beats one enemy stance (0.75), ties another (0.5) and loses to the
        // third (0.25); e.g. Flanking against Defensive with might 0.75 gives 0.5625.
        switch (challengeChoice)
        {
            case Enums.CombatSituation.Defensive:
                switch (_choice)
                {
                    case Enums.CombatSituation.Defensive:       //DDD
                        successRate = 0.5f * _squadMightIndex;
                        break;
                    case Enums.CombatSituation.Offensive:       //DDO
                        successRate = 0.25f * _squadMightIndex;
                        break;
                    case Enums.CombatSituation.Flanking:        //DDF
                        successRate = 0.75f * _squadMightIndex;
                        break;
                }
                break;
            case Enums.CombatSituation.Offensive:
                switch (_choice)
                {
                    case Enums.CombatSituation.Defensive:       //DOD
                        successRate = 0.75f * _squadMightIndex;
                        break;
                    case Enums.CombatSituation.Offensive:       //DOO
                        successRate = 0.5f * _squadMightIndex;
                        break;
                    case Enums.CombatSituation.Flanking:        //DOF
                        successRate = 0.25f * _squadMightIndex;
                        break;
                }
                break;
            case Enums.CombatSituation.Flanking:
                switch (_choice)
                {
                    case Enums.CombatSituation.Defensive:       //DFD
                        successRate = 0.25f * _squadMightIndex;
                        break;
                    case Enums.CombatSituation.Offensive:       //DFO
                        successRate = 0.75f * _squadMightIndex;
                        break;
                    case Enums.CombatSituation.Flanking:        //DFF
                        successRate = 0.5f * _squadMightIndex;
                        break;
                }
                break;
        }

        float rando = UnityEngine.Random.Range(0.0f, 1.0f);

        // Winning needs the 0–1 roll to fall below the rate, so a rate of 0 always loses.
        if (rando < successRate)
        {
			// Iterates a copy of the unit list, so units removed from the squad when their health
			// runs out do not disturb the loop.
			foreach(Unit u in Squad.instance.GetUnits().ToArray())
            {
                // On a win each unit loses 0 to 10 health and gains the same amount of morale.
                float dmg = Random.Range(0.0f, 10.0f);
                u.ChangeHealth(-(int)dmg);
                u.ChangeMoral((int)dmg);
            }

            _combatEnd = true;

            return "You rekt em, and squad took light damage";
        }
		foreach(Unit u in Squad.instance.GetUnits().ToArray())
        {
            float dmg = Random.Range(1.0f, 10.0f);
            // The int cast binds before the multiply, so health falls by 5 to 50 in steps of 5
            // while morale falls by 1 to 10.
            u.ChangeHealth(-(int)dmg * 5);
            u.ChangeMoral(-(int)dmg);
        }
        _combatEnd = true;

        return "You got rekt, and squad took heavy damage";
    }
}
