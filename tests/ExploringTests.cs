/*
 * Drives the example end to end through Play, using seed 7 and typed commands such as clicks, held
 * axes and waits. After each run it checks live objects and the loaded scene. The tests follow a
 * run from the main menu into the dungeon, through the help screen and the battle timer, and on to
 * a random encounter or the boss arena.
 */
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ExploringTests
{
    [Fact]
    public void MainMenuStartLoadsTheDungeonAndQuitEndsTheProgram()
    {
        Play.Start(7, "click Start");
        // Clicking Start loads scene index 1, the dungeon.
        Assert.Equal(1, SceneManager.loadedScene);

        Assert.True(Play.Start(7, "click Quit").HasQuit);
    }

    [Fact]
    public void DungeonLaysSealedRoomsOneToACellWithBossTriggersOnlyInBossRooms()
    {
        Play.Start(7, "click Start");
        List<DungeonRoom> rooms = Engine.Live<DungeonRoom>().ToList();

        Assert.True(rooms.Count >= 20);
        // Rooms sit 10 units apart on x and z, so dividing by 10 and rounding gives the grid cell.
        // ToDictionary throws on a duplicate key, which checks that each cell holds one room.
        Dictionary<Vector2Int, DungeonRoom> cells = rooms.ToDictionary(x => new Vector2Int((int)MathF.Round(x.transform.position.x / 10f), (int)MathF.Round(x.transform.position.z / 10f)));
        foreach (KeyValuePair<Vector2Int, DungeonRoom> cell in cells)
            foreach (Direction door in new[] { Direction.Up, Direction.Right, Direction.Down, Direction.Left })
                if (cell.Value.connections.HasFlag(door))
                    Assert.True(cells.ContainsKey(cell.Key + door.AsVector()));
        Assert.Contains(rooms, x => x.isBossRoom);
        Assert.All(rooms, x => Assert.Equal(x.isBossRoom, x.bossTrigger.activeSelf));
    }

    [Fact]
    public void ClosingTheHelpArmsTheTimerOnlyTheFirstTime()
    {
        Host host = Play.Start(7, "click Start", "click Close");
        BattleTimer timer = Object.FindObjectOfType<BattleTimer>();

        Assert.DoesNotContain(Engine.Live<Canvas>(), x => x.name == "HelpCanvas");
        // The first close arms the timer with a duration of about 15 to 29 seconds.
        Assert.InRange(timer.TimerDuration, 14.9f, 29f);
        float armed = timer.TimerDuration;
        Play.Run(host, "click Help");
        Assert.Contains(Engine.Live<Canvas>(), x => x.name == "HelpCanvas");
        Play.Run(host, "click Close");
        // After the second close the duration must be below its earlier value, so the countdown
        // kept running.
        Assert.True(timer.TimerDuration < armed);
    }

    [Fact]
    public void VerticalDrivesThePlayerForwardAndHorizontalTurnsItUnderTheCamera()
    {
        Host host = Play.Start(7, "click Start", "click Close", "hold Vertical 1", "wait 1");
        PlayerMovement player = Play.Find<PlayerMovement>("Player");

        Assert.True(player.transform.position.z > 1f);
        Assert.True(player.animator.GetBool("IsRunning"));
        Play.Run(host, "hold Vertical 0", "hold Horizontal 1", "wait 1", "hold Horizontal 0", "wait 0.1");
        // One second of Horizontal turns the player to a yaw of about 90 degrees.
        Assert.InRange(player.transform.eulerAngles.y, 85f, 95f);
        Assert.False(player.animator.GetBool("IsRunning"));
        Transform camera = Camera.main.transform;
        Vector3 toPlayer = player.transform.position - camera.position;
        // A dot product above 0.999 means the camera faces the player to within about 2.6 degrees.
        Assert.True(Vector3.Dot(camera.forward, toPlayer / toPlayer.magnitude) > 0.999f);
    }

    [Fact]
    public void WhenTheTimerRunsOutTheEncounterBegins()
    {
        // Waiting 30 seconds outlasts the longest armed duration of 29.
        Play.Start(7, "click Start", "click Close", "wait 30");
        BattleTimer timer = Object.FindObjectOfType<BattleTimer>();
        TurnBasedMatch match = timer.match;

        Assert.False(timer.Player1.activeSelf);
        Assert.True(timer.BC.activeSelf && timer.MatchCanvas.activeSelf && match.MatchHasBegun);
        Assert.InRange(match.activeEnemies.Count, 2, 3);
        // Names must match exactly, so the "(Clone)" suffix that Unity adds when it instantiates
        // an object must not be present.
        Assert.All(match.activeEnemies, x => Assert.Contains(x.name, new[] { "Ghoul", "Cultist" }));
        Assert.All(match.activeEnemies, x => Assert.Contains(match.enemyLocations, y => y.position == x.transform.position));
        // Each enemy carries one HealthTag and four more exist, so three enemies give 7.
        Assert.Equal(4 + match.activeEnemies.Count, Engine.Live<HealthTag>().Count());
        Assert.DoesNotContain(Engine.Live<TMP_Text>(), x => x.text.Contains("(Clone)"));
        Assert.Equal(new[] { "Slash", "Whirlwind" }, Play.Find<TMP_Dropdown>("TemplarMoves").options);
        Assert.Equal("Select Target", Play.Find<TMP_Text>("TemplarTarget").text);
    }

    [Fact]
    public void WalkingIntoTheBossRoomLoadsAnArenaWhereTheBossMatchBegins()
    {
        Host host = Play.Start(7, "click Start");
        Vector3 bossRoom = Engine.Live<DungeonRoom>().First(x => x.isBossRoom).transform.position;
        // The player is set 6 units south of the boss room's centre, so holding Vertical walks it
        // into that room.
        Play.Find<PlayerMovement>("Player").transform.position = bossRoom - new Vector3(0f, 0f, 6f);

        Play.Run(host, "hold Vertical 1", "wait 3", "hold Vertical 0");
        // Entering the boss room loads scene index 4, the arena.
        Assert.Equal(4, SceneManager.loadedScene);
        TurnBasedMatch match = Object.FindObjectOfType<TurnBasedMatch>();
        Assert.True(match.IsBoss && match.MatchHasBegun);
        Assert.Single(match.activeEnemies);
    }
}
