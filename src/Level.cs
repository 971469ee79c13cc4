/*
 * Per-level data, plus the screen states ScreensManager switches between.
 */
using UnityEngine;

public struct Level {
    public int levelNo;
    public int zombieCount;
    public float zombieMass;
}

public enum Screens { MAIN, GAME, END, PASS }
