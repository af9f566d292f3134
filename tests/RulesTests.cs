/*
 * Tests the soldier, squad, event and hint rules by calling their methods directly on a freshly
 * booted scene, not through typed commands. A few tests also read the captured console for the log
 * lines that failed look-ups write.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The soldier and squad rules, the event roll and the event list look-ups.
public class RulesTests : Play
{
    /// <summary>
    /// Each pair of rows sits on either side of a band edge: health 81 reads Grazed but 80 reads
    /// Hurt, and morale 76 reads Agitated but 75 reads Uneased. Health 10 against 9 shows where
    /// Dying ends and Dead begins.
    /// </summary>
    [Theory]
    [InlineData(100, 100, "Uninjured", "Confident")]
    [InlineData(81, 76, "Grazed", "Agitated")]
    [InlineData(80, 75, "Hurt", "Uneased")]
    [InlineData(61, 51, "Hurt", "Uneased")]
    [InlineData(60, 50, "Wounded", "Depressed")]
    [InlineData(41, 26, "Wounded", "Depressed")]
    [InlineData(40, 25, "Crippled", "Panic")]
    [InlineData(21, 1, "Crippled", "Panic")]
    [InlineData(20, 0, "Dying", "Mind broken")]
    [InlineData(10, 50, "Dying", "Depressed")]
    [InlineData(9, 50, "Dead", "Depressed")]
    public void HealthAndMoraleWordsFollowTheirBands(int health, int morale, string healthWord, string moraleWord)
    {
        Unit unit = new Unit(1);
        // A new unit is expected to start at 100 health and 100 morale, so adding the target minus
        // 100 lands exactly on it.
        unit.ChangeHealth(health - 100);
        unit.ChangeMoral(morale - 100);
        Assert.Equal(healthWord, unit.GetHealthString());
        Assert.Equal(moraleWord, unit.GetMoralString());
    }

    [Fact]
    public void ChangesClampAndADeathLeavesTheSquad()
    {
        Unit unit = new Unit(1);
        Squad.AddUnit(unit);
        // From 70, healing by 80 clamps at 100, still returns true and clears the wound. Morale
        // rising past 100 also returns true, but dropping past 0 returns false.
        Assert.True(unit.ChangeHealth(-30));
        Assert.True(unit.GetUnitStatus()._wound);
        Assert.True(unit.ChangeHealth(80));
        Assert.Equal(100, unit.GetHealth());
        Assert.False(unit.GetUnitStatus()._wound);
        Assert.True(unit.ChangeMoral(50));
        Assert.Equal(100, unit.GetMoral());
        Assert.False(unit.ChangeMoral(-150));
        Assert.Equal(0, unit.GetMoral());

        // A lethal hit clamps health at 0 and returns false. The morale word then reads Dead, and
        // the unit leaves the squad, which reports null rather than an empty list.
        Assert.False(unit.ChangeHealth(-130));
        Assert.Equal(0, unit.GetHealth());
        Assert.Equal("Dead", unit.GetMoralString());
        Assert.Equal(0, Squad.GetSize());
        Assert.Null(Squad.GetUnits());
    }

    [Fact]
    public void StatusStepsRefusePastTheirEnds()
    {
        Unit unit = new Unit(1);
        // A new unit sits at the lowest sickness and infection steps. Three steps up reach the top
        // (active, illness), so a fourth is refused, as is index 3. Stepping index 0 down sets the
        // wound flag.
        Assert.False(unit.DecrementStatus(1));
        Assert.False(unit.DecrementStatus(2));
        for (int i = 0; i < 3; i++)
            Assert.True(unit.IncrementStatus(1) && unit.IncrementStatus(2));
        Assert.False(unit.IncrementStatus(1));
        Assert.False(unit.IncrementStatus(2));
        Assert.Equal(Enums.Sickness.active, unit.GetUnitStatus()._sick);
        Assert.Equal(Enums.Infection.illness, unit.GetUnitStatus()._infec);
        Assert.False(unit.IncrementStatus(3));
        Assert.True(unit.DecrementStatus(0));
        Assert.True(unit.GetUnitStatus()._wound);
    }

    [Fact]
    public void SquadKeepsItsLimitsAndStepsStatusesTogether()
    {
        // The fifth add is refused because the squad holds at most four.
        for (int i = 1; i <= 5; i++)
            Squad.AddUnit(new Unit(i));
        Assert.Equal(4, Squad.GetSize());
        Assert.Equal("Solider 4", Squad.GetUnit(3).GetName());

        // Removing a unit that is not in the squad changes nothing. Removing index 0 drops Solider
        // 1.
        Squad.RemoveUnit(new Unit(9));
        Squad.RemoveUnitFromList(0);
        Assert.Equal(new[] { "Solider 2", "Solider 3", "Solider 4" }, Squad.GetUnits().Select(u => u.GetName()));

        // The first call steps every unit's sickness up to signs. The second steps infection down,
        // which the test expects to return true even though infection is already at none.
        Assert.True(Squad.SetStatuses(1, 0));
        Assert.True(Squad.SetStatuses(2, -1));
        Assert.All(Squad.GetAllUnitStatus(), s => Assert.Equal(Enums.Sickness.signs, s._sick));
        Assert.Equal(Enums.Infection.none, Squad.GetUnitStatus(2)._infec);

        // The provisions field is private, so the test reads it through reflection.
        int Provisions() => (int)typeof(Squad).GetField("provisions", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(Squad);
        // 90 plus 25 clamps to 100, and subtracting 130 clamps to 0. Both calls still return true.
        Assert.True(Squad.ChangeProvision(90) && Squad.ChangeProvision(25));
        Assert.Equal(100, Provisions());
        Assert.True(Squad.ChangeProvision(-130));
        Assert.Equal(0, Provisions());
    }

    [Fact]
    public void DieRollFollowsTheWeights()
    {
        Event.Option option = new Event.Option { chances = new float[] { 1, 1, 2 } };
        // Reseeding keeps the counts repeatable. Weights 1:1:2 over 4000 rolls should give about
        // 1000, 1000 and 2000.
        Random.InitState(3);
        int[] counts = new int[3];
        for (int i = 0; i < 4000; i++)
            counts[EventHandler.instance.DieRoll(option)]++;
        Assert.InRange(counts[0], 900, 1100);
        Assert.InRange(counts[1], 900, 1100);
        Assert.InRange(counts[2], 1900, 2100);

        // When every weight is zero, the roll gives index 0.
        option.chances = new float[] { 0, 0 };
        Assert.Equal(0, EventHandler.instance.DieRoll(option));
    }

    [Fact]
    public void EventLookUpsFindTheEventOrLogWhyNot()
    {
        EventList list = EventHandler.instance.eventList;
        Assert.StartsWith("Campaign 3", list.GetEvent("Campaign", 3).flavourText);
        // Campaign has events 0 to 3. Both failed look-ups return null and log why.
        Assert.Null(list.GetEvent("Campaign", 4));
        Assert.Contains("Event number too high", output.ToString());
        Assert.Null(list.GetEvent("Missing", 0));
        Assert.Contains("Did not find event list with name: Missing", output.ToString());

        // Bad names or numbers leave no event active and the panel hidden.
        EventHandler.instance.SetEvent("Missing");
        EventHandler.instance.SetSpecificEvent("Missing", 0);
        EventHandler.instance.SetSpecificEvent("Campaign", 9);
        Assert.False(EventHandler.instance.currentlyActiveEvent);
        Assert.False(EventHandler.instance.eventPanel.gameObject.activeSelf);
    }

    [Fact]
    public void HintNamesTheDirectionOfItsTarget()
    {
        // Each tile gets a child named fogOfWar before the Tile component is added.
        Tile At(float x, float z)
        {
            GameObject go = new GameObject("tile");
            new GameObject("fogOfWar").transform.SetParent(go.transform);
            go.transform.position = new Vector3(x, 0, z);
            return go.AddComponent<Tile>();
        }
        Hint hint = Hint.instance;
        hint.hintTarget = At(1, 1);
        hint.giveHint(At(0, 0));
        Assert.Equal("Target to NORTHEAST", hint.hint);
        hint.giveHint(At(2, 1));
        Assert.Equal("Target to SOUTHWEST", hint.hint);
        hint.giveHint(At(1, 0));
        Assert.Equal("Target to NORTH", hint.hint);
    }
}
