using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>The rules the world's jobs rest on, through the game's own classes, built as a scene
/// holds them (fields set before any message runs).</summary>
public class RuleTests
{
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

        manager.MoveFromPlayerToCacheByID(0);
        Assert.Equal(new[] { "Key", "Map" }, manager.PlayerInventory.Items.ConvertAll(i => i.Name));
        Assert.Single(manager.CacheInventory.Items);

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
        Engine.Invoke(door, "Start", null);

        inventory.PlayerInventory = Items(9);
        Engine.Invoke(door, "CallAction", null);
        Assert.True(door.isLocked);
        Assert.Equal(DoorTrigger.DoorStates.Closed, door.DoorState);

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

    static TaskManager Tasks()
    {
        TaskManager tasks = null;
        Engine.BuildPrefab(() => { GameObject go = new GameObject("tasks"); tasks = Make<TaskManager>(go); return go; });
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
        tasks.CompleteMissionSubTaskStatus("a", true);
        Assert.False(tasks.WorkingMission.Tasks[0].Completed);
        Assert.Equal("First", tasks.WorkingTask.Name);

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
        tasks.CompleteMissionSubTaskStatus("First", "a", true);
        tasks.CompleteMissionSubTaskStatus("First", "b", true);
        Assert.True(tasks.WorkingMission.Tasks[0].Completed);
        Assert.Equal("First", tasks.WorkingTask.Name);
        tasks.CompleteMissionSubTaskStatus("First", "missing", true);
        Assert.Equal(3, tasks.GetTotalSubTaskCount());
    }
}
