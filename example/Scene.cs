// The scene the scripts expect, as a Unity scene would hold it: the objects, their components and
// their inspector values. Lists indexed by language have three entries: 0 and 1 English, 2 German.
using System.Collections.Generic;
using UnityEngine;
using GameScreen = ShellPlayback.GameScreen;

/// <summary>
/// RegisterPrefabs must run before the scene loads, and Build is the scene builder the engine
/// calls; every object, component and inspector value is set in code here.
/// </summary>
public static class Scene
{
    /// <summary>
    /// English fills both index 0 and index 1, so both English variants show the same text and
    /// German sits at index 2.
    /// </summary>
    static List<string> Say(string en, string de) { return new List<string> { en, en, de }; }
    /// <summary>
    /// Keeps the strings in the given order; with three strings it gives one entry per language
    /// index, and with one it gives a single-line list.
    /// </summary>
    static List<string> Words(params string[] w) { return new List<string>(w); }
    static Texture2D Tex(string name) { return new Texture2D(name); }
    /// <summary>
    /// One texture per language in index order, so Texs("Controls") gives ControlsIreland,
    /// ControlsBritain and ControlsDeutschland at 0, 1 and 2.
    /// </summary>
    static List<Texture> Texs(string name) { return new List<Texture> { Tex(name + "Ireland"), Tex(name + "Britain"), Tex(name + "Deutschland") }; }

    /// <summary>A new object at x, y, z: in the world, or in the parent's space when it has one.</summary>
    static GameObject Make(string name, float x, float y, float z, GameObject parent = null)
    {
        GameObject go = new GameObject(name);
        // The parent is set before the position, so x, y, z are taken in the parent's space;
        // without a parent, local and world space are the same.
        if (parent != null) go.transform.parent = parent.transform;
        go.transform.localPosition = new Vector3(x, y, z);
        // Rotation is reset to identity; callers that need a heading set it after Make returns.
        go.transform.localRotation = Quaternion.identity;
        return go;
    }

    static BoxCollider Box(GameObject go, float sx, float sy, float sz, bool trigger)
    {
        BoxCollider b = go.AddComponent<BoxCollider>();
        b.size = new Vector3(sx, sy, sz);
        // A trigger box is lifted by half its height so its bottom sits at the object's origin on
        // the floor: a 2.5 high spot spans y 0 to 2.5. A solid box stays centred on its object.
        b.center = new Vector3(0, trigger ? sy / 2 : 0, 0);
        b.isTrigger = trigger;
        return b;
    }

    /// <summary>A trigger volume across the corridor, 2 deep, around z; spots stand 3 apart, so
    /// the player never stands in two.</summary>
    static GameObject Spot(string name, float z)
    {
        // At x 0.5 and 5 wide, a spot spans x -2 to 3, the width of the walking lane, and z from z
        // - 1 to z + 1.
        GameObject go = Make(name, 0.5f, 0, z);
        Box(go, 5, 2.5f, 2, true);
        return go;
    }

    static InteractionMessages Messages(string error, string success)
    {
        // A null message becomes an empty list and any other becomes a one-line list; Informatives
        // is always empty.
        return new InteractionMessages { Errors = error == null ? new List<string>() : Words(error), Successes = success == null ? new List<string>() : Words(success), Informatives = new List<string>() };
    }

    static Inventory Items(int capacity, params string[] names)
    {
        // Every item starts at condition 10 and every inventory has a weight limit of 10; with no
        // names the inventory starts empty.
        Inventory inv = new Inventory { MaxNumberOfItems = capacity, WeightLimit = 10 };
        foreach (string n in names) inv.Items.Add(new InventoryItem { Name = n, Condition = 10 });
        return inv;
    }

    static BottomBar Bar(List<string> left, GameScreen goLeft, List<string> right, GameScreen goRight)
    {
        return new BottomBar { LTitle = left, GoLeft = goLeft, RTitle = right, GoRight = goRight };
    }

