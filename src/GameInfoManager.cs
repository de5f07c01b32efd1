/*
 * Returns a constant version string and an always-true achievement-blocking flag.
 */
using UnityEngine;

public static class GameInfoManager
{
    public static string gameVersion { get { return "1.1.3"; } }

    public static bool blockAchievements { get { return true; } }
}
