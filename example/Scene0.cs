// The host's part of the Unity engine: builds scene 0 as the editor would have laid it out, with the
// objects the scripts look up, their fields filled in as Unity's serializer would, blank
// placeholders for art, sounds and fonts, and plain placeholder event data.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using O = Enums.EventOutcomes;

public static class Scene0
{
    public static void Build()
    {
        // The camera starts at the same place and angle as CameraStartPosition below and carries
        // the MainCamera tag, which Unity's Camera.main looks for.
        GameObject camera = Make("Main Camera", null, typeof(Camera), typeof(AudioSource));
        camera.tag = "MainCamera";
        camera.transform.position = new Vector3(0, 1, -10);

        GameObject room = Make("Room", null, typeof(StartScreen), typeof(AmbientNoise));
        AmbientNoise ambient = room.GetComponent<AmbientNoise>();
        // The clips get names because the audio here prints the name of a clip that plays.
        ambient.clips = new[] { Clip("creak 1"), Clip("creak 2"), Clip("creak 3") };
        ambient.minTime = 2;
        ambient.maxTime = 6;
        // Empty markers that only carry a position and rotation: the start view, the squad screen
        // 3 units to the right turned 30 degrees about y, and the in-game view 3 up and tilted 60
        // degrees down.
        Place("CameraStartPosition", new Vector3(0, 1, -10), Quaternion.identity);
        Place("SquadSelectScreen", new Vector3(3, 1, -10), Quaternion.Euler(0, 30, 0));
        Place("CameraIngame", new Vector3(0, 3, -1), Quaternion.Euler(60, 0, 0));
        // It stands at (-20, 1, -20), outside the area between the generator's corners (-2, -8)
        // and (24, 16).
        Make("MonitorButton", null, typeof(MonitorButton), typeof(SphereCollider)).transform.position = new Vector3(-20, 1, -20);
        // Resume and New game are Text children of LoadScreen, so a command can find them by
        // caption while LoadScreen is active.
        GameObject loadScreen = Make("LoadScreen", room);
        Label("ResumeButton", loadScreen, "Resume");
        Label("NewGameButton", loadScreen, "New game");

        // The map: the head tile with the six lists its neighbours are drawn from.
        GameObject game = Make("Game", null, typeof(SceneGenerator));
        SceneGenerator generator = game.GetComponent<SceneGenerator>();
        generator.corners = new[] { new Vector2(-2, -8), new Vector2(24, 16) };
        generator.tiles = new System.Collections.Generic.List<Tile>();
        // The six lists are made after the head tile but passed to MakeTile now: each tile keeps
        // this same array, so filling it below reaches the head and every prefab alike.
        TileList[] lists = new TileList[6];
        Tile head = MakeTile("Tile", Enums.TileType.Jungle, game, generator, lists);
        head.gameObject.tag = "Respawn";
        for (int i = 0; i < 6; i++)
            lists[i] = head.gameObject.AddComponent<TileList>();
        // One prefab per tile type past the first enum value; as prefabs they leave the scene and
        // have no parent, and their copies keep pointing at the head's six lists because those lie
        // outside the copied hierarchy.
        GameObject[] tilePrefabs = Enum.GetValues<Enums.TileType>().Skip(1)
            .Select(t => Host.MakePrefab(MakeTile(t.ToString(), t, null, generator, lists).gameObject)).ToArray();
        // Every list offers the same prefabs.
        foreach (TileList list in lists)
            list.tileOptions = tilePrefabs;
        generator.head = head;

        GameObject soldiers = Make("Soldiers", null);
        soldiers.tag = "Soldiers";
        soldiers.transform.position = new Vector3(0, 0.093f, 0);
        for (int i = 0; i < 4; i++)
        {
            GameObject soldier = Make("Soldier" + i, soldiers);
            soldier.tag = "Soldier";
            // Four soldiers spread along x under Soldiers: 0.1 * i - 0.15 gives -0.15, -0.05, 0.05
            // and 0.15, centred on the parent.
            soldier.transform.localPosition = new Vector3(0.1f * i - 0.15f, 0, 0);
        }
        Make("SoliderGrav", null).transform.position = new Vector3(-20, 0, -25);

        GameObject victory = Make("VictoryCondition", null, typeof(ABCWinCondition));
        victory.tag = "VictoryCondition";
        generator.winc = victory.GetComponent<ABCWinCondition>();
        GameObject events = Make("EventList", null, typeof(EventList));
        events.tag = "EventList";
        events.GetComponent<EventList>().eventlists = EventData();

        GameObject panelObject = Make("EventPanel", null, typeof(EventPanel));
        panelObject.tag = "EventPanel";
        EventPanel panel = panelObject.GetComponent<EventPanel>();
        panel.flavorField = Label("Flavour", panelObject, "");
        // Four option slots: index i of optionButtons, optionTexts, dropdownObjects and
        // dropdownMenus all belong to Option i, whose Text and Dropdown are its children.
        panel.optionButtons = new GameObject[4];
        panel.optionTexts = new Text[4];
        panel.dropdownObjects = new GameObject[4];
        panel.dropdownMenus = new Dropdown[4];
        for (int i = 0; i < 4; i++)
        {
            panel.optionButtons[i] = Make("Option" + i, panelObject);
            panel.optionTexts[i] = Label("Text", panel.optionButtons[i], "");
            panel.dropdownObjects[i] = Make("Dropdown" + i, panel.optionButtons[i], typeof(Dropdown));
            panel.dropdownMenus[i] = panel.dropdownObjects[i].GetComponent<Dropdown>();
            // Each dropdown's caption is a child Text named Label.
            panel.dropdownMenus[i].captionText = Label("Label", panel.dropdownObjects[i], "");
        }
        // The Continue caption is itself the button object and carries the sound script.
        Label("ContinueButton", panelObject, "Continue").gameObject.AddComponent<PlayButtonSound>().buttonSound = Clip("click");
        panel.classIcons = Art(4);
        room.GetComponent<StartScreen>().eventPanel = panelObject;

        GameObject death = Make("SoldierDeath", null, typeof(SoldierDeathScreen));
        // The death text, with its {0} placeholder, and the Carry on button start inactive, so
        // neither can be found by caption, woken or updated until something activates them.
        Label("Text", death, "{0} did not make it.").gameObject.SetActive(false);
        GameObject deathButton = Make("CarryOnButton", death);
        Label("Label", deathButton, "Carry on");
        deathButton.SetActive(false);
        Label("GameOverScreen", null, "Game over");
        Make("Compass", null);

        GameObject gui = Make("GUI", null, typeof(SimpleGUI));
        gui.tag = "GUI";
        SimpleGUI simple = gui.GetComponent<SimpleGUI>();
        // Art(n) makes n blank sprites, so these arrays are 3, 2, 6 and 6 long.
        simple.dossierTemplate = Art(3);
        simple.buttonBackgrounds = Art(2);
        simple.personalPolaroid = Art(6);
        simple.tex = Art(6);
        simple.polaroid = new Sprite();
        simple.DossierGUI = new[] { new GUIContent(), new GUIContent(), new GUIContent() };
        simple.polariodGUI = new GUIContent();
        simple.typewritter = new Font();
        simple.handwritten = new Font();
        simple.buttonClick = Clip("click");
        simple.dossierPageSwitch = Clip("page");

        // The squad picker: six soldiers to choose from, the card template and four slots.
        GameObject select = Make("SquadSelect", null, typeof(Squadpicker));
        Squadpicker picker = select.GetComponent<Squadpicker>();
        picker.availUnits = Enumerable.Range(1, 6).Select(MakeUnit).ToArray();
        GameObject scroll = Make("ScrollView", select);
        // The scroll view's corner is at (100, 900) and its rect 400 by 800; the cast on the next
        // line works because Make gives every object a RectTransform.
        scroll.transform.position = new Vector3(100, 900, 0);
        ((RectTransform)scroll.transform).rect = new Rect(0, 0, 400, 800);
        picker.scrollview = scroll;
        picker.unitButtonPrefab = Host.MakePrefab(Card("Card", null));
        // Unlike the card template, the slots stay in the scene under SquadSelect, so commands can
        // find, click and drag them.
        picker.currSquadButtons = Enumerable.Range(0, 4).Select(i => Card("Slot" + i, select)).ToArray();
        for (int i = 0; i < 4; i++)
            picker.currSquadButtons[i].transform.position = new Vector3(1400, 900 - 220 * i, 0);
        Label("StartButton", select, "Start").gameObject.AddComponent<PlayButtonSound>().buttonSound = Clip("click");

        GameObject side = Make("SidePanel", null);
        for (int i = 0; i < 4; i++)
        {
            // Four side displays, each with empty Name, Health and Morale texts and a class image.
            GameObject display = Make("SoldierDisplay" + i, side, typeof(unitPanel));
            display.tag = "SoldierDisplay";
            display.GetComponent<unitPanel>().classImages = Art(4);
            Label("Name", display, "");
            Label("Health", display, "");
            Label("Morale", display, "");
            Make("ClassImage", display, typeof(Image));
        }

        // A UI image sits under a canvas, so Hint is no root object and is not kept through a load.
        GameObject hint = Make("Hint", Make("Canvas", null, typeof(Canvas)), typeof(Image), typeof(Hint));
        // Hint's text is the Text under Panel, a child of Hint itself.
        hint.GetComponent<Hint>().text = Label("Text", Make("Panel", hint), "");

        Make("SoundHandler", null, typeof(SoundHandler));
        // SaveLoad is handed the squad picker as its SoldierList.
        Make("SaveLoad", null, typeof(SaveLoad)).GetComponent<SaveLoad>().SoldierList = picker;
        Make("Squad", null, typeof(Squad));
        Make("EventHandler", null, typeof(EventHandler));
        Make("CombatStandin", null, typeof(CombatStandin));

        GameObject map = Make("MapCanvas", null, typeof(Canvas));
        ((RectTransform)map.transform).rect = new Rect(0, 0, 500, 500);
        MapGenerator mapGenerator = Make("MapGenerator", null, typeof(MapGenerator)).GetComponent<MapGenerator>();
        mapGenerator.sG = generator;
        mapGenerator.canvas = map.GetComponent<Canvas>();
        // The icons follow tileTypes one for one: mapPoints[i] is the icon prefab for
        // tileTypes[i], named after the type, and as with the tile prefabs the first enum value is
        // left out.
        mapGenerator.tileTypes = Enum.GetValues<Enums.TileType>().Skip(1).ToArray();
        mapGenerator.mapPoints = mapGenerator.tileTypes
            .Select(t => Host.MakePrefab(Make(t + "Icon", null, typeof(Image))).GetComponent<Image>()).ToArray();
    }