    static ScreenItem Item(GameScreen screen, List<string> name, string image, List<string> description)
    {
        // The same image is used for all three languages.
        return new ScreenItem { Screen = screen, Name = name, Image = new List<Texture> { Tex(image), Tex(image), Tex(image) }, Description = description };
    }

    static T Screen<T>(string name, GameScreen screen, List<string> title) where T : GenericScreen
    {
        // Each screen gets its own GameObject, with empty styles and an empty item list so those
        // fields are not null before items are added.
        T s = new GameObject(name).AddComponent<T>();
        s.ThisScreen = screen;
        s.ScreenTitle = title;
        s.ItemEmptyStyle = new GUIStyle();
        s.ItemSelectedStyle = new GUIStyle();
        s.ScreenItems = new List<ScreenItem>();
        return s;
    }

    public static void RegisterPrefabs()
    {
        // The two avatars differ only in name and spoken colour.
        Resources.Register("Avatar100", Engine.BuildPrefab(() => Avatar("Avatar100", new Color(1f, 0.85f, 0.6f))));
        Resources.Register("Avatar200", Engine.BuildPrefab(() => Avatar("Avatar200", new Color(0.7f, 1f, 0.7f))));
    }

    /// <summary>A player character. It waits off stage as an NPC until a spawner makes a player
    /// of a copy.</summary>
    static GameObject Avatar(string name, Color spoken)
    {
        // z -60 lies beyond the floor, which spans z -15 to 65; yaw 180 faces down the corridor
        // towards the interview room.
        TP_Controller controller = Character(name, 0, -60, 180, spoken);
        GameObject a = controller.gameObject;
        // The motor drives the same Animator that Character added.
        a.AddComponent<TP_Motor>().animator = a.GetComponent<Animator>();
        a.AddComponent<TP_Animator>();
        a.AddComponent<NetworkView>();
        a.AddComponent<InventoryScript>().Inventory = Items(9);
        Vision vision = a.AddComponent<Vision>();
        vision.OffsetX = 0;
        vision.VisionSettings = new VisionSettings();
        GameObject body = Make("Body", 0, 1, 0, a);
        // The body carries the PlayerMesh tag and is the controller's avatar mesh.
        body.tag = "PlayerMesh";
        body.AddComponent<Renderer>();
        controller.MyAvatar = body;
        GameObject head = Make("Head", 0, 1.6f, 0, a);
        // Vision looks from the head, 1.6 above the feet; the camera stands at the same height.
        vision.FromPoint = head.transform;
        GameObject eye = Make("Camera", 0, 1.6f, 0, a);
        Camera camera = eye.AddComponent<Camera>();
        FP_Camera fp = eye.AddComponent<FP_Camera>();
        fp.TargetLookAt = head.transform;
        fp.MyCamera = camera;
        fp.CharacterController = a.GetComponent<CharacterController>();
        eye.AddComponent<TP_Camera>();
        // The avatar's listener is added disabled, while the splash camera's listener stays
        // enabled.
        eye.AddComponent<AudioListener>().enabled = false;
        return a;
    }

    /// <summary>The interviewers come first, so their talk trigger updates before the managers
    /// (Unity leaves that order to the scene).</summary>
    public static void Build()
    {
        Interview();
        Shell();
        World();
    }

