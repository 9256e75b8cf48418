using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as `play` does, on a save folder of its own, and drives it with play's commands.
/// Each Launch is a new start of the program on the same save: the game's static state starts over.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly string save = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

    protected GameTest() => Launch();

    protected void Launch()
    {
        foreach (Type t in typeof(GameManager).Assembly.GetTypes())
            foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                if (!f.IsLiteral && !f.IsInitOnly) f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
        UnbiasedTime.Offset = TimeSpan.Zero;
        StandInStore.PayNextPurchase = false;
        foreach (string name in new[] { "Issued", "Owned" })
        {
            object receipts = typeof(StandInStore).GetField(name, BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
            receipts.GetType().GetMethod("Clear").Invoke(receipts, null);
        }
        typeof(I2.Loc.LocalizationManager).GetField("currentLanguage", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
        UnityEngine.Analytics.Analytics.Events.Clear();
        DeviceNotifications.Scheduled.Clear();
        Application.OpenedURLs.Clear();
        Host.Start(save);
    }

    /// <summary>A play command; fails on an exception the game threw meanwhile.</summary>
    protected string Run(string command)
    {
        string output = Host.Run(command);
        Assert.DoesNotContain("exception:", output);
        Assert.False(output.StartsWith("error:"), output);
        return output;
    }

    protected void Frames(int n) => Run("frames " + n);

    protected string Texts() => Run("texts");

    protected static T Find<T>() where T : Object => Object.FindObjectOfType<T>();

    /// <summary>A save past the first-time tutorials and the terms prompt, then a new start on it.</summary>
    protected void LaunchPastTutorials()
    {
        foreach (string key in new[] { "TapToStopBall", "GameplayObjective", "HasCompletedOpenStore", "HasCompletedFoundAHat", "HasCompletedMetaFlowTutorial" })
            PlayerPrefsX.SetBool(key, true);
        PlayerPrefs.SetInt("IsShowPolicy", 1);
        CostumeManager.UnlockCostumeWithID(Costume.ID.Costume01);
        Launch();
    }

    public void Dispose()
    {
        PlayerLoop.Reset();
        try { Directory.Delete(save, true); } catch (IOException) { }
    }
}