    /// <summary>
    /// Every object gets a RectTransform, whether or not it is UI, which the RectTransform casts in
    /// Build rely on; a null parent leaves the object at the root.
    /// </summary>
    static GameObject Make(string name, GameObject parent, params Type[] components)
    {
        GameObject go = new GameObject(name, components.Prepend(typeof(RectTransform)).ToArray());
        if (parent != null)
            go.transform.SetParent(parent.transform);
        return go;
    }

    static void Place(string name, Vector3 position, Quaternion rotation)
    {
        GameObject go = Make(name, null);
        go.transform.position = position;
        go.transform.rotation = rotation;
    }

    static Text Label(string name, GameObject parent, string text)
    {
        // A child object whose Text shows the given caption; the Text is returned so callers can
        // keep it or reach its object.
        Text label = Make(name, parent, typeof(Text)).GetComponent<Text>();
        label.text = text;
        return label;
    }

    static Sprite[] Art(int count)
    {
        return Enumerable.Range(0, count).Select(i => new Sprite()).ToArray();
    }

    static AudioClip Clip(string name)
    {
        // Each clip carries only a name, which is what the audio prints when it plays.
        return new AudioClip { name = name };
    }

    static Tile MakeTile(string name, Enums.TileType type, GameObject parent, SceneGenerator generator, TileList[] lists)
    {
        // Each tile has a collider, a renderer, a looping ambience source with its own named clip
        // and a fogOfWar child; all tiles share the generator and the one lists array.
        GameObject go = Make(name, parent, typeof(SphereCollider), typeof(Renderer), typeof(AudioSource), typeof(Tile));
        Make("fogOfWar", go);
        Tile tile = go.GetComponent<Tile>();
        tile.type = type;
        tile.scene = generator;
        tile.possibilities = lists;
        tile.ambienceAudioSource = go.GetComponent<AudioSource>();
        tile.ambienceAudioSource.clip = Clip(name + " ambience");
        tile.ambienceAudioSource.loop = true;
        tile.movementClip = Clip("footsteps");
        tile.radioStatic = Clip("radio static");
        tile.radioVoice = Clip("radio voice");
        return tile;
    }

