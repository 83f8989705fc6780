/*
 * Pins down the rules beneath the player flows: mission unlocking, upgrade pricing, item use, the
 * quick bar, pickups, offers and purchases, timers, weapons, hits, mission end and saving. Most
 * tests open a mission, drive one system directly or through commands, and compare its state with
 * expected numbers. Theories run the same steps over several cases. Static hooks such as ItemUse
 * and TimerEvent are subscribed to record reports; they start empty because the base class clears
 * them.
 */
using System.Collections.Generic;
using System.Linq;
using Belderix;
using Belderix.Bomb;
using Belderix.Controller;
using Belderix.Enum;
using Belderix.Inventory;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The rules, branches and error paths the jobs rest on.
/// </summary>
public class RuleTests : GameTest
{
    [Theory]
    [InlineData(1, 1, 2)]
    [InlineData(2, 1, 2)]
    [InlineData(3, 3, 3)]
    public void MissionUnlockRule(int unlocked, int finished, int expected)
    {
        // SetUnlockedMission loads the pref first. The cases: 1 unlocked with mission 1 done gives
        // 2; 2 unlocked with mission 1 done stays 2; 3 unlocked with mission 3 done stays 3.
        PlayerPrefs.SetInt("UnlockedMission", unlocked);
        GameAssets.Data.SetUnlockedMission();
        GameAssets.Data.MissionCompleted(finished);
        Assert.Equal(expected, GameAssets.Data.UnlockedMission);
        Assert.Equal(expected, PlayerPrefs.GetInt("UnlockedMission"));
    }

    [Theory]
    [InlineData(0, 10f, 12f, 100)]
    [InlineData(3, 16f, 24f, 400)]
    public void UpgradeValueNextValueAndPrice(int savedLevel, float value, float next, int price)
    {
        // At level 0 the pistol's damage reads 10, next 12, price 100; at level 3 it reads 16,
        // next 24, price 400. Next then sets the value to the old next, saves one more level and
        // adds 100 to the price.
        PlayerPrefs.SetInt("PistolDamage", savedLevel);
        Details.Upgrade upgrade = Detail(InventoryType.Pistol).upgradeList[0];
        upgrade.SetValue(InventoryType.Pistol);
        Assert.Equal(value, upgrade.Value);
        Assert.Equal(next, upgrade.NextValue);
        Assert.Equal(price, upgrade.getUpgradePrice);
        upgrade.Next(InventoryType.Pistol);
        Assert.Equal(next, upgrade.Value);
        Assert.Equal(savedLevel + 1, PlayerPrefs.GetInt("PistolDamage"));
        Assert.Equal(price + 100, upgrade.getUpgradePrice);
    }

    [Theory]
    [InlineData(InventoryType.Grenade, true, 5f, 3f, 1, false)]
    [InlineData(InventoryType.Grenade, true, 1f, 0f, 1, false)]
    [InlineData(InventoryType.Drinks, true, 0f, 0f, 1, false)]
    [InlineData(InventoryType.Grenade, true, 0f, 0f, 0, true)]
    [InlineData(InventoryType.Health, false, 5f, 5f, 0, false)]
    public void UseAmountAndReuse(InventoryType type, bool owned, float amount, float left, int uses, bool offer)
    {
        // An owned item spends from its amount and reports the spend through ItemUse: 5 grenades
        // fall to 3 in one use of 2, and 1 falls to 0. Empty drinks still report one use of 0.
        // Empty grenades report nothing and open the purchase popup. An item that is not owned
        // does nothing.
        Play();
        Details detail = Detail(type);
        detail.picked = owned;
        detail.amount = amount;
        List<float> used = new List<float>();
        InventorySystem.ItemUse += (t, a) => used.Add(a);
        detail.inventoryItem.Use();
        Do("wait 0");
        Assert.Equal(left, detail.amount);
        Assert.Equal(uses, used.Count);
        Assert.Equal(amount - left, used.Sum());
        Assert.Equal(offer, Shown("PurchasePopup"));
    }

