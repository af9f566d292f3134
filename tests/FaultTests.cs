/*
 * Drives the game through Play's typed commands, then reads unit stats, the event panel text and
 * the death screen directly, ending each test with NoExceptions.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The mended faults on the event, death and combat paths; the debug keys G and UpArrow have theirs
// among the job tests.
public class FaultTests : Play
{
    static EventPanel Panel { get { return EventHandler.instance.eventPanel; } }

    [Fact]
    public void AQueuedMentalBreakNamesItsSoldier()
    {
        StartGame();
        AnswerTheEvent();
        EventHandler.instance.SetSpecificEvent("General Events", 1);
        // Dropdown1 entry 2 picks the third soldier, unit index 2, whose morale the watch choice
        // takes to 0; the next general event must then name that soldier.
        Run("pick Dropdown1 2", "send \"Keep watch all night\" SetButtonChoice 1", "frames 1", "send Continue FinishEvent");
        Assert.Equal(0, Squad.GetUnit(2).GetMoral());
        EventHandler.instance.SetEvent("General Events");
        Assert.Equal("Solider 3 sits down in the mud and will not move.", Panel.flavorField.text);
        NoExceptions();
    }

    [Fact]
    public void SelectedUnitHealthChangeTakesTheRolledAmount()
    {
        StartGame();
        Run("pick Dropdown1 3", "send \"Send a scout\" SetButtonChoice 1");
        // Either outcome may be rolled, so the flavour text decides which health to expect: 90 for
        // the ankle, 60 for the pit.
        bool ankle = Panel.flavorField.text == "Solider 4 twists an ankle.";
        Assert.True(ankle || Panel.flavorField.text == "Solider 4 falls into a pit.");
        Assert.Equal(ankle ? 90 : 60, Squad.GetUnit(3).GetHealth());
        NoExceptions();
    }

    [Fact]
    public void AnAssignedSoldierKilledByTheOutcomeIsNamedOnceInResultAndDeathScreen()
    {
        StartGame();
        AnswerTheEvent();
        KillThroughAnEvent(3);
        Assert.Equal("Solider 4 is hit drawing their fire.", Panel.flavorField.text);
        Assert.Equal(1, SoldierDeathScreen.instance.GetUnitCount());
        NoExceptions();
    }

    [Fact]
    public void SoldiersDyingInCombatLeaveTheSquadWithoutAThrow()
    {
        StartGame();
        AnswerTheEvent();
        // Takes 95 from each soldier so that combat damage kills some; whoever is left must still
        // have health above 0.
        foreach (Unit u in Squad.units)
            u.ChangeHealth(-95);
        Run("send CombatStandin initCombat", "frames 1", "gui Charge!");
        Assert.True(Squad.GetSize() < 4);
        Assert.All(Squad.units, u => Assert.True(u.GetHealth() > 0));
        NoExceptions();
    }
}
