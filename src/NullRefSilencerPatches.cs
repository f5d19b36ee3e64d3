/*
 * Harmony finalizers on two game methods swallow any NullReferenceException they throw, and pass
 * every other exception on unchanged.
 */
using HarmonyLib;
using System;

namespace GarnoLio
{
    [HarmonyPatch]
    internal static class NullRefSilencerPatches
    {
        [HarmonyPatch(typeof(TerminalAccessibleObject), "Update")]
        [HarmonyFinalizer]
        private static Exception SilenceTerminalAccessibleUpdate(Exception __exception)
        {
            // Returning null tells Harmony the exception is handled; returning it keeps it thrown.
            return __exception is NullReferenceException ? null : __exception;
        }

        [HarmonyPatch(typeof(AudioReverbTrigger), "ChangeAudioReverbForPlayer")]
        [HarmonyFinalizer]
        private static Exception SilenceReverbTriggerNull(Exception __exception)
        {
            return __exception is NullReferenceException ? null : __exception;
        }
    }
}