    static void Shell()
    {
        // One object carries every manager, so they share a single GameObject.
        GameObject manager = new GameObject("GameManager");
        manager.AddComponent<GameSettings>();
        manager.AddComponent<InterfaceStrings>();
        manager.AddComponent<PlayerDatabase>().NpcBotNames = Words("Zeya", "Grace");
        GameManager gm = manager.AddComponent<GameManager>();
        gm.ShellOptions = new ShellOptions { IsAMultiplayerGame = true };
        gm.ShellPlayback = new ShellPlayback();
        // LevelTextures hold the interview room at 0 and the office at 1.
        gm.ShellInterface = new ShellInterface { OptionsGUI = new OptionsGUI(), LevelTextures = new Texture[] { Tex("LevelInterviewRoom"), Tex("LevelOffice") } };
        manager.AddComponent<NetworkManager>();
        manager.AddComponent<NetworkView>();
        manager.AddComponent<SpawnManager>();
        Activity activity = manager.AddComponent<Activity>();
        activity.Activated = true;
        TaskManager tasks = manager.AddComponent<TaskManager>();
        tasks.PerformingActivity = activity;
        tasks.DisplayCurrentTask = true;
        tasks.MissionGUI = new MissionGUI { CompletedTask = Tex("TickDone"), WorkingTask = Tex("TickOpen") };
        manager.AddComponent<SceneManager>();
        ConvoManager convo = manager.AddComponent<ConvoManager>();
        convo.ConvoGUI = new ConvoGUI();
        convo.maxscoreAB = 28;
        convo.DrawContinueButton = true;
        // feedbackIntro is static, so it is set on the type and shared by every ConvoManager.
        ConvoManager.feedbackIntro = "Advice from your interview:\n";
        InventoryManager inventory = manager.AddComponent<InventoryManager>();
        inventory.PlayerInventory = new Inventory();
        inventory.CacheInventory = new Inventory();
        inventory.EquipInventory = new Inventory();
        manager.AddComponent<AccidentManager>().AccidentGUI = new AccidentGUI();
        Map(manager.AddComponent<MapManager>());

        // The splash camera stands 5 up at z 60, just past the spawn points at z 55.
        GameObject splash = Make("SplashCamera", 0, 5, 60);
        splash.tag = "SplashCamera";
        splash.AddComponent<Camera>();
        splash.AddComponent<AudioListener>();

        // The three language items come in the order Ireland, Britain, Deutsch, matching indices
        // 0, 1 and 2 of every Say, Texs and sound list, and each leads to the Introduction screen.
        Screen_Firstrun first = Screen<Screen_Firstrun>("FirstRun", GameScreen.FirstRun, Say("Welcome", "Willkommen"));
        first.FirstRunContent = Say("Welcome to your job interview. Choose your language.", "Willkommen zu Ihrem Vorstellungsgespräch. Wählen Sie Ihre Sprache.");
        first.ScreenItems.Add(Item(GameScreen.Introduction, Words("English-Ireland", "English-Ireland", "Englisch-Irland"), "FlagIreland", Say("English, with Irish voices", "Englisch, mit irischen Stimmen")));
        first.ScreenItems.Add(Item(GameScreen.Introduction, Words("English-Britain", "English-Britain", "Englisch-Britannien"), "FlagBritain", Say("English, with British voices", "Englisch, mit britischen Stimmen")));
        first.ScreenItems.Add(Item(GameScreen.Introduction, Words("Deutsch", "Deutsch", "Deutsch"), "FlagDeutschland", Say("German", "Deutsch")));
        first.DrawBottomBar = true;
        first.BottomBar = Bar(Say("Settings", "Einstellungen"), GameScreen.Settings, Say("Continue", "Weiter"), GameScreen.Introduction);

        // The Introduction screen is built with its title alone: no items and no bottom bar.
        Screen<Screen_Introduction>("Introduction", GameScreen.Introduction, Say("Job Interview", "Vorstellungsgespräch"));

        Screen_Information info = Screen<Screen_Information>("Information", GameScreen.Information, Say("Your mission", "Ihre Aufgabe"));
        info.DrawBottomBar = true;
        info.BottomBar = Bar(Say("Back", "Zurück"), GameScreen.CustomisePlayer, Say("Start", "Los"), GameScreen.GamePlay);

        // Quick links hold five items, one for each screen they open.
        QuickLinks links = Screen<QuickLinks>("QuickLinks", GameScreen.QuickLinks, Say("Quick links", "Schnellzugriff"));
        links.ScreenItems.Add(Item(GameScreen.MapScreen, Say("Map", "Karte"), "IconMap", Say("The map of the building", "Der Plan des Gebäudes")));
        links.ScreenItems.Add(Item(GameScreen.Inventory, Say("Inventory", "Inventar"), "IconInventory", Say("What you carry", "Was Sie bei sich tragen")));
        links.ScreenItems.Add(Item(GameScreen.Mission, Say("Mission", "Aufgabe"), "IconMission", Say("Your tasks", "Ihre Aufgaben")));
        links.ScreenItems.Add(Item(GameScreen.HelpScreen, Say("Help", "Hilfe"), "IconHelp", Say("What to do now", "Was jetzt zu tun ist")));
        links.ScreenItems.Add(Item(GameScreen.Instructions, Say("Instructions", "Anleitung"), "IconInstructions", Say("How to play", "Wie man spielt")));
        links.DrawBottomBar = true;
        links.BottomBar = Bar(Say("Resume", "Zurück zum Spiel"), GameScreen.GamePlay, Say("Controls", "Steuerung"), GameScreen.InstructionsInPause);

        Screen_Instructions how = Screen<Screen_Instructions>("Instructions", GameScreen.Instructions, Say("Instructions", "Anleitung"));
        how.Message = Say("Walk with the arrow keys, press Action at things, Pause for the menu.", "Gehen Sie mit den Pfeiltasten, drücken Sie Aktion an Gegenständen, Pause für das Menü.");
        how.Instructions = Texs("Instructions");
        how.DrawBottomBar = true;
        how.BottomBar = Bar(Say("Back", "Zurück"), GameScreen.QuickLinks, Say("Play", "Spielen"), GameScreen.GamePlay);

        Screen_InstructionsInPause keys = Screen<Screen_InstructionsInPause>("InstructionsInPause", GameScreen.InstructionsInPause, Say("Controls", "Steuerung"));
        keys.Message = Say("Show Map, Show Inventory, Show Mission and Show Quick Links open the screens.", "Karte, Inventar, Aufgabe und Schnellzugriff öffnen die Bildschirme.");
        keys.Instructions = Texs("Controls");
        keys.DrawBottomBar = true;
        keys.BottomBar = Bar(Say("Back", "Zurück"), GameScreen.QuickLinks, Say("Continue", "Weiter"), GameScreen.GamePlay);

        // Both bars lead only between Feedback and Advice: Action on the Feedback screen ends the game.
        BottomBar results = Bar(Say("Feedback", "Rückmeldung"), GameScreen.Feedback, Say("Advice", "Ratschläge"), GameScreen.FeedbackVelnefen);
        Screen_Feedback feedback = Screen<Screen_Feedback>("Feedback", GameScreen.Feedback, Say("Feedback", "Rückmeldung"));
        feedback.DrawBottomBar = true;
        feedback.BottomBar = results;

        // Advice shares the same BottomBar object as Feedback, so a change to one bar changes the
        // other.
        Screen_FeedbackVelnefen advice = Screen<Screen_FeedbackVelnefen>("FeedbackVelnefen", GameScreen.FeedbackVelnefen, Say("Advice", "Ratschläge"));
        advice.DrawBottomBar = true;
        advice.BottomBar = results;
    }

