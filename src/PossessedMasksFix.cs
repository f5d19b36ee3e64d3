using System;
using System.Reflection;
using HarmonyLib;

namespace GarnoLio
{
    // Possessed Masks can throw deep in TweakSpawnChanceAndMoons, breaking Mirage's setup.
    [HarmonyPatch]
    internal static class PossessedMasksFix
    {
        // Returning false when the other add-on is absent makes Harmony skip this patch class
        // instead of failing, as it would on a null target method.
        [HarmonyPrepare]
        private static bool Prepare() => TargetMethod() != null;

        [HarmonyTargetMethod]
        private static MethodBase TargetMethod()
        {
            var t = AccessTools.TypeByName("PossessedMasks.Utils");
            return t != null
                ? AccessTools.Method(t, "TweakSpawnChanceAndMoons")
                : null;
        }

        [HarmonyFinalizer]
        private static Exception Finalizer(Exception __exception)
        {
            // Only null references are swallowed so that the caller's setup continues; other
            // exceptions still surface.
            if (__exception is NullReferenceException)
            {
                Plugin.Logger.LogWarning("[PossessedMasksFix] Swallowed NRE in TweakSpawnChanceAndMoons — Mirage should now initialize correctly.");
                return null;
            }
            return __exception;
        }
    }
}
