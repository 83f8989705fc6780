/*
 * Builds the game's shared data objects once: the mission list, the GameData settings, the
 * inventory with its items, and a clip for each sound type. Everything goes through Kit.Asset and
 * Kit.R, which set serialized fields by name through reflection, so each string key must match a
 * real field name or Set throws MissingFieldException. Create must run before anything reads the
 * static fields, because Scenes reads Data, Inventory, Missions and Sounds while building. Icon
 * caches sprites by name, while Clip makes a new clip on every call.
 */
using System.Collections.Generic;
using Belderix;
using Belderix.Enum;
using Belderix.Inventory;
using MissionDetail;
using UnityEngine;
using static Kit;

/// <summary>
/// The game's assets, made once as Unity would load them from files: settings and progress data,
/// the inventory with its items, the missions, and blank sprites and clips.
/// </summary>
public static class GameAssets
{
    /// <summary>
    /// All four public fields stay null until Create assigns them, and a second Create call
    /// replaces them with new objects.
    /// </summary>
    public static GameData Data;
    public static InventoryDetail Inventory;
    public static List<Mission> Missions;
    public static Dictionary<SoundController.SoundType, AudioClip> Sounds;
    /// <summary>
    /// This cache is what makes two Icon calls with the same name share one Sprite.
    /// </summary>
    static readonly Dictionary<string, Sprite> sprites = new Dictionary<string, Sprite>();

    public static Sprite Icon(string name)
    {
        // On a miss the new sprite is stored before it is returned, so Icon("SoundOn") called
        // twice gives the same instance both times.
        if (!sprites.TryGetValue(name, out Sprite s))
            sprites[name] = s = new Sprite { name = name };
        return s;
    }

    public static AudioClip Clip(string name)
    {
        // There is no cache here, so calling Clip("EmptyShot") twice yields two distinct clips
        // that share a name.
        return new AudioClip { name = name };
    }

    public static void Create()
    {
        // Each mission is a flat list of name/value pairs handed to Set. For example, "Time" with
        // 125f goes to the field named Time, and an int such as 500 is converted by Kit.Value if
        // the field is a different primitive type.
        Missions = new List<Mission>
        {
            Asset<Mission>("Mission1", "No", 1, "Title", "Rescue", "Detail", "Reach the rescue vehicle", "Cash", 500, "Xp", 200, "Enemy", 5, "Time", 125f, "Gun", InventoryType.Pistol),
            Asset<Mission>("Mission2", "No", 2, "Title", "Hostage", "Detail", "Free the hostage", "Cash", 800, "Xp", 300, "Enemy", 8, "Time", 300f, "Gun", InventoryType.SMG),
            Asset<Mission>("Mission3", "No", 3, "Title", "Demolition", "Detail", "Defuse the bomb", "Cash", 1200, "Xp", 500, "Enemy", 12, "Time", 420f, "Gun", InventoryType.RPG)
        };

        // Nested R dictionaries fill the field's existing instance or create a new one, and
        // object[] becomes the field's list or array. The second vehicle entry sets only Name, so
        // its other fields keep their defaults.
        Data = Asset<GameData>("GameData",
            "detail", R("SoundOnIcon", Icon("SoundOn"), "SoundOffIcon", Icon("SoundOff"), "totalMissions", 3, "unlockedMission", 1),
            "_mission", R("icons", new object[] { Icon("MissionIcon1"), Icon("MissionIcon2"), Icon("MissionIcon3") }),
            "gameStats", new object[] { R("type", Statistics.Type.SurvivalTime) },
            "vehicleList", new object[] { R("Name", "Jeep", "Purchased", true), R("Name", "Truck") });

        Inventory = Asset<InventoryDetail>("InventoryDetail", "ivList", new object[]
        {
            Item(InventoryType.Pistol, InventoryGroup.Weapon, "Ammo", 12, 12, 0, true, "Sidearm", Upgrade(10, 2, 100)),
            Item(InventoryType.SMG, InventoryGroup.Weapon, "Ammo", 0, 30, 500, false, "Fast firing", Upgrade(15, 3, 150), "smg", "smg_discount"),
            Item(InventoryType.RPG, InventoryGroup.Weapon, "Rockets", 0, 2, 1500, false, "Rocket launcher", null, "rpg", "rpg_discount"),
            Item(InventoryType.Drinks, InventoryGroup.Survival, "Cans", 1, 1, 50, false, "Restores stamina, reusable"),
            Item(InventoryType.Health, InventoryGroup.Survival, "HP", 0, 25, 100, false, "Heals on pick-up", null, "health"),
            Item(InventoryType.Grenade, InventoryGroup.Survival, "Grenades", 0, 2, 200, false, "Hand grenade", null, "grenade", "grenade_discount"),
            Item(InventoryType.Cash, InventoryGroup.Gift, "Cash", 0, 100, 0, false, "Gift")
        });
        // isReuse is not among Item's pairs, so it is set here on the built entry. Item sets
        // picked to the purchased flag, which is false for drinks, so the assignment below
        // overrides it to true.
        Details drinks = Inventory.getCurrentDetail(InventoryType.Drinks);
        drinks.isReuse = true;
        drinks.picked = true;
        Inventory.getCurrentDetail(InventoryType.Health).isDirectApply = true;

        Sounds = new Dictionary<SoundController.SoundType, AudioClip>();
        // One clip is made per enum value, named after it with "Clip" appended.
        foreach (SoundController.SoundType t in System.Enum.GetValues(typeof(SoundController.SoundType)))
            Sounds[t] = Clip(t + "Clip");
    }

    static Dictionary<string, object> Upgrade(float value, float start, int price)
    {
        // Every upgrade built here has the Damage type and the shared "DamageIcon" sprite; only
        // value, start and price vary.
        return R("Value", value, "type", InventoryUpgradeType.Damage, "Icon", Icon("DamageIcon"), "StartValue", start, "InitialPrice", price);
    }

    static Dictionary<string, object> Item(InventoryType type, InventoryGroup group, string title, float amount, float pick, int price, bool purchased, string text,
        Dictionary<string, object> upgrade = null, string sku = null, string discountSku = null)
    {
        // picked mirrors purchased, and hasDiscountOffer is true exactly when a discount SKU is
        // passed. upgradeList becomes an empty array rather than null when there is no upgrade,
        // and the sprite name comes from the type, for example "PistolIcon".
        return R("name", type.ToString(), "type", type, "uiGroup", group, "amountTitle", title, "amount", amount, "pickAmount", pick,
            "priceInCash", price, "purchased", purchased, "picked", purchased, "weaponShortDetails", text, "ivSprite", Icon(type + "Icon"),
            "inappSKU", sku, "discountSKU", discountSku, "hasDiscountOffer", discountSku != null,
            "IsUpgrade", upgrade != null, "upgradeList", upgrade == null ? new object[0] : new object[] { upgrade });
    }
}