    static GameObject Card(string name, GameObject parent)
    {
        GameObject card = Make(name, parent, typeof(SquadButton));
        SquadButton button = card.GetComponent<SquadButton>();
        // _name and _class are private, so they are set by reflection as Unity's serializer would
        // from the scene.
        Set(button, "_name", Label("Name", card, ""));
        Set(button, "_class", Label("Class", card, ""));
        button.polaroidTemplate = new Sprite();
        button.buttonBackgrounds = new Sprite();
        button.dossierTemplate = Art(3);
        button.typewritter = new Font();
        button.handwritten = new Font();
        return card;
    }

    static Unit MakeUnit(int number)
    {
        Unit unit = new Unit(number);
        // Classes cycle through the first four SoldierClass values: unit 1 gets value 0, unit 4
        // value 3 and unit 5 value 0 again; even numbers are Married, so unit 2 is Married and
        // unit 3 Single.
        Set(unit, "_class", (Enums.SoldierClass)((number - 1) % 4));
        Set(unit, "_civilStatus", number % 2 == 0 ? "Married" : "Single");
        Set(unit, "_profession", "Profession " + number);
        Set(unit, "_militaryHistory", "Service record " + number);
        Set(unit, "_background", "Background " + number);
        Set(unit, "_picture", new Texture2D());
        return unit;
    }

