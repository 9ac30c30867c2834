// Stand-in for the store client (Steamworks). It signs in to nothing and grants nothing: SteamManager.Initialized
// stays false unless a caller (a test) sets it, and SteamUserStats only records in memory the achievement names
// set and how often stats were stored, so callers and tests can read them back.
using System.Collections.Generic;

public static class SteamManager
{
    public static bool Initialized { get; set; }
}

namespace Steamworks
{
    public static class SteamUserStats
    {
        static readonly object gate = new object();
        static readonly HashSet<string> achieved = new HashSet<string>();
        static readonly HashSet<string> stored = new HashSet<string>();
        static int storeCount;

        public static IReadOnlyCollection<string> Achieved { get { lock (gate) return new List<string>(achieved); } }
        public static IReadOnlyCollection<string> Stored { get { lock (gate) return new List<string>(stored); } }
        public static int StoreCount { get { lock (gate) return storeCount; } }

        public static bool SetAchievement(string pchName)
        {
            lock (gate) achieved.Add(pchName);
            return true;
        }

        public static bool StoreStats()
        {
            lock (gate) { storeCount++; stored.UnionWith(achieved); }
            return true;
        }

        public static void Clear()
        {
            lock (gate) { achieved.Clear(); stored.Clear(); storeCount = 0; }
        }
    }
}