    [Fact]
    public void QuickBarHoldsTwoAndReplacesTheOldest()
    {
        // The bar holds two weapons with the newest first. The SMG joins the pistol, the RPG
        // pushes the pistol out, and using the SMG again keeps the order. The player's ammo label
        // is the SMG entry's amount text.
        Play();
        InventorySystem system = InventorySystem.Instance;
        Transform bar = Find("QuickBar").transform;
        InventoryItem[] Items() => Enumerable.Range(0, bar.childCount).Select(i => bar.GetChild(i).GetComponent<InventoryItem>()).ToArray();
        InventoryType[] Bar() => Items().Select(i => i.getType()).ToArray();
        Assert.Equal(new[] { InventoryType.Pistol }, Bar());
        system.OnInventoryItemUse(InventoryType.SMG, 0);
        Do("wait 0");
        Assert.Equal(new[] { InventoryType.SMG, InventoryType.Pistol }, Bar());
        system.OnInventoryItemUse(InventoryType.RPG, 0);
        Do("wait 0");
        Assert.Equal(new[] { InventoryType.RPG, InventoryType.SMG }, Bar());
        system.OnInventoryItemUse(InventoryType.SMG, 0);
        Do("wait 0");
        Assert.Equal(new[] { InventoryType.RPG, InventoryType.SMG }, Bar());
        Assert.Same(Items()[1].GetAmountText, Get<UIControl>("Player").Ammo);
    }

    [Fact]
    public void PickingOneItemRemovesOnlyThatEntry()
    {
        Play();
        // Picking one of three bag items removes only that entry. The sparkle ends within 1.1
        // seconds, but the bag stays while items remain. Leaving and coming back lists only what
        // is left.
        Do("move Player 6 0 -6");
        Do("click Grenade");
        Assert.Equal(new[] { "SMG", "Drinks" }, Kids("PickupPanel"));
        Assert.True(Shown("SupplyBagSparkle"));
        Do("wait 1.1");
        Assert.False(Shown("SupplyBagSparkle"));
        Assert.True(Shown("SupplyBag"));
        Do("move Player 0 0 0");
        Assert.Empty(Kids("PickupPanel"));
        Do("move Player 6 0 -6");
        Do("click Drinks");
        Assert.Equal(new[] { "SMG" }, Kids("PickupPanel"));
        Assert.Equal(2, Detail(InventoryType.Drinks).amount);
    }

    [Fact]
    public void DirectApplyPickupIsUsedOneSecondLater()
    {
        Play();
        Health health = Get<Health>("Player");
        health.health = 50;
        // A picked health kit is stored as 25 and applied between 0.9 and 1.1 seconds later. This
        // lifts health from 50 to 75 and empties the stock.
        Do("move Player 0 0 -6");
        Do("click Health");
        Assert.Equal(25, Detail(InventoryType.Health).amount);
        Do("wait 0.9");
        Assert.Equal(50, health.health);
        Do("wait 0.2");
        Assert.Equal(75, health.health);
        Assert.Equal(0, Detail(InventoryType.Health).amount);
    }

    [Fact]
    public void DiscountRotationSkipsBoughtCard()
    {
        // A failed purchase keeps the same card. After a paid purchase the first card is hidden
        // for good, and thirty 5-second rotations show, one card at a time, exactly the two other
        // types.
        DiscountItem Card() => Find("OfferCards").GetComponentInChildren<DiscountItem>();
        DiscountItem first = Card();
        Do("click BuyOffer");
        Assert.Same(first, Card());
        AdsManager.PurchasesSucceed = true;
        Do("click BuyOffer");
        Assert.False(first.gameObject.activeSelf);
        HashSet<InventoryType> seen = new HashSet<InventoryType>();
        for (int i = 0; i < 30; i++)
        {
            Do("wait 5");
            Assert.Single(Kids("OfferCards"));
            seen.Add(Card().myDetail.type);
        }
        Assert.Equal(2, seen.Count);
        Assert.DoesNotContain(first.myDetail.type, seen);
    }