    static void Map(MapManager map)
    {
        map.MapTexture = Tex("MapBuilding");
        // Index 1 is the interview room, which the interview room zone selects with TextureID 1.
        map.ZoneTextures = new Texture[] { Tex("MapBuilding"), Tex("MapInterviewRoom") };
        map.MapGUI = new MapGUI { NoteDisplay = new Rect(410, 70, 170, 200) };
        map.BottomBar = new BottomBar();
        map.CompSubTask = "Pick up the map";
        map.ItemNotViewed = Say("You have not been there yet.", "Dort waren Sie noch nicht.");
        map.empty = new GUIStyle();
        map.selected = new GUIStyle();
        // The waiting area marker starts active and the interview room marker inactive; the
        // cloakroom marker is added by the coat rack's interaction.
        map.MapItems = new List<MapItem> {
            Marker("Waiting area", "Wartebereich", "Posters about work hang here.", "Hier hängen Poster über die Arbeit.", true, 40),
            Marker("Interview room", "Vorstellungsraum", "Conor and Deirdre wait here.", "Hier warten Conor und Deirdre.", false, 200)
        };
    }

    static MapItem Marker(string en, string de, string noteEn, string noteDe, bool active, float x)
    {
        List<Notes> notes = new List<Notes>();
        // Each of the three language entries becomes its own note holding one line.
        foreach (string n in Say(noteEn, noteDe)) notes.Add(new Notes { Content = Words(n) });
        // The icon name drops spaces, so "Waiting area" gives MarkerWaitingarea, used for all
        // three languages and as the active texture too.
        List<Texture2D> icons = new List<Texture2D> { Tex("Marker" + en.Replace(" ", "")), Tex("Marker" + en.Replace(" ", "")), Tex("Marker" + en.Replace(" ", "")) };
        return new MapItem { Active = active, Name = Say(en, de), Description = Say(en, de), Textures = icons, ActiveTexture = icons, Notes = notes, MapGUI = new MapItemGUI { ItemPosition = new Rect(x, 80, 32, 32) } };
    }

