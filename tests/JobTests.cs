/*
 * Plays the game as a player would: each test sends typed commands through Run (click, drag, send,
 * gui, key, pick, frames) and then checks scene objects, the text Show returns, the captured
 * output and the prefs file. StartGame and AnswerTheEvent bring most tests to the map with the
 * opening Campaign 0 event answered, since map clicks are ignored while an event is open.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// One test for each thing a player can do, through the scene the example builds and typed commands.
public class JobTests : Play
{
    static StartScreen Room { get { return Find<StartScreen>("Room"); } }
    static EventPanel Panel { get { return EventHandler.instance.eventPanel; } }

    /// <summary>
    /// The 0.01 tolerance absorbs float error in generated positions, and First throws if no tile
    /// lies there; (0, 1.07) is the north neighbour of the head tile.
    /// </summary>
    static Tile TileAt(float x, float z)
    {
        return SceneGenerator.instance.tiles.First(t => Vector3.Distance(t.transform.position, new Vector3(x, 0, z)) < 0.01f);
    }

    [Fact]
    public void MonitorLeadsToTheSquadPicker()
    {
        // 80 frames let the camera settle on the squad picker, which is then checked to within
        // 0.05.
        Run("click MonitorButton", "frames 80");
        Assert.Equal(1, Room.status);
        Assert.True(Vector3.Distance(Camera.main.transform.position, GameObject.Find("SquadSelectScreen").transform.position) < 0.05f);
        Assert.Equal(6, Regex.Matches(Show(), "Name: Solider").Count);
    }

    [Fact]
    public void DraggedCardsFillTheSquadAndStartNeedsAFullOne()
    {
        Run("click MonitorButton", "frames 80");
        // Long drags to the right add soldiers 1 to 3; the short drag of soldier 5 leaves it out,
        // so with three members no Start button exists and status stays 1.
        for (int i = 1; i <= 3; i++)
            Run("drag \"Solider " + i + "\" 1000 0");
        Run("drag \"Solider 5\" 100 0", "frames 1", "send Start StartGame");
        Assert.Contains("nothing on screen called Start", output.ToString());
        Assert.Equal(1, Room.status);
        Run("drag \"Solider 4\" 1000 0", "frames 1");
        Assert.Equal(new[] { "Solider 1", "Solider 2", "Solider 3", "Solider 4" }, Squad.units.Select(u => u.GetName()));
        Assert.NotNull(GameObject.Find("StartButton"));
        // Slots count from 0, so Slot1 holds the second soldier.
        Assert.Equal("Solider 2", Find<SquadButton>("Slot1").unit.GetName());

        // Dragging a member back to the left removes it, and the Start button goes along with the
        // fourth member.
        Run("drag \"Solider 2\" -1000 0", "frames 1");
        Assert.Equal(3, Squad.GetSize());
        Assert.Null(GameObject.Find("StartButton"));
        Assert.Equal(6, Regex.Matches(Show(), "Name: Solider").Count);
    }

    [Fact]
    public void CardDossierShowsItsTabs()
    {
        Run("click MonitorButton", "frames 80", "send \"Solider 1\" DisplayDossier", "frames 1");
        Assert.Contains("[box] Name: Solider 1", Show());
        Assert.Contains("Civil status: Single", Show());
        // Tabs are chosen by their label; Escape closes the dossier.
        Run("gui Background:", "frames 1");
        Assert.Contains("[box] Background: Background 1", Show());
        Run("key Escape", "frames 1");
        Assert.DoesNotContain("[box]", Show());
    }

    [Fact]
    public void StartingBuildsTheMapAndTheCampaign()
    {
        StartGame();
        SceneGenerator generator = SceneGenerator.instance;
        // The seed is kept in PlayerPrefs so that a restart rebuilds the same map.
        Assert.Equal(generator.seed, PlayerPrefs.GetInt("Seed"));
        Assert.True(generator.tiles.Count > 500);
        Tile[] objectives = EventHandler.instance.winCondition.tiles;
        Assert.Equal(4, objectives.Distinct().Count(t => t != null));
        Assert.Same(objectives[1], Hint.instance.hintTarget);
        Assert.True(generator.head.current);
        Assert.Contains("Name: Solider 4", Show());
        Assert.StartsWith("Campaign 0", Panel.flavorField.text);
    }

    [Fact]
    public void ClickingANeighbourMovesThere()
    {
        StartGame();
        AnswerTheEvent();
        Tile head = SceneGenerator.instance.head, north = TileAt(0, 1.07f);
        // Pointing the hint at north makes arriving there advance it to objective index 2.
        Hint.instance.hintTarget = north;
        Run("click 0 1.07");
        Assert.True(north.current);
        Assert.False(head.current);
        Assert.DoesNotContain(head.FindAdjacent(), t => t != null && t.clickable);
        Assert.Same(EventHandler.instance.winCondition.tiles[2], Hint.instance.hintTarget);
        Assert.Matches("^(\\*Static noise\\*|Target to (NORTH|SOUTH)(EAST|WEST)?)$", Hint.instance.hint);
        // The new tile is saved as its index in the generator's tile list.
        Assert.Contains("TileCurrent=" + SceneGenerator.instance.tiles.IndexOf(north), File.ReadAllText(prefs));
        NoExceptions();
    }

    [Fact]
    public void NoMoveWhileAnEventADossierOrTheDeathScreenIsOpen()
    {
        StartGame();
        Tile north = TileAt(0, 1.07f);
        // The opening Campaign 0 event is still open, so this click must not move the squad.
        Run("click 0 1.07");
        Assert.False(north.current);
        AnswerTheEvent();
        // An open dossier blocks the click; after X closes it, the death screen flag alone blocks
        // the next one.
        Run("send GUI displayDossier 0", "click 0 1.07");
        Assert.False(north.current);
        Run("gui X", "frames 1");
        SoldierDeathScreen.instance.currActive = true;
        Run("click 0 1.07");
        Assert.False(north.current);
    }

    [Fact]
    public void ArrivingRevealsTheRingAndFiresTheObjectiveEvent()
    {
        StartGame();
        AnswerTheEvent();
        Run("click 0 1.07", "frames 60");
        Tile north = TileAt(0, 1.07f);
        Assert.True(north.visited);
        Assert.All(north.FindAdjacent().Where(t => t != null && t != SceneGenerator.instance.head), t => Assert.True(t.clickable && t.revealed));
        // Arrival may roll one of two events; if it does, the event is answered before going on.
        if (EventHandler.instance.currentlyActiveEvent)
        {
            Assert.Matches("^(Leeches cover|Shots ring out)", Panel.flavorField.text);
            AnswerTheEvent();
        }
        // Moves the squad onto objective 1 by flags alone, so 200 frames later Campaign 1 must be
        // showing.
        north.current = false;
        EventHandler.instance.winCondition.tiles[1].current = true;
        Run("frames 200");
        Assert.StartsWith("Campaign 1", Panel.flavorField.text);
    }

    [Fact]
    public void AnEventTakesARandomSoldierAndRollsItsOutcome()
    {
        StartGame();
        AnswerTheEvent();
        EventHandler.instance.SetSpecificEvent("General Events", 0);
        string named = Panel.randomUnit.GetName();
        Assert.Equal("Leeches cover " + named + ".", Panel.flavorField.text);
        // With a dossier open the choice is ignored, and the health total stays at 400.
        Run("send GUI displayDossier 0", "send \"Burn them off\" SetButtonChoice 0");
        Assert.Equal(400, Squad.units.Sum(u => u.GetHealth()));
        // With the dossier closed, burning costs 5 health in all: 400 becomes 395.
        Run("gui X", "send \"Burn them off\" SetButtonChoice 0");
        Assert.Equal(named + " grits their teeth.", Panel.flavorField.text);
        Assert.Equal(395, Squad.units.Sum(u => u.GetHealth()));
        // One frame later the choice buttons are gone, so a repeat send finds nothing and health
        // stays at 395.
        Run("frames 1", "send \"Burn them off\" SetButtonChoice 0");
        Assert.Contains("nothing on screen called Burn them off", output.ToString());
        Assert.Equal(395, Squad.units.Sum(u => u.GetHealth()));
        Assert.Contains("ContinueButton: Continue", Show());
        EventHandler.instance.SetSpecificEvent("General Events", 0);
        Run("send \"Leave them\" SetButtonChoice 1");
        Assert.All(Squad.units, u => Assert.Equal(85, u.GetMoral()));
        NoExceptions();
    }

    [Fact]
    public void DebugKeyQueuesATestEventForTheFirstSoldier()
    {
        StartGame();
        AnswerTheEvent();
        Run("key Alpha1");
        EventHandler.instance.SetEvent("General Events");
        Assert.Equal("Test event for Solider 1.", Panel.flavorField.text);
        // Showing the queued event empties the queue.
        Assert.False(EventHandler.instance.hasQueuedEvent);
    }

    [Fact]
    public void ADeadSoldierLeavesAGraveAndIsNamedOnce()
    {
        StartGame();
        AnswerTheEvent();
        KillThroughAnEvent(0);
        // The others keep their order; the dead soldier's object goes and a grave clone appears.
        Assert.Equal(new[] { "Solider 2", "Solider 3", "Solider 4" }, Squad.units.Select(u => u.GetName()));
        Assert.Null(GameObject.Find("Soldier0"));
        Assert.NotNull(GameObject.Find("SoliderGrav(Clone)"));
        Assert.Contains("SoldierHealth0=0", File.ReadAllText(prefs));

        Run("frames 1", "send Continue FinishEvent");
        // Finishing the event with Continue brings up the death screen, which names the soldier
        // once.
        Assert.Equal("Solider 1 did not make it.", SoldierDeathScreen.instance.transform.Find("Text").GetComponent<UnityEngine.UI.Text>().text);
        Run("send \"Carry on\" FinishUnitDisplay");
        Assert.False(SoldierDeathScreen.instance.currActive);
        Assert.False(EventHandler.instance.currentlyActiveEvent);
        NoExceptions();
    }

    [Fact]
    public void AnEmptySquadEndsTheRun()
    {
        StartGame();
        AnswerTheEvent();
        foreach (Unit u in Squad.units.Skip(1).ToArray())
            u.ChangeHealth(-100);
        KillThroughAnEvent(0);
        Run("frames 1", "send Continue FinishEvent");
        for (int i = 0; i < 4; i++)
            Run("send \"Carry on\" FinishUnitDisplay");
        Assert.NotNull(GameObject.Find("GameOverScreen"));
        Assert.Equal(0, PlayerPrefs.GetInt("Playing"));
        Assert.Equal(0, Room.status);
        Assert.Single(SceneGenerator.instance.tiles, t => t != null);
    }

    [Fact]
    public void TheLastObjectiveEndsTheCampaign()
    {
        StartGame();
        GameObject oldRoom = GameObject.Find("Room");
        EventHandler.instance.SetSpecificEvent("Campaign", 3);
        AnswerTheEvent();
        Run("frames 1");
        // Assert.Null would see a live reference, but the stub's == makes a destroyed object equal
        // null, so this checks that the room was destroyed.
        Assert.True(oldRoom == null);
        Assert.Equal(0, Room.status);
        Assert.Equal(0, Squad.GetSize());
        Assert.Contains("Playing=0", File.ReadAllText(prefs));
    }

    [Fact]
    public void ARestartResumesTheSameMapAndSoldiers()
    {
        StartGame();
        // 30 health off unit 1 and 40 morale off unit 2 must come back after the restart as 70 and
        // 60.
        Squad.GetUnit(1).ChangeHealth(-30);
        Squad.GetUnit(2).ChangeMoral(-40);
        AnswerTheEvent();
        Run("click 0 1.07", "frames 60");
        int seed = SceneGenerator.instance.seed, count = SceneGenerator.instance.tiles.Count;

        // Booting again from the same prefs file makes the monitor lead to the load screen, status
        // 4, rather than to the picker.
        Program.Boot(prefs);
        Run("click MonitorButton", "frames 80");
        Assert.Equal(4, Room.status);
        Assert.NotNull(GameObject.Find("LoadScreen"));
        Run("send Resume LoadGame", "frames 1");
        Assert.Equal(seed, SceneGenerator.instance.seed);
        Assert.Equal(count, SceneGenerator.instance.tiles.Count);
        Assert.True(TileAt(0, 1.07f).current && SceneGenerator.instance.head.visited);
        Assert.True(SceneGenerator.instance.head.revealed);
        Assert.Equal(new[] { 100, 70, 100, 100 }, Squad.units.Select(u => u.GetHealth()));
        Assert.Equal(60, Squad.GetUnit(2).GetMoral());
        Assert.Equal(2, Room.status);

        Program.Boot(prefs);
        Run("click MonitorButton", "frames 80", "send \"New game\" Reset", "send \"New game\" SetStatus 1", "frames 80");
        Assert.Equal(1, Room.status);
        Assert.NotNull(GameObject.Find("SquadSelect"));
        Assert.Null(GameObject.Find("LoadScreen"));
        Assert.Contains("Playing=0", File.ReadAllText(prefs));
        Assert.Contains("TileCurrent=0", File.ReadAllText(prefs));
    }

    [Fact]
    public void InGameDossierPagesThroughTheSquad()
    {
        StartGame();
        AnswerTheEvent();
        Run("send GUI displayDossier 1", "frames 1");
        Assert.Contains("[box] Name: Solider 2", Show());
        Assert.Contains(" Moral: Confident", Show());
        Run("gui \"Medical History\"", "frames 1");
        Assert.Contains("sound: page", output.ToString());
        Assert.DoesNotContain("[box] Name", Show());
        Run("gui Overview", "key RightArrow", "frames 1");
        Assert.Contains("[box] Name: Solider 3", Show());
        // From Solider 3 at index 2, the button and two LeftArrow presses step back to 1, then 0,
        // then wrap to 3, Solider 4; Next> then wraps from 3 to 0.
        Run("gui <Previous", "key LeftArrow", "key LeftArrow", "frames 1");
        Assert.Contains("[box] Name: Solider 4", Show());
        Run("gui Next>", "frames 1");
        Assert.Contains("[box] Name: Solider 1", Show());
        Run("key Escape", "frames 1");
        Assert.DoesNotContain("[box]", Show());
    }

    [Fact]
    public void SquadDeathKeyEndsInGameOver()
    {
        StartGame();
        GameObject oldRoom = GameObject.Find("Room");
        // UpArrow wipes out the squad, which must end the run the same way the last objective
        // does.
        Run("key UpArrow");
        Assert.Equal(0, Squad.GetSize());
        Assert.True(oldRoom == null);
        Assert.Equal(0, Room.status);
    }

    [Fact]
    public void SidePanelShowsEachSoldiersWords()
    {
        StartGame();
        // Health 50 and morale 40 on the third soldier must read Wounded and Depressed after a
        // frame, and its Sharpshooter class picks that enum's sprite.
        Squad.GetUnit(2).ChangeHealth(-50);
        Squad.GetUnit(2).ChangeMoral(-60);
        Run("frames 1");
        Transform display = GameObject.Find("SoldierDisplay2").transform;
        Assert.Equal("Solider 3", display.Find("Name").GetComponent<UnityEngine.UI.Text>().text);
        Assert.Equal("Wounded", display.Find("Health").GetComponent<UnityEngine.UI.Text>().text);
        Assert.Equal("Depressed", display.Find("Morale").GetComponent<UnityEngine.UI.Text>().text);
        unitPanel panel = display.GetComponent<unitPanel>();
        Assert.Same(panel.classImages[(int)Enums.SoldierClass.Sharpshooter], panel.classImage.sprite);
    }

    [Fact]
    public void RadioHintHidesWhileAnEventIsOpen()
    {
        StartGame();
        Assert.Null(GameObject.Find("Panel"));
        AnswerTheEvent();
        Run("frames 1");
        Assert.Contains("Text: *Static noise*", Show());
        EventHandler.instance.SetEvent("General Events");
        Run("frames 1");
        Assert.Null(GameObject.Find("Panel"));
        Assert.False(Hint.instance.GetComponent<UnityEngine.UI.Image>().enabled);
    }

    [Fact]
    public void CombatRollsAndHurtsTheSquad()
    {
        StartGame();
        AnswerTheEvent();
        Run("send CombatStandin initCombat", "frames 1");
        Assert.Contains("[box] \n Combat is inbound! Choose your combat strategy", Show());
        Assert.Contains("[button] Flank!", Show());
        Run("gui Defend!", "frames 1");
        // Either roll is accepted; afterwards the squad must have lost health or kept full morale.
        Assert.Matches("\\[box\\] You (rekt em, and squad took light|got rekt, and squad took heavy) damage", Show());
        Assert.True(Squad.units.Sum(u => u.GetHealth()) < 400 || Squad.units.All(u => u.GetMoral() == 100));
        Run("gui Continue", "frames 1");
        Assert.DoesNotContain("[box]", Show());
    }

    [Fact]
    public void MapIconsLandScaledOnTheCanvas()
    {
        // The canvas is put at a known place so the icon's local position is fixed: a river at
        // (11, 0, 4) must land at (250, 250, 0).
        GameObject.Find("MapCanvas").transform.position = new Vector3(0, 1.5f, 3);
        Find<MapGenerator>("MapGenerator").GenerateMapPoint(Enums.TileType.River, new Vector3(11, 0, 4));
        GameObject icon = GameObject.Find("RiverIcon(Clone)");
        Assert.Same(GameObject.Find("MapCanvas").transform, icon.transform.parent);
        // Compared as text, since this Vector3 has no == and struct Equals needs exact floats; two
        // decimals absorb rounding.
        Assert.Equal(new Vector3(250, 250, 0).ToString(), icon.transform.localPosition.ToString());
    }

    [Fact]
    public void SoundsPlayForRoomButtonsAndTiles()
    {
        // 400 idle frames must be enough for the room to creak at least once.
        Run("frames 400");
        Assert.Matches("sound: creak \\d at", output.ToString());
        PickSquad();
        // With loop set, the Start button's click is logged with (loop); a plain click must appear
        // in the log as well.
        Find<PlayButtonSound>("StartButton").loop = true;
        Run("send Start PlaySound", "send Start StartGame", "frames 5");
        AnswerTheEvent();
        Run("click 0 1.07");
        string log = output.ToString();
        Assert.Contains("sound: click (loop)", log);
        Assert.Matches("sound: click\\r?\\n", log);
        Assert.Matches("sound: \\w+ ambience \\(loop\\)", log);
        // Footsteps are logged at the clicked tile's world position, in two-decimal form.
        Assert.Contains("sound: footsteps at (0.00, 0.00, 1.07)", log);
    }

    [Fact]
    public void DebugKeyGKillsEverySoldier()
    {
        // G is pressed after the squad is picked, without StartGame.
        PickSquad();
        Run("key G");
        Assert.Equal(0, Squad.GetSize());
        NoExceptions();
    }
}
