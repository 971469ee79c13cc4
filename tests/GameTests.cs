/*
 * xUnit tests that play the game through Host as a player would. The constructor runs before each
 * test, deleting the saved-values file and then building a fresh scene, so a test starts at level
 * 1 with no money unless it saves values and builds again. Tests send commands with Host.Command
 * and check the reply text with the scene's objects: zombies by tag, the squirter's capacity, the
 * pool and saved values. Logged captures console output, which is where the stubbed Debug log
 * goes.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test starts from fresh saved values and a fresh scene built by the host, and plays through
/// the host's commands.
/// </summary>
public class GameTests {
    public GameTests() {
        // Deleted before Build, so every PlayerPrefs.GetInt falls back to its default.
        File.Delete(Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt"));
        Host.Build();
    }

    private static GameObject[] Zombies() {
        return GameObject.FindGameObjectsWithTag("Zombie");
    }

    // The cosine of the angle between two directions on the ground.
    private static float Cosine(Vector3 a, Vector3 b) {
        // Only x and z enter the dot product, while the magnitudes include y.
        return (a.x * b.x + a.z * b.z) / a.magnitude / b.magnitude;
    }

    private static string Logged(Action action) {
        var _console = Console.Out;
        var _log = new StringWriter();
        // The Debug stub writes to Console, so swapping Console.Out catches warnings and errors
        // too.
        Console.SetOut(_log);
        action();
        Console.SetOut(_console);
        return _log.ToString();
    }

    [Fact]
    public void EventKitRunsEachHandlerUntilItUnsubscribes() {
        int _first = 0, _second = 0;
        EventKit.Callback _one = () => _first++, _two = () => _second++;
        EventKit.Subscribe("hit", _one);
        EventKit.Subscribe("hit", _two);
        EventKit.Broadcast("hit");
        EventKit.UnSubscribe("hit", _one);
        EventKit.Broadcast("hit");
        // The first handler ran in the first broadcast only, the second in both.
        Assert.Equal((1, 2), (_first, _second));

        EventKit.UnSubscribe("hit", _two);
        // With its last handler gone, a name broadcasts the same error as one never subscribed.
        Assert.Contains("Error: Given event name hit is not exist", Logged(() => EventKit.Broadcast("hit")));
        Assert.Contains("Error: Given event name nobody is not exist", Logged(() => EventKit.Broadcast("nobody")));
    }

    [Fact]
    public void PastTheTableTheLastLevelRepeatsWithARisingNumber() {
        var _levels = LevelManager.Instance;
        _levels.currentLevel = 28;
        // From currentLevel 28 the next is 29, the table's last entry; past it that entry repeats
        // as 30 and 31, while the stored entry keeps 29.
        Assert.Equal(29, _levels.GetNextLevel().levelNo);
        var _level = _levels.GetNextLevel();
        Assert.Equal((30, 65, 3f), (_level.levelNo, _level.zombieCount, _level.zombieMass));
        Assert.Equal(31, _levels.GetNextLevel().levelNo);
        Assert.Equal(29, _levels.levels[28].levelNo);
    }

    [Fact]
    public void LaunchShowsTheMainScreenResumesSavedMoneyAndLevelAndPutsTheWallsAtTheEdges() {
        PlayerPrefs.SetInt("Money", 7);
        PlayerPrefs.SetInt("Level", 2);
        // Building again makes launch read the values saved above; the log line shows analytics
        // was started.
        Assert.Contains("GameAnalytics stand-in started", Logged(Host.Build));
        Assert.StartsWith("MAIN: PLAY", Host.Show());
        Assert.Equal("$7", ScreensManager.Instance.gameScreenScore.text);
        Assert.Equal(2, LevelManager.Instance.currentLevel);

        var _walls = GameObject.FindGameObjectsWithTag("ScreenColliders")[0].GetComponent<ScreenColliders>();
        // The side walls sit at half the 11.25 width, ±5.625, and the top wall at z 10, the
        // camera's orthographicSize.
        Assert.Equal(-5.625f, _walls.leftCollider.center.x, 3);
        Assert.Equal(5.625f, _walls.rightCollider.center.x, 3);
        Assert.Equal(10f, _walls.topCollider.center.z, 3);
    }

    [Fact]
    public void PlaySpawnsTheNextLevelsZombiesInRangeWithItsMassAndFillsTheSquirter() {
        PlayerPrefs.SetInt("Level", 2);
        Host.Build();
        // play takes the level after the saved one, here with 18 zombies of mass 1.2.
        Assert.StartsWith("GAME: $0", Host.Command("play"));
        Assert.Equal(18, Zombies().Length);
        Assert.All(Zombies(), z => {
            Assert.InRange(z.transform.position.x, -4.5f, 4.5f);
            // x stays within ±4.5 from minX, z within minMaxZ 3 to 8, and y matches the tower's
            // -3.
            Assert.Equal(-3f, z.transform.position.y);
            Assert.InRange(z.transform.position.z, 3f, 8f);
            Assert.Equal(1.2f, z.GetComponent<Rigidbody>().mass);
        });
        var _squirter = GameManager.Instance.squirter;
        Assert.Equal((100f, 15f), (_squirter.capacity, _squirter.recharge));
    }

    [Fact]
    public void HoldingSquirtsTowardThePointerUntilEmptyAndReleaseRefillsToFull() {
        Host.Command("play");
        var _squirter = GameManager.Instance.squirter;
        // Three held frames take capacity from 100 to 97 and leave three drops. Pixel x 1000 gives
        // 1000/1080 − 0.5 = 0.426 of the 11.25 width; pixel y 960 is the middle row, world z 0,
        // against the tower's z −8.
        Host.Command("hold 1000 960 3");
        Assert.Equal(97f, _squirter.capacity);
        // The pointer is 4.79 right of and 8 ahead of the tower.
        var _drops = GameObject.FindGameObjectsWithTag("Water");
        Assert.Equal(3, _drops.Length);
        // A cosine of at least 0.9961 keeps each drop within about 5 degrees of the pointer's
        // direction.
        Assert.All(_drops, d => Assert.InRange(Cosine(d.transform.forward, new Vector3(4.79f, 0, 8)), 0.9961f, 1.0001f));

        Host.Command("release");
        // One second after release, capacity is full again and the gauge's fill has finished.
        Assert.StartsWith("GAME: $0 | capacity 100%", Host.Command("wait 60"));
        Assert.Equal(100f, _squirter.capacity);
        Assert.Equal(1f, ScreensManager.Instance.capacity.fillAmount, 4);

        // 140 frames are more than the 100 needed to empty it at one unit a frame.
        Host.Command("hold 1000 960 140");
        Assert.Equal(0f, _squirter.capacity);
        var _next = ObjectPool.Instance.staticPool["Water"].GetNextObject();
        Host.Command("hold 1000 960 10");
        // The next free drop stays unused while the squirter is empty.
        Assert.False(_next.activeInHierarchy);
        Assert.Equal(0f, _squirter.capacity);
        Host.Command("release");
        Host.Command("wait 30");
        Assert.True(_squirter.capacity > 0);
    }

    [Fact]
    public void PoolHandsOutFreeCopiesGrowsWhenAllAreInUseAndRefusesUnknownNames() {
        var _pool = ObjectPool.Instance;
        var _zombies = Enumerable.Range(0, 10).Select(i => _pool.Instantiate("Zombie")).ToList();
        // Ten requests give ten distinct copies, the zombie pool's size.
        Assert.Equal(10, _zombies.Distinct().Count());
        GameObject _extra = null;
        // An eleventh logs a warning yet still returns a new object outside the ten.
        Assert.Contains("Warning: There is no objects in the pool!", Logged(() => _extra = _pool.Instantiate("Zombie")));
        Assert.DoesNotContain(_extra, _zombies);

        _zombies[3].SetActive(false);
        // A deactivated copy counts as free and is handed out again.
        Assert.Same(_zombies[3], _pool.Instantiate("Zombie"));
        GameObject _ghost = _extra;
        Assert.Contains("Error: The pool with name Ghost does not exist!", Logged(() => _ghost = _pool.Instantiate("Ghost")));
        // An unknown name logs an error and gives null.
        Assert.Null(_ghost);
    }

    [Fact]
    public void WaterPushesAZombieAlongItsWayAndGoesBackToItsPoolThroughAWall() {
        Host.Command("play");
        // The lowest z is the zombie nearest the tower.
        var _zombie = Zombies().OrderBy(z => z.transform.position.z).First();
        var _body = _zombie.GetComponent<Rigidbody>();
        var _drop = ObjectPool.Instance.staticPool["Water"].GetNextObject();
        var _point = Camera.main.WorldToScreenPoint(_zombie.transform.position);
        Host.Command("hold " + (int)_point.x + " " + (int)_point.y + " 5");
        var _aim = _drop.transform.forward;
        // Waits up to a second for a drop to reach the zombie.
        for (int i = 0; i < 60 && _body.velocity.magnitude == 0; i++) {
            Host.Command("wait 1");
        }
        // The zombie gains 0.99 to 5 times Values.power × deltaTime of speed and moves within
        // about 11 degrees of the drop's aim.
        Assert.InRange(_body.velocity.magnitude, Values.power * Time.deltaTime * 0.99f, Values.power * Time.deltaTime * 5);
        Assert.InRange(Cosine(_body.velocity, _aim), 0.98f, 1.0001f);

        Host.Command("wait 60");
        // After a second the drop has gone through a wall: inactive, stopped and first in line
        // again in its pool.
        Assert.False(_drop.activeInHierarchy);
        Assert.Equal(Vector3.zero, _drop.GetComponent<Rigidbody>().velocity);
        Assert.Same(_drop, ObjectPool.Instance.staticPool["Water"].GetNextObject());
    }

    [Fact]
    public void AZombieReachingTheSquirterEndsTheGameAndRestartReplaysTheLevel() {
        Host.Command("play");
        // Left idle for 1000 frames, zombies reach the squirter and the END screen shows.
        Assert.StartsWith("END: $0 RESTART", Host.Command("wait 1000"));
        var _squirter = GameManager.Instance.squirter;
        Host.Command("hold 540 960 5");
        Host.Command("wait 60");
        Assert.Equal(0f, _squirter.capacity);
        // On the END screen capacity stays 0 and holding launches no water.
        Assert.Empty(GameObject.FindGameObjectsWithTag("Water"));

        Assert.StartsWith("GAME: $0", Host.Command("restart"));
        // Restart replays level 1 with its 10 zombies placed anew and a full squirter.
        Assert.Equal(1, GameManager.Instance.currentLevel.levelNo);
        Assert.Equal(10, Zombies().Length);
        Assert.All(Zombies(), z => Assert.InRange(z.transform.position.z, 3f, 8f));
        Assert.Equal(100f, _squirter.capacity);
    }

    [Fact]
    public void PushingEveryZombieOutEarnsMoneyAndPassesTheLevel() {
        var _screen = Host.Command("play");
        // Each round aims at the first zombie left for 6 frames, then releases; at most 100
        // rounds, stopping once the screen leaves GAME.
        for (int i = 0; i < 100 && _screen.StartsWith("GAME"); i++) {
            var _point = Camera.main.WorldToScreenPoint(Zombies()[0].transform.position);
            Host.Command("hold " + (int)_point.x + " " + (int)_point.y + " 6");
            _screen = Host.Command("release");
        }
        Assert.StartsWith("PASS: $10 LEVEL 1 PASSED! NEXT", _screen);
        Assert.Equal("$10", ScreensManager.Instance.gameScreenScore.text);
        Assert.Equal(0f, GameManager.Instance.squirter.capacity);
        // Passing saves money 10 and level 1, so a new launch plays level 2 with 15 zombies.
        Assert.Equal((10, 1), (PlayerPrefs.GetInt("Money", 0), PlayerPrefs.GetInt("Level", 0)));

        Host.Build();
        Host.Command("play");
        Assert.Equal((2, 15), (GameManager.Instance.currentLevel.levelNo, Zombies().Length));
    }
}