    /// <summary>The building as one corridor: the player starts at the far end, facing down it, and
    /// walks past the posters and through the doors to the interview room at its end.</summary>
    static void World()
    {
        // Centred at y -0.5 with height 1, the floor's top is at y 0; it spans x -10 to 10 and z
        // -15 to 65.
        Box(Make("Floor", 0, -0.5f, 25), 20, 1, 80, false);
        float[] xs = { -0.9f, -0.3f, 0.3f, 0.9f };
        for (int i = 0; i < 4; i++)
        {
            // Four spawn points stand side by side at z 55, 0.6 apart; the first two are tagged
            // for the red team and the last two for the blue team.
            GameObject spawn = Make("SpawnPoint" + i, xs[i], 0, 55);
            spawn.tag = i < 2 ? "SpawnRedTeam" : "SpawnBlueTeam";
            // Yaw 180 turns each spawn point to face down the corridor towards smaller z.
            spawn.transform.rotation = Quaternion.Euler(0, 180, 0);
            spawn.AddComponent<SpawnPoint>();
            Box(spawn, 0.4f, 2, 0.4f, true);
        }

        GameObject plant = Make("Plant", 0, 1.5f, 52);
        // Lifted by its half height, the plant's trigger spans y 1.5 to 2.
        Box(plant, 3, 0.5f, 0.5f, true);
        plant.AddComponent<Renderer>();
        InteractiveObject look = plant.AddComponent<InteractiveObject>();
        look.outlineShader = new Shader("Outlined");
        look.CheckDeep = false;

        // The posters stand 3 apart from z 49 down to 40, each a reader with its own subtask.
        Poster("TransportPoster", "TransportPosterFace", "Travel", 49, "Read the transport poster");
        Poster("HandSPoster", "HandSPosterFace", "HandS", 46, "Read the health and safety poster");
        Poster("RightsPoster", "RightsPosterFace", "Rights", 43, "Read the rights poster");
        Poster("JobsPoster", "JobsPosterFace", "Jobs", 40, "Read the jobs poster");
        // Cabinet is built first so the coat rack can name it as its destination.
        GameObject cabinet = Cabinet(37);

        // The umbrella starts on the coat rack, and the cabinet built just above is named as the
        // place it goes.
        Interaction_Cache coats = Spot("CoatRack", 34).AddComponent<Interaction_Cache>();
        coats.IgnoreList = new List<string>();
        coats.Messages = Messages(null, "Your umbrella went to the cabinet.");
        coats.Inventory = new InteractionInventory { Local = Items(5, "Umbrella"), Destination = cabinet };
        coats.MapItems = new List<MapItem> { Marker("Cloakroom", "Garderobe", "Coats and umbrellas.", "Mäntel und Schirme.", true, 120) };

        Pickup("KeyPickup", 31, "Key", "You picked up the office key.");

        // The door's spot spans z 27 to 29, and its panel sits just past it at z 26.6.
        DoorTrigger door = Spot("WaitingRoomDoor", 28).AddComponent<DoorTrigger>();
        door.DoorTransform = Panel("WaitingRoomDoorPanel", 0.5f, 26.6f, 5).transform;
        door.DoorType = DoorTrigger.DoorTypes.Slide;
        // The panel is 2.5 high with its bottom on the floor, so lifting it by 2.6 raises its
        // bottom to 2.6, clear of its own top.
        door.OffsetPos = new Vector3(0, 2.6f, 0);
        door.OpeningSpeed = 2;
        door.IgnoreList = new List<string>();
        door.ErrorMessages = Words("You need a key for this door.", "Your access level is too low.");

        Interaction_Use badge = Spot("BadgeReader", 25).AddComponent<Interaction_Use>();
        badge.IgnoreList = new List<string>();
        badge.RequiredItem = "Key";
        badge.Messages = Messages("The badge reader wants the office key.", "Access level 1 granted.");
        // The badge reader needs the key and sets access level 1, the level the office doors below
        // ask for.
        badge.Effects = new InteractionEffects { SetsAccessLevel = 1 };

        MultiDoorTrigger doors = Spot("OfficeDoors", 22).AddComponent<MultiDoorTrigger>();
        // The left panel spans x -2 to 0.5 and the right 0.5 to 3, meeting at the lane's middle;
        // each slides 2.5 outwards, clear of the lane.
        doors.DoorTransform = new List<Transform> { Panel("OfficeDoorLeft", -0.75f, 20.6f, 2.5f).transform, Panel("OfficeDoorRight", 1.75f, 20.6f, 2.5f).transform };
        doors.OffsetPos = new List<Vector3> { new Vector3(-2.5f, 0, 0), new Vector3(2.5f, 0, 0) };
        doors.DoorType = MultiDoorTrigger.DoorTypes.Slide;
        doors.OpeningSpeed = 2;
        doors.AccessLevel = 1;
        doors.IgnoreList = new List<string>();
        doors.ErrorMessages = Words("You need a key for these doors.", "Your access level is too low.");

        Interaction_Open letterbox = Spot("Letterbox", 19).AddComponent<Interaction_Open>();
        letterbox.IgnoreList = new List<string>();
        letterbox.Messages = Messages(null, "You took your interview invitation from the letterbox.");
        // The invitation taken here is the item the interview door asks for.
        letterbox.Inventory = new InteractionInventory { Local = Items(5, "Invitation") };

        Interaction_Read cv = Reader("CVReader", "NewCVFace", "CV", 16, "Read your CV");
        // The ID card stands at x 3 beside the CV document, a solid renderer with no interaction.
        Box(Make("IDCard", 3, 1.2f, 15.2f), 0.1f, 0.5f, 0.5f, false).gameObject.AddComponent<Renderer>();

        Pickup("MapPickup", 13, "Map", "You took the map of the building.");

        // The interview door starts locked and opens for the invitation; its panel at z 8.6 lifts
        // by 2.6 like the waiting room door.
        Interaction_Door interviewDoor = Spot("InterviewDoor", 10).AddComponent<Interaction_Door>();
        interviewDoor.IgnoreList = new List<string>();
        interviewDoor.RequiredItem = "Invitation";
        interviewDoor.isLocked = true;
        interviewDoor.Messages = Messages("Show your invitation to enter the interview room.", null);
        interviewDoor.DoorType = Interaction_Door.DoorTypes.Slide;
        interviewDoor.OpeningSpeed = 2;
        interviewDoor.Doors = new List<DoorObject> { new DoorObject { DoorTransform = Panel("InterviewDoorPanel", 0.5f, 8.6f, 5).transform, OffsetPos = new Vector3(0, 2.6f, 0) } };

        ZoneTrigger zone = Spot("InterviewRoomZone", 5.5f).AddComponent<ZoneTrigger>();
        // The zone's name matches the interview room map marker's English name, and TextureID 1
        // selects the interview room zone texture.
        zone.ZoneName = "Interview room";
        zone.TextureID = 1;
        zone.RequiredItemsList = new[] { "Notebook" };
        // The alert names the InterviewTrigger object built in Interview and alert, one of the
        // clip names made there.
        zone.AlertConvoStarts = Words("InterviewTrigger,alert");
        zone.ZoneTaskUpdates = new List<ZoneTaskUpdate> { new ZoneTaskUpdate {
            // The current subtask matches the transport poster's subtask, and the update moves it
            // on to introducing yourself.
            CurrentTask = "Go and speak to the interviewers", CurrentSubTask = "Read the transport poster",
            UpdatesTask = "Go and speak to the interviewers", UpdatesSubTask = "Introduce yourself" } };
    }

