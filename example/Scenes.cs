/*
 * Builds the two scenes, and Register maps the names "MainMenu" and "Gameplay" to these builders.
 * Each builder creates objects with Kit, attaches the game's components through Add with fields
 * set by name, and wires Buttons to component methods. Order matters: a component, row or template
 * is created before the component whose field must hold it. Templates live under an inactive
 * "Prefabs" root. Buttons that change scene route through AdsManager.Instance.LoadScene.
 */
using System;
using System.Linq;
using Belderix;
using Belderix.Achievements;
using Belderix.Bomb;
using Belderix.Controller;
using Belderix.Enum;
using Belderix.GamePlay;
using Belderix.Inventory;
using Belderix.Mission;
using Belderix.Missions;
using Belderix.Store;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Vehicle;
using static Kit;

/// <summary>
/// Builders of the "MainMenu" and "Gameplay" scenes: the game's real components with their
/// serialized fields set by name and each Button wired to the method the scene calls.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        // These names must match the strings passed to SceneManager.LoadScene, such as "MainMenu"
        // in Commands.Start.
        Engine.RegisterScene("MainMenu", MainMenu);
        Engine.RegisterScene("Gameplay", Gameplay);
    }

    static void LoadScene(string name)
    {
        // Scene changes go through the AdsManager instance; in these builders it is added only by
        // MainMenu.
        AdsManager.Instance.LoadScene(name);
    }

    static CanvasRenderer CR(GameObject go)
    {
        // Fields typed as CanvasRenderer receive this. Only Panel adds one, so CR on an object
        // made by Obj, Txt or Img finds none.
        return go.GetComponent<CanvasRenderer>();
    }

    static void MainMenu()
    {
        // Because the root is inactive, every template beneath it is inactive in hierarchy and is
        // skipped by Commands.Walk() and Show.
        Transform prefabs = Obj("Prefabs", null, false).transform;
        Add<Generic>(Obj("Generic"), "gameData", GameAssets.Data, "ivDetail", GameAssets.Inventory);
        GameObject sound = Obj("SoundController");
        // The sound list gets one type/clip entry per pair in GameAssets.Sounds, and each
        // AudioSource sits on its own child object.
        Add<SoundController>(sound, "sounds", GameAssets.Sounds.Select(s => (object)R("type", s.Key, "clip", s.Value)).ToArray(),
            "musicSource", Obj("Music", sound.transform).AddComponent<AudioSource>(), "soundSource", Obj("Sfx", sound.transform).AddComponent<AudioSource>());
        Add<AdsManager>(Obj("AdsManager"));
        Add<AchievementsManager>(Obj("AchievementsManager"));

        Transform menu = Panel("Menu", null).transform;
        Add<RandomBg>(Img("Background", menu).gameObject, "loadingBG", new object[] { GameAssets.Icon("Background1"), GameAssets.Icon("Background2") });
        Txt("MenuTitle", menu, "SELECT MISSION");
        // The component is added before the mission buttons so their lambdas can capture it.
        MissionSelection selection = Add<MissionSelection>(menu.gameObject);
        foreach (MissionDetail.Mission m in GameAssets.Missions)
            Btn("Mission" + m.No, menu, () => selection.ShowDetail(m));
        Transform dialog = Panel("MissionDialog", menu, false).transform;
        Button locked = Btn("Locked", dialog);
        // A non-interactable button is left out of Show and cannot be found by the click command.
        locked.interactable = false;
        Txt("LockedLabel", locked.transform, "LOCKED");
        // The keys are the component's own field names, spelling included, for example
        // "parentDailog"; any other spelling throws MissingFieldException.
        Set(selection, "parentDailog", dialog.gameObject, "missionNoText", Txt("MissionNo", dialog), "titleText", Txt("MissionTitle", dialog),
            "detailText", Txt("MissionDetail", dialog), "cashText", Txt("MissionCash", dialog), "xpText", Txt("MissionXp", dialog),
            "enemyText", Txt("MissionEnemies", dialog), "gunText", Txt("MissionGun", dialog), "timeText", Txt("MissionTime", dialog),
            "playButton", Btn("Play", dialog, () => LoadScene("Gameplay")), "lockButton", locked);
        Btn("CloseDialog", dialog, selection.HideDailogBox);

        Transform store = Panel("Store", menu).transform;
        // true gives the store's upgrade row a "StoreUpgradeBuy" button, and its row template sits
        // under Prefabs.
        Add<StoreItem>(store.gameObject, "itemModel", Txt("StoreModel", store, "PISTOL").gameObject, "type", InventoryType.Pistol,
            "upgradePrefab", UpgradeRow("StoreUpgrade", prefabs, true), "upgradeGroup", CR(Panel("StoreUpgrades", store)));

        Transform offers = Panel("Offers", menu).transform;
        Transform card = Panel("OfferCard", prefabs).transform;
        // The offer card is built under Prefabs and passed as discountItemPrefab; only the
        // "OfferCards" panel is active on screen.
        DiscountItem offer = Add<DiscountItem>(card.gameObject, "typeText", Txt("OfferItem", card), "priceText", Txt("OfferPrice", card),
            "icon", Img("OfferIcon", card), "buyButton", Btn("BuyOffer", card));
        Add<DiscountOffer>(offers.gameObject, "discountItemPrefab", offer, "canvasParent", CR(Panel("OfferCards", offers)));

        Transform claim = Panel("ClaimPopup", menu, false).transform;
        // Two claim entries tie SMG to mission 1 and RPG to mission 2, built as R dictionaries for
        // the list field.
        MissionClaimInventory claims = Add<MissionClaimInventory>(claim.gameObject,
            "claimInventories", new object[] { R("type", InventoryType.SMG, "missionNo", 1), R("type", InventoryType.RPG, "missionNo", 2) },
            "name", Txt("ClaimItem", claim), "detail", Txt("ClaimDetail", claim), "price", Txt("ClaimPrice", claim),
            "amountTitle", Txt("ClaimAmountTitle", claim), "amount", Txt("ClaimAmount", claim), "icon", Img("ClaimIcon", claim),
            "upgradeGroup", CR(Panel("ClaimUpgrades", claim)), "upgradePrefab", UpgradeRow("ClaimUpgrade", prefabs, false));
        Btn("Claim", claim, claims.OnClaimButton);

        Transform box = Panel("GameBox", menu, false).transform;
        Button yes = Btn("BoxYes", box), no = Btn("BoxNo", box);
        // The type is written in full because the namespace and the class share the name GameBox.
        GameBox.GameBox gameBox = Add<GameBox.GameBox>(box.gameObject, "title", Txt("BoxTitle", box), "topBar", Txt("BoxTopBar", box),
            "detail", Txt("BoxDetail", box), "icon", Img("BoxIcon", box), "positive", Txt("BoxYesLabel", yes.transform),
            "negative", Txt("BoxNoLabel", no.transform), "positiveButton", yes, "negativeButton", no, "exitButton", Btn("BoxClose", box));
        // This component is added last, once gameBox and claims exist to be stored in it.
        Add<MainMenuController>(menu.gameObject, "gameBox", gameBox, "claimInventory", claims);
    }

    static InventoryUpgrade UpgradeRow(string name, Transform parent, bool clickable)
    {
        // Child names derive from the row name; "ClaimUpgrade" gives ClaimUpgradeStat,
        // ClaimUpgradeValue, ClaimUpgradeBar and ClaimUpgradeIcon. The row's own CanvasRenderer
        // goes into the "Item" field.
        GameObject row = Panel(name, parent);
        Transform t = row.transform;
        InventoryUpgrade up = Add<InventoryUpgrade>(row, "Item", CR(row), "_TiteText", Txt(name + "Stat", t), "_ValueText", Txt(name + "Value", t),
            "_Filler", Img(name + "Bar", t), "_Icon", Img(name + "Icon", t));
        if (clickable)
            Btn(name + "Buy", t, up.OnItemClick);
        return up;
    }

    static InventoryItem ItemView(string name, Transform parent, Func<InventoryItem, UnityAction> click, bool active = true)
    {
        Button b = Btn(name, parent, null, active);
        Transform t = b.transform;
        // The itemDetail field is filled through a nested R dictionary. Child names such as
        // "Title" repeat across every view, so Commands.Find returns only the first in hierarchy
        // order.
        InventoryItem item = Add<InventoryItem>(b.gameObject, "itemDetail", R("titleText", Txt("Title", t), "ammountText", Txt("Amount", t),
            "ammountTitleText", Txt("AmountTitle", t), "iconImage", Img("Icon", t)));
        if (click != null)
            b.onClick.AddListener(click(item));
        return item;
    }

    static void Gameplay()
    {
        Transform prefabs = Obj("Prefabs", null, false).transform;
        // The flash and grenade templates sit under the inactive Prefabs root.
        GameObject flash = Obj("MuzzleFlash", prefabs);
        GameObject grenade = Obj("ThrownGrenade", prefabs);
        grenade.AddComponent<Rigidbody>();
        grenade.AddComponent<PhotonView>();
        Add<CustomDestroy>(grenade, "m_TimeOut", 3f);

        GameObject controller = Obj("GameController");
        // The camera starts at (0, 2, -4), behind and above the player, who is at the origin.
        GameObject cam = Obj("MainCamera", null, true, 0, 2, -4);
        Add<CameraRig>(cam);
        Add<CamReposition>(cam);
        Add<NoMouseCursor>(cam);
        GameObject player = Player(flash, grenade);
        Transform missions = Obj("Missions").transform;
        // One inactive handler is made per mission, named MissionHandler1 to MissionHandler3, each
        // with an active StartPoint sibling. ToArray runs the lazy Select at once, before
        // GameController is added.
        object[] handlers = GameAssets.Missions.Select(m => (object)Add<MissionHandler>(Obj("MissionHandler" + m.No, missions, false),
            "startPoint", Obj("StartPoint" + m.No, missions).transform)).ToArray();
        // GameController comes after the player and handlers, so its fields can hold them.
        Add<GameController>(controller, "iv_Type", InventoryType.Pistol, "mainPlayer", player, "mainCamera", cam, "missions", handlers);

        // Hud needs the player's WeaponControl for the grenade button, and World needs the
        // returned GamePlayUI for the water timer.
        World(Hud(prefabs, player.GetComponent<WeaponControl>()));
    }

    static GameObject Player(GameObject flash, GameObject grenade)
    {
        // The player is a 1×2×1 trigger at the origin; the "Player" tag is set right after.
        GameObject p = Spot("Player", 0, 0, 1, 2, 1);
        p.tag = "Player";
        Transform t = p.transform;
        p.AddComponent<Animator>();
        Add<AnimStates>(p);
        Add<IKControl>(p);
        Add<Health>(p);
        // The arguments run: type, pistol flag, clip ammo, total ammo, magazines, damage, fire
        // rate. Pistol, for example, is 12 in the clip, 36 total, 2 magazines, 20 damage and 0.3
        // rate. Only Pistol passes true for IsPistol, and every gun shares one flash.
        object[] guns =
        {
            Gun(t, InventoryType.Pistol, true, 12, 36, 2, 20, 0.3f, flash), Gun(t, InventoryType.SMG, false, 30, 90, 2, 12, 0.1f, flash),
            Gun(t, InventoryType.UMP42, false, 25, 75, 2, 15, 0.12f, flash), Gun(t, InventoryType.ACR62, false, 30, 90, 2, 18, 0.12f, flash),
            Gun(t, InventoryType.AWP48, false, 5, 15, 2, 80, 1f, flash), Gun(t, InventoryType.CM901H, false, 30, 90, 2, 22, 0.15f, flash),
            Gun(t, InventoryType.AR9, false, 30, 90, 2, 20, 0.12f, flash), Gun(t, InventoryType.RPG, false, 1, 3, 1, 200, 2f, flash)
        };
        // ThrowGrenade is created inline and stored in throwGrenade. The two blocked positions
        // mirror each other on x (0.3 and -0.3).
        Add<WeaponControl>(p, "weaponList", guns, "FistDamage", new object[] { Obj("Fist", t, false) }, "WeaponParent", t,
            "BlockedPos", Obj("BlockedPos", t, true, 0.3f, 0.4f, 0.3f).transform, "BlockedPosLHS", Obj("BlockedPosLHS", t, true, -0.3f, 0.4f, 0.3f).transform,
            "throwGrenade", Add<ThrowGrenade>(p, "grenadePrefab", grenade, "hand", Obj("GrenadeHand", t, true, 0.3f, 0.6f, 0.6f).transform));
        // SelectMany turns eight names into alternating name/object pairs for Set. Each effect
        // object is parented under flash's parent, which is Prefabs, so it stays inactive.
        Set(p.GetComponent<WeaponControl>(), new[] { "hitEffect", "missEffect", "BrickEffect", "MetalEffect", "woodEffect", "waterEffect", "glassEffect", "dirtEffect" }
            .SelectMany(n => new object[] { n, Obj(n, flash.transform.parent) }).ToArray());
        Add<InputControl>(p, "stamina", 50f);
        Add<UIControl>(p);
        Add<PlayerInventoryAction>(p, "drinkModel", Obj("DrinkModel", t, false));
        Add<CollisionDetector>(p);
        return p;
    }

    static WeaponDetail Gun(Transform player, InventoryType type, bool pistol, int ammo, int total, int mags, float damage, float rate, GameObject flash)
    {
        // Each slot starts inactive; its gun and grip are children, and one grip serves all four
        // hand references.
        GameObject slot = Obj(type + "Slot", player, false);
        Transform t = slot.transform;
        Transform gun = Obj(type + "Gun", t).transform;
        Transform grip = Obj(type + "Grip", gun).transform;
        // Each anchor is named from the type, for example "PistolReload", and sits directly under
        // the slot rather than under the gun.
        Func<string, float, float, float, Transform> anchor = (n, x, y, z) => Obj(type + n, t, true, x, y, z).transform;
        WeaponInfo info = Add<WeaponInfo>(slot, "LeftHand_R", grip, "RightHand_R", grip, "LeftHand_L", grip, "RightHand_L", grip,
            "bulletspawn", Obj(type + "Muzzle", gun, true, 0, 0, 0.5f).transform, "fireRate", rate, "Damage", damage, "recoilAmount", 0.05f,
            "recoilRecoverTime", 0.2f, "AmmoLeft", ammo, "Totalammo", total, "megazine", mags, "gunShot", GameAssets.Clip(type + "Shot"),
            "EmptyShot", GameAssets.Clip("EmptyShot"), "spray", 0.3f,
            "normalObjects", type == InventoryType.RPG ? new object[] { Obj("Rocket", gun) } : new object[0]);
        // Only AWP48 gets HasUIScope and a 20 FOV zoom; the others use 40.
        return Add<WeaponDetail>(slot, "MyTransform", gun, "ReloadHandTransform", anchor("Reload", 0.2f, 0.2f, 0.3f),
            "PlaceAimRHSTransform", anchor("AimRight", 0, 0, 0), "PlaceAimLHSTransform", anchor("AimLeft", 0, 0, 0),
            "PlaceHipTransform", anchor("Hip", 0.3f, 0.4f, 0.6f), "PlaceCoverTransform", anchor("Cover", 0.3f, 0.3f, 0.6f),
            "PlaceBlindFireTransform", anchor("BlindFire", 0, 0, 0), "PlaceBlindFireLHSTransform", anchor("BlindFireLeft", 0, 0, 0),
            "IsPistol", pistol, "HasUIScope", type == InventoryType.AWP48, "AimOffset", new Vector3(0.5f, 0, 0), "ZoomOffset", new Vector3(0.3f, 0, 1),
            "ZoomFOV", type == InventoryType.AWP48 ? 20f : 40f, "ivType", type, "MuzzleFlash", flash, "weaponInfo", info);
    }

    static void World(GamePlayUI ui)
    {
        // Each pickup carries three inventory types; the pistol box is at (0, -6) and the supply
        // bag at (6, -6).
        Pickup("Pickup", 0, -6, InventoryType.Pistol, InventoryType.Health, InventoryType.Cash);
        Pickup("SupplyBag", 6, -6, InventoryType.SMG, InventoryType.Grenade, InventoryType.Drinks);
        // The water trigger is on layer 4, and its UnityEvent calls ui.StartTimer(10) when
        // TriggerAction invokes "action".
        UnityEvent swim = new UnityEvent();
        swim.AddListener(() => ui.StartTimer(10));
        Add<TriggerAction>(Spot("Water", -10, -6, 4, 2, 4, true, 4), "action", swim);
        GameObject vehicle = Obj("RescueVehicle", null, true, 20, 0, 0);
        Add<MissionRescueVehicle>(vehicle);
        // The door is a 3×2×3 trigger on layer 20 at the vehicle's local origin, so it sits at
        // world x = 20.
        Spot("RescueDoor", 0, 0, 3, 2, 3, true, 20, vehicle.transform);
        Add<HostageRescue>(Spot("Hostage", -20, 0, 1, 2, 1, true, 20));
        // The bomb, bomb site, key and pickups all use layer 11.
        Add<PlantedBombBehaviour>(Spot("EnemyBomb", -10, 6, 2, 2, 2, true, 11));
        Add<BombPlantingPoint>(Spot("BombSite", 14, 6, 2, 2, 2, true, 11));
        Add<KeySystem>(Spot("Key", 10, -12, 1, 1, 1, true, 11), "keyIcon", GameAssets.Icon("KeyIcon"));

        GameObject enemy = Obj("Enemy", null, true, 0, 0, 10);
        // The solid body collider is a child, and its Hitmark points at the Health added to the
        // parent Enemy with a multiplier of 5.
        Add<Hitmark>(Spot("EnemyBody", 0, 0, 3, 3, 1, false, 0, enemy.transform), "HealthScript", Add<Health>(enemy), "DamageMultiplier", 5f);
        Add<StaticEnemy>(Spot("StaticEnemy", 8, 10, 3, 3, 1, false));
        Add<ObjectHealth>(Spot("Barrel", -8, 10, 3, 3, 1, false));
        Add<SurfaceType>(Spot("Wall", 0, 14, 30, 4, 1, false), "TypeOfSurface", Surface.brick);
        GameObject gate = Spot("Gate", 0, -20, 4, 3, 2);
        // The gate's Animator is on the child "GateDoor", not on the gate trigger.
        Add<CombatLevelOpen>(gate, "GateAnim", Obj("GateDoor", gate.transform).AddComponent<Animator>());
    }

    static GameObject Pickup(string name, float x, float z, params InventoryType[] items)
    {
        // Each pickup is a 2×2×2 trigger on layer 11. The items are cast to object so Kit.Value
        // can build the list field from object[].
        GameObject go = Spot(name, x, z, 2, 2, 2, true, 11);
        Transform t = go.transform;
        Add<PickUpItem>(go, "modelType", PickUpItem.ModelType.Box, "particle", Obj(name + "Sparkle", t, false),
            "models", new object[] { Obj(name + "Box", t), Obj(name + "Bag", t), Obj(name + "MysteryBox", t), Obj(name + "Empty", t) },
            "pickUpItems", items.Cast<object>().ToArray());
        return go;
    }

    static GamePlayUI Hud(Transform prefabs, WeaponControl weapons)
    {
        GameObject canvas = Panel("Canvas", null);
        Transform c = canvas.transform;
        GamePlayUI ui = Add<GamePlayUI>(canvas);
        // The HUD starts inactive; the Player entry in _UIList lists it to be shown.
        GameObject hud = Panel("HUD", c, false);
        Transform h = hud.transform;
        Btn("Pause", h, ui.OnPausedButtonClick);
        Button ivButton = Btn("Inventory", h);
        Btn("ShoulderLeft", h, () => ui.SwitchShoulder(false));
        Btn("ShoulderRight", h, () => ui.SwitchShoulder(true));
        Btn("GrenadeButton", h, weapons.OnGrenadeButton);
        // GenericButton starts inactive and is also stored as genericButton, with its Image as
        // iconImage.
        Button generic = Btn("GenericButton", h, ui.OnGenericButtonClick, false);
        GameObject tutorial = Panel("TutorialControls", h, false);
        Txt("TutorialText", tutorial.transform, "Tap ShoulderLeft or ShoulderRight to switch shoulders");
        GameObject quick = Panel("QuickBar", h);
        GameObject pickPanel = Panel("PickupPanel", h);
        // The pickup row template is inactive, sits under the active PickupPanel, and has its
        // click bound to Add.
        InventoryItem pickTemplate = ItemView("PickupItem", pickPanel.transform, i => i.Add, false);
        GameObject timer = Obj("Timer", h, false);
        GameObject msg = Obj("MessageBox", h, false);
        GameObject reload = Panel("Reloading", h, false);
        Txt("ReloadingText", reload.transform, "RELOADING");
        GameObject kills = Obj("EnemyKills", h);
        ProgressUI progress = Add<ProgressUI>(kills, "title", Txt("KillsTitle", kills.transform, "KILLS"), "count", Txt("KillsCount", kills.transform),
            "filler", Img("KillsBar", kills.transform));
        Image moveImage = Img("PickIcon", h, false);

        GameObject intro = Panel("IntroPanel", c, false);
        // The typing speed of 0.05 is set on the IntroText object.
        Add<TypeWritingEffect>(Txt("IntroText", intro.transform, "MISSION OVER").gameObject, "speed", 0.05f);
        GameObject pause = Panel("PausePanel", c, false);
        Txt("PausedText", pause.transform, "PAUSED");
        // Resume hands control back by activating the Player UI group.
        Btn("Resume", pause.transform, () => ui.ActiveUI(GamePlayUI.Type.Player));
        Btn("QuitToMenu", pause.transform, () => LoadScene("MainMenu"));
        GameObject fail = Panel("FailPanel", c, false);
        Txt("FailText", fail.transform, "MISSION FAILED");
        Btn("Retry", fail.transform, () => LoadScene("Gameplay"));
        Btn("Menu", fail.transform, () => LoadScene("MainMenu"));
        GameObject results = Results(c);

        // Each _UIList entry names the CanvasRenderers to show and to hide; GamePaused shows the
        // pause panel and hides the HUD. The Inventory group shows nothing and only hides the HUD.
        Set(ui, "genericButton", generic, "iconImage", generic.image, "controlsDialog", CR(tutorial), "reloading", CR(reload),
            "reloadHints", Add<WarningAnimationController>(Txt("ReloadHint", h, "RELOAD").gameObject).gameObject, "enemyKill", progress, "msgBox", msg,
            "msgTitle", Txt("MessageTitle", msg.transform), "msgText", Txt("MessageText", msg.transform), "TimerObject", timer,
            "timerText", Txt("TimerText", timer.transform), "_UIList", new object[]
            {
                Group(GamePlayUI.Type.Player, new[] { hud }, intro, pause),
                Group(GamePlayUI.Type.Intro, new[] { intro }, hud, pause),
                Group(GamePlayUI.Type.GamePaused, new[] { pause }, hud),
                Group(GamePlayUI.Type.MissionComplete, new[] { results }, intro, hud),
                Group(GamePlayUI.Type.MissionFail, new[] { fail }, intro, hud),
                Group(GamePlayUI.Type.Inventory, new GameObject[0], hud)
            });
        // The tutorial has a single Controls step that uses the inactive TutorialControls panel.
        Add<GameTutorial>(canvas, "steps", new object[] { R("type", GameTutorial.StepType.Controls, "panel", tutorial) });
        Add<BombPlantingController>(canvas, "plantIcon", GameAssets.Icon("PlantIcon"), "defuseIcon", GameAssets.Icon("DefuseIcon"));
        // The inventory and purchase components go on the same canvas as GamePlayUI.
        Inventory(canvas, prefabs, ivButton, quick, pickPanel, pickTemplate, moveImage);
        Purchase(canvas);
        return ui;
    }

    static object Group(GamePlayUI.Type type, GameObject[] show, params GameObject[] hide)
    {
        // The entry's name is the enum text, for example "MissionComplete".
        return R("name", type.ToString(), "type", type, "activeList", show.Select(g => (object)CR(g)).ToArray(),
            "deactiveList", hide.Select(g => (object)CR(g)).ToArray());
    }

    static GameObject Results(Transform c)
    {
        GameObject results = Panel("ResultsPanel", c, false);
        Transform r = results.transform;
        Txt("ResultsTitle", r, "MISSION COMPLETE");
        GameObject stars = Obj("Stars", r);
        Transform buttons = Obj("ResultButtons", r).transform;
        // The stars animate after 0.5 and the buttons after 1; both Home and Replay are created
        // without listeners.
        Add<MissionCompleted>(results, "homeButton", Btn("Home", buttons), "replayButton", Btn("Replay", buttons), "stars", stars.AddComponent<Animator>(),
            "missionNO", Txt("ResultMission", r), "missionDetail", Txt("ResultDetail", r), "totalEnemies", Txt("ResultEnemies", r),
            "xp", Txt("ResultXp", r), "cash", Txt("ResultCash", r), "bonusCash", Txt("ResultBonus", r), "time", Txt("ResultTime", r),
            "completionTime", Txt("ResultCompletionTime", r),
            "animatedList", new object[] { R("name", "Stars", "Obj", stars, "timeDelay", 0.5f), R("name", "Buttons", "Obj", buttons.gameObject, "timeDelay", 1f) });
        return results;
    }

    static void Inventory(GameObject canvas, Transform prefabs, Button ivButton, GameObject quick, GameObject pickPanel, InventoryItem pickTemplate, Image moveImage)
    {
        GameObject screen = Panel("InventoryScreen", canvas.transform, false);
        Transform s = screen.transform;
        Txt("InventoryTitle", s, "INVENTORY");
        Transform sel = Panel("SelectedItem", s).transform;
        // Two non-clickable upgrade rows fill upgradeList, and UseSelected and Buy are created
        // without listeners.
        InventorySelected selected = Add<InventorySelected>(sel.gameObject, "title", Txt("SelectedTitle", sel), "description", Txt("SelectedDetail", sel),
            "amountName", Txt("SelectedAmountTitle", sel), "amount", Txt("SelectedAmount", sel), "icon", Img("SelectedIcon", sel),
            "selectButton", Btn("UseSelected", sel), "buyButton", Btn("Buy", sel), "selectedText", Txt("SelectedMark", sel, "SELECTED").gameObject,
            "upgradeList", new object[] { UpgradeRow("Upgrade1", sel, false), UpgradeRow("Upgrade2", sel, false) });
        Btn("BackToGame", s, selected.PlayButton);
        Transform vehicles = Panel("Vehicles", s).transform;
        Transform vPrefab = Obj("VehicleItem", prefabs).transform;
        // There are three groups, each with a template under Prefabs. Survival items call Use on
        // click, while Weapon and Gift items call Select. Quick-bar items use QuickUse.
        Add<InventorySystem>(canvas, "playerInventoryObj", screen, "ivSelector", Img("Selector", s), "selectorOffset", new Vector3(0, -20, 0),
            "ivGroups", new object[]
            {
                R("name", "Weapon", "type", InventoryGroup.Weapon, "InstantiateObj", ItemView("WeaponItem", prefabs, i => i.Select).gameObject, "uiParrent", Panel("Weapons", s).transform),
                R("name", "Survival", "type", InventoryGroup.Survival, "InstantiateObj", ItemView("SurvivalItem", prefabs, i => i.Use).gameObject, "uiParrent", Panel("Survival", s).transform),
                R("name", "Gift", "type", InventoryGroup.Gift, "InstantiateObj", ItemView("GiftItem", prefabs, i => i.Select).gameObject, "uiParrent", Panel("Gifts", s).transform)
            },
            "quickCanvasTransform", quick.transform, "quickItemPrefab", ItemView("QuickItem", prefabs, i => i.QuickUse).gameObject,
            "selectedItem", selected, "pickUpInventoryObj", pickPanel, "pickObject", pickTemplate.gameObject, "ivButton", ivButton,
            "moveImage", moveImage, "vCanvasTransform", CR(vehicles.gameObject),
            "vItemPrefab", Add<vItem>(vPrefab.gameObject, "nameText", Txt("VehicleName", vPrefab)));
    }

    static void Purchase(GameObject canvas)
    {
        Transform p = Panel("PurchasePopup", canvas.transform, false).transform;
        p.gameObject.AddComponent<Animator>();
        Button yes = Btn("PurchaseYes", p), no = Btn("PurchaseNo", p);
        InstantPurchaseItem item = Add<InstantPurchaseItem>(p.gameObject, "title", Txt("PurchaseTitle", p), "name", Txt("PurchaseItem", p),
            "detail", Txt("PurchaseDetail", p), "icon", Img("PurchaseIcon", p), "postiveButtonText", Txt("PurchaseYesLabel", yes.transform),
            "negativeButtonText", Txt("PurchaseNoLabel", no.transform));
        // The listeners are added here because both buttons exist before the InstantPurchaseItem
        // they call.
        yes.onClick.AddListener(item.PositveButtonClick);
        no.onClick.AddListener(item.NegativeButtonClick);
        // maxInappCancel is set to 2 on InstantPurchase, which is added to the canvas.
        Add<InstantPurchase>(canvas, "instantItem", item, "maxInappCancel", 2);
    }
}
