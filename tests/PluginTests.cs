using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using ModelReplacement;
using PossessedMasks;
using UnityEngine;
using Xunit;

// The tests share the console and the one patched plug-in, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class PluginTests
{
    // The plug-in is loaded once, as the example loads it with every add-on, since patching twice
    // would run every prefix twice. The suit is registered beforehand to reach the error path.
    private static readonly string _startLog;

    /// <summary>
    /// xUnit makes an instance per test, so this runs before any test. Registering hatsunemiku
    /// first makes the plug-in's own registration fail on the dictionary's duplicate key.
    /// </summary>
    static PluginTests() => _startLog = Capture(() =>
    {
        ModelReplacementAPI.RegisterSuitModelReplacement("hatsunemiku", typeof(object));
        Assembly.Load("Example").EntryPoint.Invoke(null, new object[] { new[] { "ModelReplacementAPI", "MikuModel", "PossessedMasks" } });
    });

    private static string Capture(Action action)
    {
        TextWriter console = Console.Out;
        var log = new StringWriter();
        Console.SetOut(log);
        // The finally restores the console even when the action throws, so later output does not
        // go into a discarded writer.
        try { action(); } finally { Console.SetOut(console); }
        return log.ToString();
    }

    private static string RunExample(params string[] addOns)
    {
        // Each run is a fresh process, so its registrations and patches start empty, unlike those
        // in this process.
        string example = Path.Combine(AppContext.BaseDirectory, "Example.dll");
        using Process process = Process.Start(new ProcessStartInfo("dotnet", [example, .. addOns]) { RedirectStandardOutput = true });
        // All output is read before waiting, so the child cannot block on a full pipe.
        string output = process.StandardOutput.ReadToEnd();
        process.WaitForExit();
        return output;
    }

    [Fact]
    public void StartRegistersSuitsWhenTheAddOnsArePresent()
    {
        string none = RunExample();
        Assert.Contains("[Warning:GarnoLio] [SolrarexSuitFix] ModelReplacementAPI not found", none);
        Assert.Contains("[Info   :GarnoLio] GarnoLio loaded.", none);

        string apiAlone = RunExample("ModelReplacementAPI");
        Assert.Contains("Type MikuModel_NotDefault.MRMIKU not found — hatsunemiku skipped", apiAlone);
        Assert.Contains("GarnoLio loaded.", apiAlone);

        string all = RunExample("ModelReplacementAPI", "MikuModel", "PossessedMasks");
        Assert.Contains("Registered hatsunemiku → MikuModel_NotDefault.MRMIKU", all);
        Assert.Contains("GarnoLio loaded.", all);

        // A failed registration is logged with the add-on's own message, and loading goes on.
        Assert.Contains("Failed to register hatsunemiku: An item with the same key has already been added", _startLog);
        Assert.Contains("GarnoLio loaded.", _startLog);
    }

    [Fact]
    public void CrawlerLongClipsWaitForThePreviousOneToEnd()
    {
        var crawler = new GameObject();
        crawler.AddComponent<CrawlerAI>();
        var child = new GameObject();
        child.transform.parent = crawler.transform;
        AudioSource source = child.AddComponent<AudioSource>();
        AudioClip longClip = AudioClip.Create("long", 12000, 1, 1000, false);
        AudioClip shortClip = AudioClip.Create("short", 2000, 1, 1000, false);

        // At 1000 Hz, longClip lasts 12 s and shortClip 2 s. The one-shot at 30 runs until 42. At
        // 35 the three long calls are expected to be dropped and the short one kept. At 41.9 the
        // long one is still dropped, and at 42 it plays, giving long, short, long.
        Time.time = 30f;
        source.PlayOneShot(longClip);
        Time.time = 35f;
        source.clip = longClip;
        source.Play();
        source.Play(0UL);
        source.PlayOneShot(longClip, 1f);
        source.PlayOneShot(shortClip);
        Time.time = 41.9f;
        source.PlayOneShot(longClip);
        Time.time = 42f;
        source.Play();
        Assert.Equal(new[] { longClip, shortClip, longClip }, source.played);

        // A source on the crawler's own object also counts. With no clip set, the single Play is
        // recorded as null.
        AudioSource silent = crawler.AddComponent<AudioSource>();
        silent.Play();
        Assert.Equal(new AudioClip[] { null }, silent.played);

        // With no CrawlerAI on the object or its parents, long clips play back to back.
        AudioSource outside = new GameObject().AddComponent<AudioSource>();
        outside.PlayOneShot(longClip);
        outside.PlayOneShot(longClip);
        Assert.Equal(2, outside.played.Count);
    }

    [Fact]
    public void NullReferencesInTheGameAreSwallowed()
    {
        var game = new GameObject();
        // A null objectCode and a null player would each throw a null reference here. The test
        // expects neither call to throw.
        game.AddComponent<TerminalAccessibleObject>().Update();
        game.AddComponent<AudioReverbTrigger>().ChangeAudioReverbForPlayer(null);

        // Any other exception still surfaces.
        TerminalAccessibleObject emptyCode = game.AddComponent<TerminalAccessibleObject>();
        emptyCode.objectCode = "";
        Assert.Throws<IndexOutOfRangeException>(emptyCode.Update);
    }

    [Fact]
    public void PossessedMasksNullReferenceIsSwallowedWithAWarning()
    {
        // Nowhere is absent from the moons table, so the stub throws a null reference that is
        // logged as a warning.
        string log = Capture(() => Utils.TweakSpawnChanceAndMoons("Nowhere:30"));
        Assert.Contains("[Warning:GarnoLio] [PossessedMasksFix] Swallowed NRE in TweakSpawnChanceAndMoons", log);

        // With North present the lookup succeeds, so the bad number surfaces as a FormatException.
        Utils.moons["North"] = new Moon();
        Assert.Throws<FormatException>(() => Utils.TweakSpawnChanceAndMoons("North:often"));
    }
}