    static GameObject Panel(string name, float x, float z, float width)
    {
        GameObject panel = Make(name, x, 1.25f, z);
        // A solid panel 0.2 thick and 2.5 high, with its bottom on the floor.
        Box(panel, width, 2.5f, 0.2f, false);
        panel.AddComponent<Renderer>();
        return panel;
    }

    static Interaction_Read Reader(string name, string face, string texture, float z, string subTask)
    {
        // The reader's trigger covers the lane; both of its messages are empty until Poster sets a
        // success line.
        Interaction_Read reader = Spot(name, z).AddComponent<Interaction_Read>();
        reader.IgnoreList = new List<string>();
        reader.Effects = new InteractionEffects { CompSubTask = subTask };
        reader.Messages = Messages(null, null);
        // The document stands at x 3 beside the lane, at the same z as its spot.
        GameObject document = Make(face, 3, 1.2f, z);
        Box(document, 0.1f, 1, 1.4f, false);
        document.AddComponent<Renderer>();
        reader.ObjectToRead = document;
        reader.Textures = new Texture2D[] { Tex(texture + "Ireland"), Tex(texture + "Britain"), Tex(texture + "Deutschland") };
        // The reading camera stands clear of the walking lane, so the player never hides the document.
        GameObject view = Make(name + "Camera", 1.5f, 1.2f, z);
        // Yaw 90 points the reading camera along +x, so from x 1.5 it looks straight at the
        // document 1.5 away; it starts disabled.
        view.transform.rotation = Quaternion.Euler(0, 90, 0);
        reader.ReadCamera = view.AddComponent<Camera>();
        reader.ReadCamera.enabled = false;
        return reader;
    }

