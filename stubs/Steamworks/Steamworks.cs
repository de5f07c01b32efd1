// Stand-in for the Steam wrapper (Steamworks.SteamUserStats and the global SteamManager): no
// Steam client runs here, so SteamManager.Initialized is false; stats are kept in memory.
using System.Collections.Generic;

namespace Steamworks
{
    public static class SteamUserStats
    {
        public static readonly HashSet<string> unlocked = new HashSet<string>();
        public static int storeCalls;
        public static bool SetAchievement(string name) { unlocked.Add(name); return true; }
        public static bool StoreStats() { storeCalls++; return true; }
    }
}

public class SteamManager : UnityEngine.MonoBehaviour
{
    public static bool Initialized => false;
}
