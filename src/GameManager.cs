/*
 * Runs each round of the game as a scene singleton. PlayGame takes the next level from
 * LevelManager, spawns that many pooled zombies at random spots and starts the squirter.
 * ZombieKilled counts kills down, pays one coin for each kill and ends the round when no zombies
 * remain. Money and the cleared level number persist through PlayerPrefs, while screen changes and
 * text refreshes go through ScreensManager. RestartGame reuses currentLevel, so PlayGame must have
 * run first.
 */
using System.Collections.Generic;
using GameAnalyticsSDK;
using UnityEngine;

public class GameManager : MonoBehaviour
{
    public Vector2 minMaxZ;
    public float minX;
    public Squirter squirter;
    public Level currentLevel;
    public int zombieCount;
    public int Money;
    private List<GameObject> currentZombies;

    public static GameManager Instance;

    void Awake()
    {
        if (Instance)
            Destroy(gameObject);
        else
            Instance = this;

        currentZombies = new List<GameObject>();
        GameAnalytics.Initialize();
    }

    void Start()
    {
        Money = PlayerPrefs.GetInt("Money", 0);
        ScreensManager.Instance.UpdateTexts();
    }

    void Update()
    {
    }

    public void PlayGame()
    {
        currentLevel = LevelManager.Instance.GetNextLevel();
        zombieCount = currentLevel.zombieCount;
        Values.zombieMass = currentLevel.zombieMass;
        currentZombies.Clear();
        for (int i = 0; i < zombieCount; i++)
        {
            var position = Vector3.zero;
            // Random.Range with float bounds picks a value between minX and -minX. With minX at
            // -4, zombies spawn anywhere from x -4 to 4, at a fixed height of -3.
            position.x = UnityEngine.Random.Range(minX, -minX);
            position.y = -3;
            position.z = UnityEngine.Random.Range(minMaxZ.x, minMaxZ.y);
            GameObject zombie = ObjectPool.Instance.Instantiate("Zombie", position, true);
            currentZombies.Add(zombie);
        }

        squirter.InitSquirter();

        ScreensManager.Instance.ChangeScreen(Screens.GAME);
    }

    public void RestartGame()
    {
        zombieCount = currentLevel.zombieCount;
        Values.zombieMass = currentLevel.zombieMass;
        // Old zombies are only deactivated, not destroyed, before the same level's count is
        // spawned again. The level is not advanced.
        for (int i = 0; i < currentZombies.Count; i++)
        {
            currentZombies[i].SetActive(false);
        }
        currentZombies.Clear();
        for (int i = 0; i < zombieCount; i++)
        {
            var position = Vector3.zero;
            position.x = UnityEngine.Random.Range(minX, -minX);
            position.y = -3;
            position.z = UnityEngine.Random.Range(minMaxZ.x, minMaxZ.y);
            GameObject zombie = ObjectPool.Instance.Instantiate("Zombie", position, true);
            currentZombies.Add(zombie);
        }

        squirter.InitSquirter();

        ScreensManager.Instance.ChangeScreen(Screens.GAME);
    }

    public void GameOver()
    {
        squirter.StopSquirter();
        ScreensManager.Instance.ChangeScreen(Screens.END);
    }

    public void ZombieKilled()
    {
        zombieCount--;
        Money++;
        PlayerPrefs.SetInt("Money", Money);
        ScreensManager.Instance.UpdateTexts();

        if (zombieCount == 0)
        {
            // Storing levelNo lets LevelManager, on its next Awake, resume from the level after
            // this one.
            PlayerPrefs.SetInt("Level", currentLevel.levelNo);
            squirter.StopSquirter();
            ScreensManager.Instance.ChangeScreen(Screens.PASS);
        }
    }
}