    static void Poster(string name, string face, string texture, float z, string subTask)
    {
        // Substring(5) drops the leading "Read ", so "Read the transport poster" gives "Well read:
        // the transport poster."; each poster subtask starts with those five characters.
        Reader(name, face, texture, z, subTask).Messages = Messages(null, "Well read: " + subTask.Substring(5) + ".");
    }

    static void Pickup(string name, float z, string item, string success)
    {
        Interaction_Pickup pickup = Spot(name, z).AddComponent<Interaction_Pickup>();
        pickup.IgnoreList = new List<string>();
        // The item's name and description are the same text for all three languages.
        pickup.ItemName = Words(item, item, item);
        pickup.InventoryTexture = Texs("Item" + item);
        pickup.ItemDescription = Words(item, item, item);
        pickup.Messages = Messages(null, success);
    }

    static GameObject Cabinet(float z)
    {
        GameObject cabinet = Spot("Cabinet", z);
        // As a child at local x 2.5, the cabinet body sits at world x 3, z 37, beside the lane; 2
        // high and centred at 1, it stands on the floor.
        Box(Make("CabinetBody", 2.5f, 1, 0, cabinet), 0.8f, 2, 1.5f, false);
        Animator animator = cabinet.AddComponent<Animator>();
        // Setting isOpen true runs the Opening and Open states, and false runs Closing and Closed;
        // each event sends AnimationTriggerElement.
        animator.Events.Add(new AnimationEventStandIn { Parameter = "isOpen", Value = true, Message = "AnimationTriggerElement", States = new[] { "Opening", "Open" } });
        animator.Events.Add(new AnimationEventStandIn { Parameter = "isOpen", Value = false, Message = "AnimationTriggerElement", States = new[] { "Closing", "Closed" } });
        OpenTrigger open = cabinet.AddComponent<OpenTrigger>();
        open.Animator = animator;
        // Opening the cabinet needs the item named Key, the one picked up at z 31.
        open.NeedsKey = true;
        open.KeyName = "Key";
        open.IgnoreList = new List<string>();
        open.CacheInventory = Items(4);
        InventoryScript store = cabinet.AddComponent<InventoryScript>();
        store.ExternalFile = "Cabinet.xml";
        // The cabinet's own inventory script starts closed.
        store.IsOpen = false;
        return cabinet;
    }