    [Theory]
    [InlineData(InventoryType.SMG, 1, "BUY")]
    [InlineData(InventoryType.SMG, 2, "Watch Video")]
    [InlineData(InventoryType.Health, 0, "Watch Video")]
    public void InappOfferUntilRefusedMaxTimes(InventoryType type, int refusals, string offer)
    {
        // Refusing the paid offer and then the video offer counts as one refusal. After one
        // refusal the SMG is still offered for sale; after two it is offered only as a video.
        // Health is a video offer from the start.
        Play();
        for (int i = 0; i < refusals; i++)
        {
            Offer(InventoryType.Grenade);
            Do("click PurchaseNo");
            Assert.Equal("Watch Video", Text("PurchaseYesLabel"));
            Do("click PurchaseNo");
            Assert.False(Shown("PurchasePopup"));
        }
        Offer(type);
        Assert.Equal(offer, Text("PurchaseYesLabel"));
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void InappPurchaseGrantsOnlyWhenPaid(bool paid)
    {
        Play();
        // A failed payment leaves the SMG unbought with 0 rounds and the popup open. A paid one
        // grants 30 rounds and closes the popup.
        AdsManager.PurchasesSucceed = paid;
        Offer(InventoryType.SMG);
        Do("click PurchaseYes");
        Assert.Equal(paid, Detail(InventoryType.SMG).purchased);
        Assert.Equal(paid ? 30 : 0, Detail(InventoryType.SMG).amount);
        Assert.Equal(!paid, Shown("PurchasePopup"));
    }

    [Fact]
    public void UpgradeShortfallAndEveryCloseUnsubscribes()
    {
        // With 50 cash against a price of 100, the box shows the shortfall and stays open. After
        // closing it with BoxClose and then with BoxNo, the buy at 250 must charge 100 only once,
        // leaving 200 and level 1.
        Generic.Instance.Cash = 50;
        Do("click StoreUpgradeBuy");
        Do("click BoxYes");
        Assert.Contains("your cash =50  and upgrade price is :100", Text("BoxDetail"));
        Assert.True(Shown("GameBox"));
        Do("click BoxClose");
        Assert.False(Shown("GameBox"));
        Assert.True(Shown("StoreModel"));
        Do("click StoreUpgradeBuy");
        Do("click BoxNo");
        Generic.Instance.Cash = 250;
        Do("click StoreUpgradeBuy");
        Do("click BoxYes");
        Assert.Equal(200, Generic.Instance.Cash);
        Assert.Equal(1, PlayerPrefs.GetInt("PistolDamage"));
    }

    [Fact]
    public void TimerReportsContinueNextStopCompleted()
    {
        Play();
        // With 0.5 of 5 seconds gone the timer reads "00 : 04". Starting reports Continue and
        // StopTimer reports Stop. Restarting a running timer reports Next and then Continue.
        // Completed comes once, when the 1-second timer runs out, and the timer is then hidden.
        List<GamePlayUI.TimerState> states = new List<GamePlayUI.TimerState>();
        GamePlayUI.TimerEvent += states.Add;
        GamePlayUI ui = GameController.Instance.gameplayUI;
        ui.StartTimer(5);
        Do("wait 0.5");
        Assert.Equal("00 : 04", Text("TimerText"));
        ui.StopTimer();
        Do("wait 0");
        Assert.False(Shown("Timer"));
        ui.StartTimer(1);
        Do("wait 0.5");
        ui.StartTimer(1);
        Assert.Equal(new[] { GamePlayUI.TimerState.Continue, GamePlayUI.TimerState.Stop, GamePlayUI.TimerState.Continue,
            GamePlayUI.TimerState.Next, GamePlayUI.TimerState.Continue }, states);
        Do("wait 1.2");
        Assert.Equal(GamePlayUI.TimerState.Completed, states.Last());
        Assert.Single(states, s => s == GamePlayUI.TimerState.Completed);
        Assert.False(Shown("Timer"));
    }

    [Theory]
    [InlineData(InventoryType.Pistol, 0, 10, 22, 2)]
    [InlineData(InventoryType.Pistol, 0, 30, 6, 3)]
    [InlineData(InventoryType.RPG, 7, 2, 3, 1)]
    public void AmmoPickupFitsOrOverflows(InventoryType type, int slot, int ammo, int left, int magazines)
    {
        // Ammo switches to that weapon's slot. Ten pistol rounds give AmmoLeft 22 and megazine 2;
        // 30 give 6 and 3; 2 RPG rounds give 3 and 1.
        Play();
        InventorySystem.Instance.OnInventoryItemUse(type, ammo);
        Assert.Equal(slot, Weapons.WeaponIndex);
        Assert.Equal(left, Gun(type).AmmoLeft);
        Assert.Equal(magazines, Gun(type).megazine);
    }

    [Theory]
    [InlineData(4, "AWP48Slot", 20f, true)]
    [InlineData(0, "PistolSlot", 40f, false)]
    [InlineData(9, "PistolSlot", 40f, false)]
    public void SwitchWeaponSetsSlotCameraAndAnimator(int index, string slot, float fov, bool rifle)
    {
        // Starts on slot 1 and zoomed in. Index 4 shows the AWP48 with field of view 20 and RIFLE
        // set; 0 and 9 both show the pistol with 40 and RIFLE unset.
        Play();
        Weapons.SwitchWeapon(1);
        Get<AnimStates>("Player").Zooming = true;
        Weapons.SwitchWeapon(index);
        Assert.True(Shown(slot));
        Assert.False(Shown("SMGSlot"));
        Assert.False(Get<AnimStates>("Player").Zooming);
        Assert.Equal(fov, Get<CameraRig>("MainCamera").cameraSettings.zoomFieldOfView);
        Assert.Equal(rifle, Get<Animator>("Player").GetBool("RIFLE"));
        Assert.Equal("SwitchWeapon", Get<Animator>("Player").Triggers.Last());
    }

    [Fact]
    public void FireRateEmptyClipAndReloadHint()
    {
        Play();
        WeaponInfo pistol = Gun(InventoryType.Pistol);
        // With 2 rounds loaded, one shot lands per 0.2-second wait, then a single empty click
        // follows. Only those two shots hit, leaving the enemy at 50. The reload hint appears once
        // fire is released.
        pistol.AmmoLeft = 2;
        Do("anim Player FireFree 1");
        Do("wait 0.2");
        Assert.Equal(1, pistol.AmmoLeft);
        Do("wait 0.2");
        Assert.Equal(0, pistol.AmmoLeft);
        Do("wait 0.4");
        Assert.Equal(1, AudioSource.PlayedAtPoint.Count(c => c.name == "EmptyShot"));
        Assert.Equal(50, Get<Health>("Enemy").health);
        Assert.False(Shown("ReloadHint"));
        Do("anim Player FireFree 0");
        Assert.True(Shown("ReloadHint"));
    }

    [Theory]
    [InlineData("Enemy", 0, false, 75)]
    [InlineData("Enemy", 0, true, 80)]
    [InlineData("StaticEnemy", 8, false, 80)]
    [InlineData("Barrel", -8, false, 80)]
    public void ShotDamageByTarget(string target, int x, bool networked, float left)
    {
        // The plain enemy falls to 75, but only to 80 once the player has a PhotonView and the
        // flash and hit prefabs are registered by name. The static enemy at x = 8 and the barrel
        // at x = -8 also end at 80.
        Play();
        if (networked)
        {
            Find("Player").AddComponent<PhotonView>();
            foreach (GameObject prefab in new[] { Weapons.CurrentWeapon.MuzzleFlash, Weapons.hitEffect })
                Resources.Register(prefab.name, prefab);
        }
        Do("move Player " + x + " 0 0");
        Do("anim Player FireFree 1");
        // The targets keep health in different component types, so the first component whose
        // health field reads as a float is used.
        MonoBehaviour hit = Find(target).GetComponents<MonoBehaviour>().First(m => Kit.Get(m, "health") is float);
        Assert.Equal(left, Kit.Get(hit, "health"));
    }

    [Theory]
    [InlineData("Default", "MetalEffect")]
    [InlineData("brick", "BrickEffect")]
    [InlineData("wood", "woodEffect")]
    [InlineData("water", "waterEffect")]
    [InlineData("glass", "glassEffect")]
    [InlineData("dirt", "dirtEffect")]
    [InlineData("", "missEffect")]
    public void SurfaceEffects(string surface, string effect)
    {
        Play();
        GameObject wall = new GameObject("Wall");
        wall.transform.position = new Vector3(0, 0, 5);
        wall.AddComponent<BoxCollider>().size = new Vector3(4, 4, 1);
        // Each surface type maps to its own effect field on WeaponControl, and a wall without a
        // SurfaceType gets missEffect. One effect spawns at z 4.49, just short of the wall's face
        // at 5 - 1 / 2 = 4.5.
        if (surface != "")
            wall.AddComponent<SurfaceType>().TypeOfSurface = System.Enum.Parse<Surface>(surface);
        Do("anim Player FireFree 1");
        GameObject[] effects = Engine.Roots.Where(g => g.name.EndsWith("Effect(Clone)")).ToArray();
        Assert.Equal(((GameObject)Kit.Get(Weapons, effect)).name + "(Clone)", Assert.Single(effects).name);
        Assert.Equal(4.49f, effects[0].transform.position.z, 3);
    }

    [Fact]
    public void GrenadeThrowSpawnsAndCounts()
    {
        Play();
        // With one grenade in stock the button starts a throw. The Throw event spawns one
        // forward-moving rigidbody clone and uses up the grenade, and the throw state clears
        // within 1.1 seconds.
        InventorySystem.Instance.OnInventoryItemUse(InventoryType.Grenade, 1);
        Do("click GrenadeButton");
        Assert.True(Weapons.IsThrow);
        Assert.Contains("ThrowGrenade", Get<Animator>("Player").Triggers);
        Do("call Player WeaponControl GrenadeAnimationEvent Throw");
        GameObject grenade = Engine.Roots.Single(g => g.name.EndsWith("(Clone)") && g.GetComponent<Rigidbody>());
        Assert.True(grenade.GetComponent<Rigidbody>().velocity.z > 0);
        Assert.False(Get<ThrowGrenade>("Player").IsAvailable);
        Do("wait 1.1");
        Assert.False(Weapons.IsThrow);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void FirstOfCompleteOrFailWins(bool completeFirst)
    {
        // Only the first of complete or fail counts, so the panel shown matches the first call,
        // and the first stat reads 2 either way.
        Play();
        Do("wait 2.5");
        GameController controller = GameController.Instance;
        if (completeFirst)
            controller.OnMissionCompleted();
        controller.OnMissionFailed();
        controller.OnMissionCompleted();
        Do("wait 2");
        Assert.Equal(completeFirst, Shown("ResultsPanel"));
        Assert.Equal(!completeFirst, Shown("FailPanel"));
        Assert.Equal(2, GameAssets.Data.gameStats[0].value);
    }

    [Fact]
    public void ShoulderSwitchCompletesControlsStep()
    {
        // Switching shoulder flips RHS and the camera side, and also saves the controls tutorial
        // as done and hides it.
        Play();
        Do("click ShoulderRight");
        Assert.True(Get<AnimStates>("Player").RHS);
        Assert.Equal(CameraRig.Shoulder.Right, Get<CameraRig>("MainCamera").shoulder);
        Assert.False(Shown("TutorialControls"));
        Assert.Equal(1, PlayerPrefs.GetInt("Tutorial"));
        Do("click ShoulderLeft");
        Assert.False(Get<AnimStates>("Player").RHS);
        Assert.Equal(CameraRig.Shoulder.Left, Get<CameraRig>("MainCamera").shoulder);
    }

    [Fact]
    public void BombDefusedByGenericButtonThenHostageRescued()
    {
        Play();
        // Near the bomb the generic button shows the defuse icon. Defusing hides the button even
        // after coming back, and reaching x = -20 then ends the game.
        Do("move Player -10 0 6");
        Assert.True(Shown("GenericButton"));
        Assert.Equal("DefuseIcon", Get<Image>("GenericButton").sprite.name);
        Do("click GenericButton");
        Assert.True(Get<PlantedBombBehaviour>("EnemyBomb").isDefuse);
        Assert.False(Shown("GenericButton"));
        Do("move Player 0 0 0");
        Do("move Player -10 0 6");
        Assert.False(Shown("GenericButton"));
        Do("move Player -20 0 0");
        Assert.True(GameController.Instance.IsGameEnd);
    }

    [Fact]
    public void StockSavedAndRestored()
    {
        // Amounts come back as whole numbers, so 2.7 grenades load as 2. An item with 0 left is no
        // longer picked after a restart, while the pistol stays picked.
        Detail(InventoryType.SMG).purchased = true;
        Detail(InventoryType.Grenade).amount = 2.7f;
        Detail(InventoryType.Drinks).amount = 0;
        Restart();
        Assert.True(Detail(InventoryType.SMG).purchased);
        Assert.Equal(2, Detail(InventoryType.Grenade).amount);
        Assert.False(Detail(InventoryType.Drinks).picked);
        Assert.True(Detail(InventoryType.Pistol).picked);
    }

    [Theory]
    [InlineData(false, 1, "SMG")]
    [InlineData(true, 1, null)]
    [InlineData(true, 2, "RPG")]
    public void ClaimOfferedUntilClaimed(bool claimed, int unlocked, string offered)
    {
        // The reward popup comes back on every start until the reward is claimed. Once mission 2
        // is unlocked it offers the RPG.
        if (claimed)
            Do("click Claim");
        PlayerPrefs.SetInt("UnlockedMission", unlocked);
        Restart();
        Assert.Equal(offered != null, Shown("ClaimPopup"));
        if (offered != null)
            Assert.Equal(offered, Text("ClaimItem"));
        Assert.Equal(claimed, Detail(InventoryType.SMG).purchased);
    }
}
