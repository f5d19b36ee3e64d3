using System;
using System.Collections.Generic;
using HarmonyLib;
using UnityEngine;
using Object = UnityEngine.Object;

namespace GarnoLio
{
    [HarmonyPatch]
    internal static class BakushinFixPatches
    {
        /// <summary>
        /// Keyed by AudioSource instance ID; holds the Time.time at which the last long clip on
        /// that source ends. Entries are never removed.
        /// </summary>
        private static readonly Dictionary<int, float> _endTimes = new Dictionary<int, float>();

        // One method covers all AudioSource objects — no per-instance patching needed.
        // If this AudioSource's owner has a CrawlerAI component and the clip is at least 10 seconds long,
        // block it if the previous one hasn't finished yet.
        private static bool ShouldPlay(AudioSource source, AudioClip clip, bool record = true)
        {
            // Short clips and sources without a CrawlerAI parent play untouched, so only the
            // enemy's long clips are throttled.
            if (clip == null || clip.length < 10f) return true;
            if (source.GetComponentInParent<CrawlerAI>() == null) return true;

            int id = source.GetInstanceID();
            float now = Time.time;

            // A blocked call does not extend the end time. For example, a 12 s clip started at 30
            // s blocks further long clips on that source until 42 s.
            if (_endTimes.TryGetValue(id, out float end) && now < end) return false;

            if (record) _endTimes[id] = now + clip.length;
            return true;
        }

        // This call forwards to the volume overload, whose prefix records the end time; recording
        // it here as well would make that prefix block the very clip being started.
        [HarmonyPatch(typeof(AudioSource), "PlayOneShot", new[] { typeof(AudioClip) })]
        [HarmonyPrefix]
        private static bool PatchPlayOneShot(AudioSource __instance, AudioClip clip) =>
            ShouldPlay(__instance, clip, record: false);

        [HarmonyPatch(typeof(AudioSource), "PlayOneShot", new[] { typeof(AudioClip), typeof(float) })]
        [HarmonyPrefix]
        private static bool PatchPlayOneShotVolume(AudioSource __instance, AudioClip clip, float volumeScale) =>
            ShouldPlay(__instance, clip);

        /// <summary>
        /// Both Play overloads read the clip assigned to the source rather than taking one as an
        /// argument.
        /// </summary>
        [HarmonyPatch(typeof(AudioSource), "Play", new Type[] { })]
        [HarmonyPrefix]
        private static bool PatchPlay(AudioSource __instance) =>
            ShouldPlay(__instance, __instance.clip);

        [HarmonyPatch(typeof(AudioSource), "Play", new[] { typeof(ulong) })]
        [HarmonyPrefix]
        private static bool PatchPlayDelayed(AudioSource __instance, ulong delay) =>
            ShouldPlay(__instance, __instance.clip);
    }
}
