/*
 * Gives every game test a common fixture and its helpers. The constructor wipes the engine, saved
 * prefs and static hooks, then starts the command console. Dispose fails the test if anything
 * written to the error stream mentions an exception. The helpers click, wait and find objects by
 * name through Commands, and read game state from GameAssets. Restart rebuilds the assets and
 * scenes partway through a test and keeps what the inventory saved.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Belderix;
using Belderix.Enum;
using Belderix.Inventory;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts as the example does: a clean engine and saved data, fresh assets, both scenes
/// registered and the main menu loaded. Exceptions the engine logs from game code fail the test.
/// </summary>
public abstract class GameTest : IDisposable
{
    /// <summary>
    /// Collects everything written to the error console from the constructor on, so that Dispose
    /// can search it.
    /// </summary>
    private readonly StringWriter errors = new StringWriter();

    protected GameTest()
    {
        Engine.Reset();
        PlayerPrefs.DeleteAll();
        AdsManager.PurchasesSucceed = false;
        AudioSource.PlayedAtPoint.Clear();
        Input.mousePosition = Vector3.zero;
        InventorySystem.ItemPick = InventorySystem.ItemDrop = InventorySystem.ItemUse = null;
        // Clears these non-public static event fields by reflection, so handlers added in an
        // earlier test cannot fire in this one. If a name no longer matches, GetField returns null
        // and SetValue throws.
        foreach ((Type type, string name) in new[] { (typeof(GamePlayUI), "TimerEvent"), (typeof(GamePlayUI), "onClick"),
            (typeof(GameBox.GameBox), "PositiveClick"), (typeof(GameBox.GameBox), "NegativeClick"), (typeof(GameBox.GameBox), "ExitClick") })
            type.GetField(name, BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
        Console.SetError(errors);
        Commands.Start();
    }

    public void Dispose()
    {
        Assert.DoesNotContain("Exception", errors.ToString());
    }

    /// <summary>
    /// Quits and starts again: the inventory asset saves on unload and restores on load, as in Unity.
    /// </summary>
    protected static void Restart()
    {
        // OnDisable runs before the reset so the inventory asset writes its state while it still
        // exists. OnEnable on the newly created asset then reads that state back.
        Engine.Send(GameAssets.Inventory, "OnDisable");
        Engine.Reset();
        GameAssets.Create();
        Engine.Send(GameAssets.Inventory, "OnEnable");
        Scenes.Register();
        SceneManager.LoadScene("MainMenu");
        Engine.Step(Commands.Frame);
        Engine.Step(Commands.Frame);
    }

    protected static string Do(string line)
    {
        string output = Commands.Run(line);
        // Output containing either marker fails the test at once, so a mistyped name or a click on
        // an inactive button is caught where it happens.
        Assert.DoesNotContain("error:", output);
        Assert.DoesNotContain("no active button", output);
        return output;
    }

    protected static void Play(int mission = 1)
    {
        Do("click Mission" + mission);
        Do("click Play");
        Do("wait 0.1");
    }

    protected static GameObject Find(string name)
    {
        return Commands.Walk().FirstOrDefault(g => g.name == name) ?? Commands.Find(name);
    }

    protected static T Get<T>(string name)
    {
        return Find(name).GetComponent<T>();
    }

    protected static bool Shown(string name)
    {
        return Find(name).activeInHierarchy;
    }

    protected static string Text(string name)
    {
        return Get<Text>(name).text;
    }

    protected static string[] Kids(string parent)
    {
        Transform t = Find(parent).transform;
        return Enumerable.Range(0, t.childCount).Select(t.GetChild).Where(c => c.gameObject.activeSelf).Select(c => c.name).ToArray();
    }

    protected static Details Detail(InventoryType type)
    {
        return GameAssets.Inventory.getCurrentDetail(type);
    }

    protected static WeaponControl Weapons
    {
        get { return Get<WeaponControl>("Player"); }
    }

    protected static WeaponInfo Gun(InventoryType type)
    {
        return Get<WeaponInfo>(type + "Slot");
    }

    protected static void Offer(InventoryType type)
    {
        InstantPurchase.Instance.Show(Detail(type));
        Do("wait 0");
    }
}