    // What Unity's serializer does for a private [SerializeField] field.
    static void Set(object target, string field, object value)
    {
        // With these flags GetField finds private fields declared on the object's runtime type,
        // not private ones of a base class; the value must fit the field's type or SetValue
        // throws.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }

    static EventList.eList[] EventData()
    {
        // Four named lists: Campaign, whose events are numbered 0 to 3, then General Events,
        // Mental Events and Test.
        return new[]
        {
            List("Campaign",
                Ev("Campaign 0: the squad is dropped at the edge of the jungle.", false,
                    Opt("Dig in and wait", false, Roll(1, "The squad waits for nightfall.", (O.NoOutcome, 0))),
                    Opt("Send a scout", true, Roll(1, "{1} twists an ankle.", (O.SelectedUnitHealthChange, -10)),
                        Roll(1, "{1} falls into a pit.", (O.SelectedUnitHealthChange, -40)))),
                Ev("Campaign 1: a burnt-out village.", false,
                    Opt("Search the huts", true, Roll(3, "{1} finds a letter from home.", (O.UnitMoraleChange, 10)),
                        Roll(1, "{1} trips a wire.", (O.UnitHealthChange, -50))),
                    Opt("Move on", false, Roll(1, "The squad's spirits sink.", (O.SquadMoraleChange, -10)))),
                Ev("Campaign 2: the river crossing.", false,
                    Opt("Wade across", false, Roll(2, "Everyone makes it across.", (O.NoOutcome, 0)),
                        Roll(1, "The current drags a soldier under.", (O.RandomUnitHealthChange, -30)))),
                Ev("Campaign 3: the extraction point. The helicopter is waiting.", false,
                    Opt("Board the helicopter", false, Roll(1, "The squad flies home.", (O.SquadMoraleChange, 20))))),
            List("General Events",
                Ev("Leeches cover {0}.", true,
                    Opt("Burn them off", false, Roll(1, "{0} grits their teeth.", (O.RandomUnitHealthChange, -5))),
                    Opt("Leave them", false, Roll(1, "{0} grows weak and the squad worries.", (O.SquadMoraleChange, -15)))),
                Ev("Shots ring out from the treeline.", false,
                    Opt("Draw their fire", true, Roll(1, "{1} is hit drawing their fire.", (O.UnitHealthChange, -60))),
                    Opt("Keep watch all night", true, Roll(1, "{1} stares into the dark until dawn.", (O.UnitMoraleChange, -100))))),
            List("Mental Events",
                Ev("{0} sits down in the mud and will not move.", true,
                    Opt("Talk to them", false, Roll(1, "{0} gets up, slowly.", (O.NoOutcome, 0))))),
            List("Test",
                Ev("Test event for {0}.", true,
                    Opt("OK", false, Roll(1, "Test done.", (O.NoOutcome, 0))))),
        };
    }

    static EventList.eList List(string name, params Event[] events)
    {
        return new EventList.eList { ListName = name, events = events };
    }

    static Event Ev(string text, bool takesRandomUnit, params Event.Option[] options)
    {
        // eventName and flavourText get the same text.
        return new Event { eventName = text, flavourText = text, takesRandomUnit = takesRandomUnit, options = options };
    }

    static Event.Option Opt(string text, bool needsUnit, params (float chance, string result, Event.Option.outcome outcome)[] rolls)
    {
        // The three arrays run in parallel: index i of chances, resultFlavourText and outcomes
        // describe roll i, so Send a scout gets chances [1, 1], two result texts and two outcomes.
        return new Event.Option
        {
            optionText = text,
            needsUnitAssinging = needsUnit,
            chances = rolls.Select(r => r.chance).ToArray(),
            resultFlavourText = rolls.Select(r => r.result).ToArray(),
            outcomes = rolls.Select(r => r.outcome).ToArray(),
        };
    }

    static (float, string, Event.Option.outcome) Roll(float chance, string result, params (O what, int amount)[] effects)
    {
        // Each effect pair is split into two parallel arrays: (SelectedUnitHealthChange, -10)
        // gives outcomes [SelectedUnitHealthChange] and amount [-10].
        return (chance, result, new Event.Option.outcome { outcomes = effects.Select(e => e.what).ToArray(), amount = effects.Select(e => e.amount).ToArray() });
    }
}
