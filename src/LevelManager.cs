/*
 * Holds a fixed table of level settings and hands the levels out in order, one for each
 * GetNextLevel call. currentLevel counts the levels already handed out. It starts from the Level
 * key in PlayerPrefs, which GameManager writes with a level's levelNo once all of that level's
 * zombies are killed, so play resumes after the last cleared level.
 */
using UnityEngine;

public class LevelManager : MonoBehaviour
{
    public int currentLevel;

    public static LevelManager Instance;

    public Level[] levels = new Level[] {
        new Level{levelNo = 1, zombieCount = 10, zombieMass = 1},
        new Level{levelNo = 2, zombieCount = 15, zombieMass = 1},
        new Level{levelNo = 3, zombieCount = 18, zombieMass = 1.2f},
        new Level{levelNo = 4, zombieCount = 20, zombieMass = 1.3f},
        new Level{levelNo = 5, zombieCount = 22, zombieMass = 1.4f},
        new Level{levelNo = 6, zombieCount = 25, zombieMass = 1.4f},
        new Level{levelNo = 7, zombieCount = 25, zombieMass = 1.5f},
        new Level{levelNo = 8, zombieCount = 30, zombieMass = 1.5f},
        new Level{levelNo = 9, zombieCount = 33, zombieMass = 1.5f},
        new Level{levelNo = 10, zombieCount = 35, zombieMass = 1.6f},
        new Level{levelNo = 11, zombieCount = 35, zombieMass = 1.8f},
        new Level{levelNo = 12, zombieCount = 35, zombieMass = 1.9f},
        new Level{levelNo = 13, zombieCount = 38, zombieMass = 2f},
        new Level{levelNo = 14, zombieCount = 40, zombieMass = 2.1f},
        new Level{levelNo = 15, zombieCount = 45, zombieMass = 2.2f},
        new Level{levelNo = 16, zombieCount = 45, zombieMass = 2.3f},
        new Level{levelNo = 17, zombieCount = 45, zombieMass = 2.3f},
        new Level{levelNo = 18, zombieCount = 48, zombieMass = 2.4f},
        new Level{levelNo = 19, zombieCount = 50, zombieMass = 2.4f},
        new Level{levelNo = 20, zombieCount = 50, zombieMass = 2.5f},
        new Level{levelNo = 21, zombieCount = 50, zombieMass = 2.6f},
        new Level{levelNo = 22, zombieCount = 55, zombieMass = 2.5f},
        new Level{levelNo = 23, zombieCount = 57, zombieMass = 2.5f},
        new Level{levelNo = 24, zombieCount = 60, zombieMass = 2.5f},
        new Level{levelNo = 25, zombieCount = 60, zombieMass = 2.6f},
        new Level{levelNo = 26, zombieCount = 62, zombieMass = 2.6f},
        new Level{levelNo = 27, zombieCount = 65, zombieMass = 2.8f},
        new Level{levelNo = 28, zombieCount = 65, zombieMass = 2.8f},
        new Level{levelNo = 29, zombieCount = 65, zombieMass = 3},
    };

    void Awake()
    {
        if (Instance)
            Destroy(gameObject);
        else
            Instance = this;

        // With no saved value this is 0, so the first GetNextLevel returns levels[0] with levelNo
        // 1.
        currentLevel = PlayerPrefs.GetInt("Level", 0);
    }

    public Level GetNextLevel()
    {
        // Past the end of the table, the last entry keeps being served with its count and mass,
        // and only its levelNo is raised. At currentLevel 29 it returns levelNo 30 with 65 zombies
        // and mass 3.
        if (currentLevel >= levels.Length)
        {
            var lastLevel = levels[levels.Length - 1];
            lastLevel.levelNo = currentLevel + 1;
            currentLevel++;
            return lastLevel;
        }
        // The counter is incremented before indexing: currentLevel 4 becomes 5 and returns
        // levels[4], the level numbered 5.
        currentLevel++;
        return levels[currentLevel - 1];
    }
}
