/*
 * Applies every Harmony patch in this assembly on load, then finds a model-replacement API by
 * reflection and, if it is present, registers one suit type under a suit name. Reflection lets the
 * plugin load even when the soft dependencies are absent, and each failed lookup logs a message
 * and skips instead of throwing. RegisterSuits must run before RegisterSuit, because RegisterSuit
 * calls the method that RegisterSuits stores.
 */
using System;
using System.Linq;
using BepInEx;
using BepInEx.Logging;
using HarmonyLib;
using UnityEngine;

namespace GarnoLio
{
    [BepInPlugin("SolrarexBeepBoop.GarnoLio", "GarnoLio", "1.1.0")]
    [BepInDependency("meow.ModelReplacementAPI", BepInDependency.DependencyFlags.SoftDependency)]
    [BepInDependency("miku_QuavovioMOD", BepInDependency.DependencyFlags.SoftDependency)]
    public class Plugin : BaseUnityPlugin
    {
        internal static ManualLogSource Logger;

        private static Type _mrapiType;
        private static System.Reflection.MethodInfo _registerMethod;

        private void Awake()
        {
            Logger = base.Logger;

            // PatchAll scans this assembly for [HarmonyPatch] classes, so the patches in the other
            // classes take effect here.
            new Harmony("SolrarexBeepBoop.GarnoLio").PatchAll();
            RegisterSuits();

            Logger.LogInfo("GarnoLio loaded.");
        }

        private static void RegisterSuits()
        {
            _mrapiType = AppDomain.CurrentDomain.GetAssemblies()
                .SelectMany(a => { try { return a.GetTypes(); } catch { return Array.Empty<Type>(); } })
                .FirstOrDefault(t => t.FullName == "ModelReplacement.ModelReplacementAPI");

            if (_mrapiType == null)
            {
                Logger.LogWarning("[SolrarexSuitFix] ModelReplacementAPI not found — suit fixes skipped");
                return;
            }

            // The overload must match (string, Type) exactly, or the lookup returns null.
            _registerMethod = _mrapiType.GetMethod("RegisterSuitModelReplacement",
                System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static,
                null, new[] { typeof(string), typeof(Type) }, null);

            if (_registerMethod == null)
            {
                Logger.LogError("[SolrarexSuitFix] RegisterSuitModelReplacement not found on ModelReplacementAPI");
                return;
            }

            RegisterSuit("MikuModel_NotDefault.MRMIKU",       "hatsunemiku");
        }

        private static void RegisterSuit(string typeName, string suitName)
        {
            Type suitType = AppDomain.CurrentDomain.GetAssemblies()
                .SelectMany(a => { try { return a.GetTypes(); } catch { return Array.Empty<Type>(); } })
                .FirstOrDefault(t => t.FullName == typeName);

            if (suitType == null)
            {
                Logger.LogWarning($"[SolrarexSuitFix] Type {typeName} not found — {suitName} skipped");
                return;
            }

            try
            {
                _registerMethod.Invoke(null, new object[] { suitName, suitType });
                Logger.LogInfo($"[SolrarexSuitFix] Registered {suitName} → {typeName}");
            }
            catch (Exception ex)
            {
                // Reflection wraps exceptions thrown by the invoked method, so the inner message
                // is logged when there is one.
                Logger.LogError($"[SolrarexSuitFix] Failed to register {suitName}: {ex.InnerException?.Message ?? ex.Message}");
            }
        }
    }
}
