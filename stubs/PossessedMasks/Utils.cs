// Small working replacement for the optional Possessed Masks add-on: it sets a spawn chance on each
// moon of a table that its caller fills.
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace PossessedMasks
{
    public class Moon
    {
        public int spawnChance;
    }

    public static class Utils
    {
        public static readonly Dictionary<string, Moon> moons = new Dictionary<string, Moon>();

        // Takes entries such as "North:30,South:10". A moon that the table lacks throws a null
        // reference; a malformed entry throws as the parsing does.
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void TweakSpawnChanceAndMoons(string config)
        {
            foreach (string entry in config.Split(','))
            {
                string[] parts = entry.Split(':');
                moons.GetValueOrDefault(parts[0]).spawnChance = int.Parse(parts[1]);
            }
        }
    }
}
