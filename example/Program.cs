// The start: does the mod loader's part, which these machines lack. It loads the add-ons named on
// the command line, as if installed beside the plug-in, then adds the plug-in to a new GameObject,
// so that Awake runs.
using System.Reflection;
using GarnoLio;
using UnityEngine;

foreach (string name in args)
    Assembly.Load(name);
new GameObject().AddComponent<Plugin>();
