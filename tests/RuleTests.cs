/*
 * Checks individual game rules by building components directly instead of running the game:
 * inventory moves, locked doors, the full move of each door kind, a container's cache hand-over,
 * and task completion. The helpers build the fixtures. Items fills an inventory, Doors makes the
 * three door kinds with one panel each, Toggle acts on a door and steps Update until it rests, and
 * Tasks builds a two-task mission. Singletons such as GameManager.Instance are assigned by hand
 * wherever a check needs them.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>The rules the world's jobs rest on, through the game's own classes, built as a scene
/// holds them (fields set before any message runs).</summary>
public class RuleTests
{
    /// <summary>
    /// Capacity and contents are set separately, so passing as many names as the capacity gives a
    /// full inventory, and passing none gives an empty one with room.
    /// </summary>
    static Inventory Items(int capacity, params string[] names)
    {
        Inventory inv = new Inventory { MaxNumberOfItems = capacity };
        foreach (string n in names) inv.Items.Add(new InventoryItem { Name = n });
        return inv;
    }

    static T Make<T>(GameObject holder) where T : Component { return holder.AddComponent<T>(); }

    [Fact]
    public void AMoveIntoAFullInventoryChangesNeitherSide()
    {
        InventoryManager manager = null;
        Engine.BuildPrefab(() => { GameObject go = new GameObject("inventory"); manager = Make<InventoryManager>(go); return go; });
        manager.PlayerInventory = Items(2, "Key", "Map");
        manager.CacheInventory = Items(1, "Pen");

        // The cache is 1 of 1 full, so moving Key out of the player must fail and leave both lists
        // unchanged.
        manager.MoveFromPlayerToCacheByID(0);
        Assert.Equal(new[] { "Key", "Map" }, manager.PlayerInventory.Items.ConvertAll(i => i.Name));
        Assert.Single(manager.CacheInventory.Items);

        // Removing Map frees a player slot, so the cache's Pen can now cross over and is appended
        // after Key.
        manager.PlayerInventory.Items.RemoveAt(1);
        manager.MoveFromCacheToPlayerByID(0);
        Assert.Equal(new[] { "Key", "Pen" }, manager.PlayerInventory.Items.ConvertAll(i => i.Name));
        Assert.Empty(manager.CacheInventory.Items);
    }

    [Fact]
    public void TheKeyUnlocksForGoodButTheAccessLevelStillDecides()
    {
        GameManager game = null; InventoryManager inventory = null; DoorTrigger door = null;
        Engine.BuildPrefab(() =>
        {
            GameObject go = new GameObject("door");
            game = Make<GameManager>(go); inventory = Make<InventoryManager>(go); door = Make<DoorTrigger>(go);
            return go;
        });
        GameManager.Instance = game; InventoryManager.Instance = inventory;
        door.DoorTransform = door.transform;
        door.isLocked = true; door.KeyName = "Key"; door.AccessLevel = 2;
        // The door starts locked, needing the item named Key and access level 2.
        Engine.Invoke(door, "Start", null);

        inventory.PlayerInventory = Items(9);
        Engine.Invoke(door, "CallAction", null);
        Assert.True(door.isLocked);
        Assert.Equal(DoorTrigger.DoorStates.Closed, door.DoorState);

        // Holding Key unlocks the door, but access level 1 is below 2, so it stays closed. In the
        // next step the key is gone, yet the unlock has stuck, and level 2 opens the door.
        inventory.PlayerInventory = Items(9, "Key");
        game.PlayerAccessLevel = 1;
        Engine.Invoke(door, "CallAction", null);
        Assert.False(door.isLocked);
        Assert.Equal(DoorTrigger.DoorStates.Closed, door.DoorState);

        inventory.PlayerInventory = Items(9);
        game.PlayerAccessLevel = 2;
        Engine.Invoke(door, "CallAction", null);
        Assert.Equal(DoorTrigger.DoorStates.Opening, door.DoorState);
    }

    /// <summary>Acts on a door, runs its frames while it moves, and gives the state it rests in.</summary>
    static string Toggle(MonoBehaviour door, string action)
    {
        Engine.Invoke(door, action, null);
        FieldInfo state = door.GetType().GetField("DoorState");
        // A state ending in "ing", such as Opening, means the door is still moving. The 100-frame
        // cap stops a door that never settles from hanging the check.
        for (int frame = 0; frame < 100 && state.GetValue(door).ToString().EndsWith("ing"); frame++) Engine.Invoke(door, "Update", null);
        return state.GetValue(door).ToString();
    }

    /// <summary>The three kinds of door, each with one panel at the origin moved by this offset,
    /// started as the scene starts them.</summary>
    static MonoBehaviour[] Doors(Vector3 offset, bool swing, out Transform[] panels)
    {
        DoorTrigger single = null; Interaction_Door interaction = null; MultiDoorTrigger multi = null;
        Transform[] made = new Transform[3];
        Engine.BuildPrefab(() =>
        {
            GameObject go = new GameObject("doors");
            GameManager.Instance = Make<GameManager>(go);
            GameSettings.Instance = Make<GameSettings>(go);
            InterfaceStrings.Instance = Make<InterfaceStrings>(go);
            InterfaceStrings.Instance.LanguageList = new List<string> { "English-Ireland" };
            for (int i = 0; i < 3; i++) made[i] = new GameObject("panel" + i).transform;
            single = Make<DoorTrigger>(go); interaction = Make<Interaction_Door>(go); multi = Make<MultiDoorTrigger>(go);
            return go;
        });
        // All three kinds get the same speed, type and offset, so one assertion can judge each of
        // them.
        float speed = swing ? 90 : 2;
        single.DoorTransform = made[0]; single.OpeningSpeed = speed;
        single.DoorType = swing ? DoorTrigger.DoorTypes.Swing : DoorTrigger.DoorTypes.Slide;
        interaction.Doors = new List<DoorObject> { new DoorObject { DoorTransform = made[1] } }; interaction.OpeningSpeed = speed;
        interaction.DoorType = swing ? Interaction_Door.DoorTypes.Swing : Interaction_Door.DoorTypes.Slide;
        multi.DoorTransform = new List<Transform> { made[2] }; multi.OpeningSpeed = speed;
        multi.DoorType = swing ? MultiDoorTrigger.DoorTypes.Swing : MultiDoorTrigger.DoorTypes.Slide;
        // Swing doors take the offset as a rotation and slide doors take it as a position. The
        // multi-door holds lists with one entry per panel.
        if (swing) { single.OffsetRot = interaction.Doors[0].OffsetRot = offset; multi.OffsetRot = new List<Vector3> { offset }; }
        else { single.OffsetPos = interaction.Doors[0].OffsetPos = offset; multi.OffsetPos = new List<Vector3> { offset }; }
        panels = made;
        MonoBehaviour[] doors = { single, interaction, multi };
        foreach (MonoBehaviour door in doors) Engine.Invoke(door, "Start", null);
        return doors;
    }

    static string Act(MonoBehaviour door) { return door is Interaction_Door ? "PerformAction" : "CallAction"; }

    [Fact]
    public void EveryKindOfDoorFinishesItsWholeMoveBeforeItIsOpenOrClosed()
    {
        // A slide on two axes, then a swing from yaw 0 back across the wrap to 270.
        foreach (bool swing in new[] { false, true })
        {
            Transform[] panels;
            MonoBehaviour[] doors = Doors(swing ? new Vector3(0, -90, 0) : new Vector3(1, 2, 0), swing, out panels);
            for (int i = 0; i < 3; i++)
            {
                Assert.Equal("Open", Toggle(doors[i], Act(doors[i])));
                // Opening is accepted only once it is nearly complete: a slide panel must sit
                // between y 2 and 2.11, and a swing panel between yaw 265 and 270.01. A door that
                // reports Open early therefore fails here.
                Assert.InRange(swing ? panels[i].eulerAngles.y : panels[i].position.y, swing ? 265 : 2, swing ? 270.01f : 2.11f);
                Assert.Equal("Closed", Toggle(doors[i], Act(doors[i])));
                // Closing must come back near the start. For a slide, y must lie between -0.11 and
                // 0. For a swing, yaw must be within -0.11 to 4.6 degrees of 0, measured with
                // DeltaAngle so that 359 reads as -1.
                Assert.InRange(swing ? Mathf.DeltaAngle(0, panels[i].eulerAngles.y) : panels[i].position.y, -0.11f, swing ? 4.6f : 0);
            }
        }
    }

    [Fact]
    public void AContainerThatStartsOpenHandsOverItsCacheOnlyWhenOpenedAgain()
    {
        GameManager game = null; OpenTrigger box = null;
        Engine.BuildPrefab(() =>
        {
            GameObject go = new GameObject("box");
            game = Make<GameManager>(go); GameSettings.Instance = Make<GameSettings>(go); InventoryManager.Instance = Make<InventoryManager>(go);
            box = Make<OpenTrigger>(go);
            return go;
        });
        GameManager.Instance = game; game.ShellPlayback = new ShellPlayback();
        // The box begins open, so its first Open event must not show the inventory; only an Open
        // that follows a Closed does.
        box.isOpen = true;
        Engine.Invoke(box, "Start", null);
        box.AnimationTriggerElement("Open");
        Assert.NotEqual(ShellPlayback.GameScreen.Inventory, game.ShellPlayback.CurrentGameScreen);
        box.AnimationTriggerElement("Closed");
        box.AnimationTriggerElement("Open");
        Assert.Equal(ShellPlayback.GameScreen.Inventory, game.ShellPlayback.CurrentGameScreen);
    }

    static TaskManager Tasks()
    {
        TaskManager tasks = null;
        Engine.BuildPrefab(() => { GameObject go = new GameObject("tasks"); tasks = Make<TaskManager>(go); return go; });
        // The first task has two subtasks and the second has one, which gives three subtasks in
        // total.
        tasks.WorkingMission = new Mission { Tasks = new List<Task> {
            new Task { Name = "First", SubTasks = new List<SubTask> { new SubTask { Name = "a" }, new SubTask { Name = "b" } } },
            new Task { Name = "Second", SubTasks = new List<SubTask> { new SubTask { Name = "c" } } } } };
        tasks.WorkingTask = tasks.WorkingMission.Tasks[0];
        return tasks;
    }

    [Fact]
    public void ATaskCompletesWithItsLastSubtaskAndTheMissionMovesOn()
    {
        TaskManager tasks = Tasks();
        // Completing only a leaves First unfinished and still the working task.
        tasks.CompleteMissionSubTaskStatus("a", true);
        Assert.False(tasks.WorkingMission.Tasks[0].Completed);
        Assert.Equal("First", tasks.WorkingTask.Name);

        // b is First's last subtask, so First completes and WorkingTask moves to Second.
        // Completing c then leaves WorkingTask on Second, with 2 tasks completed.
        tasks.CompleteMissionSubTaskStatus("b", true);
        Assert.True(tasks.WorkingMission.Tasks[0].Completed);
        Assert.Equal("Second", tasks.WorkingTask.Name);

        tasks.CompleteMissionSubTaskStatus("c", true);
        Assert.True(tasks.WorkingMission.Tasks[1].Completed);
        Assert.Equal("Second", tasks.WorkingTask.Name);
        Assert.Equal(2, tasks.GetCompletedTaskCount());
    }

    [Fact]
    public void NamingTheTaskCompletesItWithoutMovingOn()
    {
        TaskManager tasks = Tasks();
        // The overload that names the task completes First without moving WorkingTask on. An
        // unknown subtask name neither throws nor adds a subtask.
        tasks.CompleteMissionSubTaskStatus("First", "a", true);
        tasks.CompleteMissionSubTaskStatus("First", "b", true);
        Assert.True(tasks.WorkingMission.Tasks[0].Completed);
        Assert.Equal("First", tasks.WorkingTask.Name);
        tasks.CompleteMissionSubTaskStatus("First", "missing", true);
        Assert.Equal(3, tasks.GetTotalSubTaskCount());
    }
}