    static void Interview()
    {
        GameObject room = Make("InterviewTrigger", 0.5f, 0, 0.5f);
        // At (0.5, 0.5) and 6 by 4, the talk trigger spans x -2.5 to 3.5 and z -1.5 to 2.5, at the
        // corridor's end.
        Box(room, 6, 2.5f, 4, true);
        TriggerScript talk = room.AddComponent<TriggerScript>();
        talk.Action = TriggerScript.ActionType.Talk;
        talk.FilePath = "Interview.xml";
        talk.ConvoName = "Interview";
        // Both interviewers stand inside this box, at z -0.89 and -1.45, and their names are the
        // ones put on the ignore list.
        talk.IgnoreList = Words("Conor", "Deirdre");
        Interviewer("Conor", 0.89f, -0.89f, 59, new Color(0.6f, 0.8f, 1f));
        Interviewer("Deirdre", 1.92f, -1.45f, 0, new Color(1f, 0.7f, 0.9f));

        List<string> clips = Words("notready", "alert", "hello", "handshake", "sit", "pen", "goodbye");
        // Seven named clips plus q1 to q14 give 21 audio sources for each set.
        for (int q = 1; q <= 14; q++) clips.Add("q" + q);
        // The sets come in the order Irish, English, Deutsch, the same order as the language
        // items.
        foreach (string set in new[] { "SoundsIrish", "SoundsEnglish", "SoundsDeutsch" })
        {
            GameObject sounds = Make(set, 0, 0, 0);
            foreach (string clip in clips) sounds.AddComponent<AudioSource>().clip = new AudioClip(clip);
        }
        string[] cues = { "Good", "Bad", "Average" };
        // SoundCube1 to SoundCube3 play the Good, Bad and Average cues.
        for (int i = 0; i < 3; i++) Make("SoundCube" + (i + 1), 0, 0, 0).AddComponent<AudioSource>().clip = new AudioClip(cues[i]);
    }

    /// <summary>A character standing at x, z: its controller's collider, its TP_Controller (an NPC
    /// until a spawner says otherwise) and its Animator.</summary>
    static TP_Controller Character(string name, float x, float z, float yaw, Color spoken)
    {
        GameObject person = Make(name, x, 0, z);
        person.transform.rotation = Quaternion.Euler(0, yaw, 0);
        CharacterController cc = person.AddComponent<CharacterController>();
        // The controller's collider is centred 1 above the feet, with radius 0.4.
        cc.center = new Vector3(0, 1, 0);
        cc.radius = 0.4f;
        TP_Controller controller = person.AddComponent<TP_Controller>();
        // Every character starts as an NPC bot.
        controller.IsNpcBot = true;
        controller.SpokenColour = spoken;
        person.AddComponent<Animator>();
        return controller;
    }

    static void Interviewer(string name, float x, float z, float yaw, Color spoken)
    {
        TP_Controller controller = Character(name, x, z, yaw, spoken);
        // The interviewer's controller is disabled, so the component stays on the object without
        // being enabled.
        controller.enabled = false;
        GameObject person = controller.gameObject;
        person.AddComponent<TP_Animator>();
        person.AddComponent<NetworkView>();
        person.AddComponent<InventoryScript>().Inventory = Items(4);
        // Local z 1.5 puts the talk camera in front of the interviewer, and local yaw 180 turns it
        // back to face them; it starts disabled.
        GameObject view = Make(name + "TalkCam", 0, 1.6f, 1.5f, person);
        view.transform.localRotation = Quaternion.Euler(0, 180, 0);
        view.tag = "TalkCam";
        view.AddComponent<Camera>().enabled = false;
    }
}
