/*
 * Runs the game's player-facing flows from end to end through the command console. Each test
 * clicks buttons, moves the player and waits simulated seconds. It then checks which objects are
 * shown, label texts, saved prefs, cash and inventory amounts. Every test begins on the main menu
 * that the base class sets up, and Play opens a mission first where gameplay is needed. A few
 * tests build a bare object with one component and check that component on its own.
 */
using System.Linq;
using Belderix;
using Belderix.Controller;
using Belderix.Enum;
using Belderix.Inventory;
using Belderix.Player;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// One test a job the game offers, run from the start on the example's scenes.
/// </summary>
public class JobTests : GameTest
{
    [Theory]
    [InlineData(0)]
    [InlineData(1)]
    public void MissionStart(int tutorialDone)
    {
        // The prefs are written before Restart, so the rebuilt game loads with mission 2 unlocked
        // and the tutorial flag that the case needs.
        PlayerPrefs.SetInt("UnlockedMission", 2);
        PlayerPrefs.SetInt("Tutorial", tutorialDone);
        PlayerPrefs.SetInt("StartHeliMission", 1);
        Restart();
        AdsManager.Instance.ShowBanner();
        Play(2);
        Assert.True(Shown("MissionHandler2"));
        Assert.False(Shown("MissionHandler1"));
        Assert.Equal("GamePlayClip", Get<AudioSource>("Music").Played.Last().name);
        Assert.False(AdsManager.Instance.isBannerShowing);
        Assert.True(Shown("HUD"));
        // The controls tutorial is shown only when the saved tutorial flag was 0.
        Assert.Equal(tutorialDone == 0, Shown("TutorialControls"));
        Assert.Equal(tutorialDone == 1, GameAssets.Data.IsTutorialCompleted);
        Assert.True(GameAssets.Data.IsHeliMissionCompleted);
    }

    [Fact]
    public void MissionEnd()
    {
        Play();
        Do("wait 3.8");
        // Deals 100 damage to the player after 3.8 seconds of play, which must end the mission as
        // failed.
        Do("call Player Health Takedamage 100");
        Assert.True(AdsManager.Instance.isBannerShowing);
        Assert.False(Weapons.enabled);
        Assert.Equal(3, GameAssets.Data.gameStats[0].value);
        Assert.True(Shown("IntroPanel"));
        Assert.False(Shown("HUD"));
        // The fail panel must appear between 1.3 and 1.6 seconds after death, and these two waits
        // bracket that delay.
        Do("wait 1.3");
        Assert.False(Shown("FailPanel"));
        Do("wait 0.3");
        Assert.True(Shown("FailPanel"));
    }

    [Theory]
    [InlineData("Replay", false)]
    [InlineData("Home", true)]
    public void ResultsScreen(string button, bool menu)
    {
        Play();
        GameController.Instance.OnMissionCompleted();
        Do("wait 16");
        Assert.Equal(2, PlayerPrefs.GetInt("UnlockedMission"));
        Assert.Equal(new[] { "01", "Reach the rescue vehicle", "05", "200", "500", "700", "02:05" },
            new[] { "ResultMission", "ResultDetail", "ResultEnemies", "ResultXp", "ResultCash", "ResultBonus", "ResultTime" }.Select(Text));
        // The cash total of 1200 equals the shown 500 cash plus the 700 bonus, and the xp equals
        // the shown 200.
        Assert.Equal(1200, Generic.Instance.Cash);
        Assert.Equal(200, Generic.Instance.Xp);
        // The results screen pauses time, and either button must set it back to 1.
        Assert.Equal(0, Time.timeScale);
        Do("click " + button);
        Do("wait 0.1");
        Assert.Equal(1, Time.timeScale);
        // MenuTitle exists only after going Home and HUD only after Replay, so these checks tell
        // which scene was loaded.
        Assert.Equal(menu, Commands.Walk().Any(g => g.name == "MenuTitle"));
        Assert.Equal(!menu, Commands.Walk().Any(g => g.name == "HUD"));
    }

    [Fact]
    public void LeavingDuringCountUpKeepsRewards()
    {
        Play();
        GameController.Instance.OnMissionCompleted();
        // Leaving after 3.5 seconds, before the count-up ends, must still credit the same totals
        // as waiting for it.
        Do("wait 3.5");
        Do("click Home");
        Do("wait 0.1");
        Assert.Equal(1200, Generic.Instance.Cash);
        Assert.Equal(200, Generic.Instance.Xp);
    }

    [Fact]
    public void ProgressKeptAcrossRestart()
    {
        // With no saved progress mission 2 is locked. Completing mission 1 and then restarting
        // shows that the unlock was saved to prefs.
        Do("click Mission2");
        Assert.True(Shown("Locked"));
        GameAssets.Data.MissionCompleted(1);
        Restart();
        Do("click Mission2");
        Assert.True(Shown("Play"));
    }

    [Fact]
    public void HudPauseAndMessage()
    {
        Play();
        Do("click Pause");
        Assert.True(Shown("PausePanel"));
        Assert.False(Shown("HUD"));
        Do("click Resume");
        Assert.True(Shown("HUD"));
        Assert.False(Shown("PausePanel"));
        // The title and text are expected back with their padding spaces trimmed.
        GameController.Instance.gameplayUI.ShowMessage(" Alert ", " Find the key ");
        Assert.Equal("Alert|Find the key", Text("MessageTitle") + "|" + Text("MessageText"));
        // The message box must stay up for more than 9.8 seconds but no more than 10.1.
        Do("wait 9.8");
        Assert.True(Shown("MessageBox"));
        Do("wait 0.3");
        Assert.False(Shown("MessageBox"));
    }

    [Fact]
    public void TriggerRouting()
    {
        Play();
        // At z = -6 the player stands in a pickup area that lists three items in this order. Back
        // at the origin the panel is empty.
        Do("move Player 0 0 -6");
        Assert.Equal(new[] { "Pistol", "Health", "Cash" }, Kids("PickupPanel"));
        Do("move Player 0 0 0");
        Assert.Empty(Kids("PickupPanel"));
        // At (-10, 0, -6) the timer must appear after 0.4 to 0.7 seconds, and moving to x = 20
        // must end the game.
        Do("move Player -10 0 -6");
        Do("wait 0.4");
        Assert.False(Shown("Timer"));
        Do("wait 0.3");
        Assert.True(Shown("Timer"));
        Do("move Player 20 0 0");
        Assert.True(GameController.Instance.IsGameEnd);
        Assert.True(Shown("IntroPanel"));
    }

    [Fact]
    public void PickupEmptiesAndHides()
    {
        Play();
        // The supply bag at (6, 0, -6) holds three items. Picking all of them plays the sparkle
        // and hides the bag within 1.1 seconds, and the SMG gets 30 rounds.
        Do("move Player 6 0 -6");
        Assert.Equal(new[] { "SMG", "Grenade", "Drinks" }, Kids("PickupPanel"));
        Assert.Equal(new[] { "SupplyBagBox" }, Kids("SupplyBag"));
        foreach (string item in new[] { "SMG", "Grenade", "Drinks" })
            Do("click " + item);
        Assert.True(Shown("SupplyBagSparkle"));
        Assert.Equal(30, Detail(InventoryType.SMG).amount);
        Do("wait 1.1");
        Assert.False(Shown("SupplyBag"));
    }

    [Fact]
    public void InventoryScreen()
    {
        Play();
        Do("click Inventory");
        // Opening the inventory pauses time, and BackToGame restores it.
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(new[] { "Pistol", "SMG", "RPG" }, Kids("Weapons"));
        Assert.Equal(new[] { "Drinks", "Health", "Grenade" }, Kids("Survival"));
        Assert.Empty(Kids("Gifts"));
        Assert.Equal("Jeep", Find("Vehicles").GetComponentInChildren<Text>().text);
        Do("click BackToGame");
        Assert.Equal(1, Time.timeScale);
        Assert.False(Shown("InventoryScreen"));
        Input.mousePosition = new Vector3(100, 0, 0);
        Do("move Player 0 0 -6");
        // Picking up cash adds it to Gifts, fires the player's Pick trigger and shows the pick
        // icon for less than 0.3 seconds.
        Do("click Cash");
        Assert.Equal(new[] { "Cash" }, Kids("Gifts"));
        Assert.Contains("Pick", Get<Animator>("Player").Triggers);
        Assert.True(Shown("PickIcon"));
        Do("wait 0.3");
        Assert.False(Shown("PickIcon"));
    }

    [Fact]
    public void SlotOffersPurchaseWhenNotOwned()
    {
        Play();
        Do("click Inventory");
        // Clicking an item that is not owned selects it and opens the purchase popup for that
        // item.
        Do("click SMG");
        Assert.Equal("SMG", Text("SelectedTitle"));
        Assert.True(Shown("PurchasePopup"));
        Assert.Equal("SMG", Text("PurchaseItem"));
    }

    [Fact]
    public void SelectedPanel()
    {
        Play();
        Do("click Inventory");
        // The pistol is selected on entry. It is owned, so Buy is hidden, and it has one upgrade
        // row that reads 10.
        Assert.Equal("Pistol", Text("SelectedTitle"));
        Assert.True(Shown("SelectedMark"));
        Assert.False(Shown("Buy"));
        Assert.Equal("10", Text("Upgrade1Value"));
        Assert.False(Shown("Upgrade2"));
        Do("click SMG");
        Assert.True(Shown("Buy"));
        Do("click RPG");
        Assert.False(Shown("Upgrade1"));
        Do("click Pistol");
        // Using the selected pistol empties its stored amount and leaves the gun with 24 rounds.
        Do("click UseSelected");
        Assert.Equal(0, Detail(InventoryType.Pistol).amount);
        Assert.Equal(24, Gun(InventoryType.Pistol).AmmoLeft);
        Assert.True(Shown("SelectedMark"));
    }

    [Fact]
    public void StockFollowsPickUseDrop()
    {
        Play();
        InventorySystem system = InventorySystem.Instance;
        // Two grenades picked up go first in the Survival list. Using 5 stops the amount at 0
        // rather than going below it. Dropping then clears picked and removes the entry.
        system.OnInventoryItemPick(InventoryType.Grenade, 2);
        Assert.Equal(2, Detail(InventoryType.Grenade).amount);
        Assert.Equal("Grenade", Kids("Survival")[0]);
        system.OnInventoryItemUse(InventoryType.Grenade, 5);
        Assert.Equal(0, Detail(InventoryType.Grenade).amount);
        system.OnInventoryItemDrop(InventoryType.Grenade, 0);
        Assert.False(Detail(InventoryType.Grenade).picked);
        Assert.DoesNotContain("Grenade", Kids("Survival"));
    }

    [Fact]
    public void InstantPurchaseRefusedThenVideo()
    {
        Play();
        Do("click GrenadeButton");
        // The first offer is a paid purchase and pauses time. Refusing it turns the same popup
        // into a video offer, and accepting that grants 2 grenades and resumes time.
        Assert.Equal("Purcahse Grenade|BUY", Text("PurchaseTitle") + "|" + Text("PurchaseYesLabel"));
        Assert.Equal(0, Time.timeScale);
        Do("click PurchaseNo");
        Assert.Equal("Collect Grenade|Watch Video", Text("PurchaseTitle") + "|" + Text("PurchaseYesLabel"));
        Do("click PurchaseYes");
        Assert.False(Shown("PurchasePopup"));
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(2, Detail(InventoryType.Grenade).amount);
        // A null detail must leave the popup hidden after one frame.
        InstantPurchase.Instance.Show((Details)null);
        Do("wait 0");
        Assert.False(Shown("PurchasePopup"));
    }

    [Fact]
    public void DiscountCardsUntilAllBought()
    {
        // Three offer cards exist, but only one is active at a time. With purchases succeeding,
        // three buys take every card and hide the offers.
        Assert.Equal(3, Find("OfferCards").transform.childCount);
        Assert.Single(Kids("OfferCards"));
        AdsManager.PurchasesSucceed = true;
        for (int i = 0; i < 3; i++)
            Do("click BuyOffer");
        Assert.False(Shown("Offers"));
        Assert.All(new[] { InventoryType.SMG, InventoryType.RPG, InventoryType.Grenade }, t => Assert.True(Detail(t).purchased));
    }

    [Fact]
    public void UpgradeBoughtWithCash()
    {
        // With 500 cash the pistol damage upgrade costs 100. Confirming it takes cash to 400,
        // shows 12 where 10 was, and saves level 1 under PistolDamage. The store model is hidden
        // while the box is open.
        Generic.Instance.Cash = 500;
        Do("click StoreUpgradeBuy");
        Assert.True(Shown("GameBox"));
        Assert.False(Shown("StoreModel"));
        Assert.Equal("Damage", Text("BoxTitle"));
        Do("click BoxYes");
        Assert.Equal(400, Generic.Instance.Cash);
        Assert.Equal("12", Text("StoreUpgradeValue"));
        Assert.Equal(1, PlayerPrefs.GetInt("PistolDamage"));
        Assert.False(Shown("GameBox"));
        Assert.True(Shown("StoreModel"));
    }

    [Fact]
    public void ClaimMissionReward()
    {
        // A fresh game offers the SMG as the reward. Claiming it buys the SMG, closes the popup
        // and saves SMG1 as 1.
        Assert.Equal("SMG", Text("ClaimItem"));
        Assert.Equal("15", Text("ClaimUpgradeValue"));
        Do("click Claim");
        Assert.True(Detail(InventoryType.SMG).purchased);
        Assert.False(Shown("ClaimPopup"));
        Assert.Equal(1, PlayerPrefs.GetInt("SMG1"));
    }

    [Fact]
    public void ItemsActOnPlayer()
    {
        Play();
        InventorySystem system = InventorySystem.Instance;
        Get<Health>("Player").health = 50;
        // Each use acts on the player. 25 health lifts 50 to 75, a grenade makes throwing
        // available, drinks leave stamina at 70, and SMG ammo switches to weapon index 1 with 40
        // rounds.
        system.OnInventoryItemUse(InventoryType.Health, 25);
        system.OnInventoryItemUse(InventoryType.Grenade, 2);
        system.OnInventoryItemUse(InventoryType.Drinks, 20);
        system.OnInventoryItemUse(InventoryType.SMG, 10);
        Assert.Equal(75, Get<Health>("Player").health);
        Assert.True(Get<ThrowGrenade>("Player").IsAvailable);
        Assert.Equal(70f, Kit.Get(Get<InputControl>("Player"), "stamina"));
        Assert.Equal(1, Weapons.WeaponIndex);
        Assert.Equal(40, Gun(InventoryType.SMG).AmmoLeft);
        // The drink animation state shows the drink model on enter and hides it on exit; default
        // fills the state-info argument.
        AniamtionStateBehavior drink = ScriptableObject.CreateInstance<AniamtionStateBehavior>();
        drink.OnStateEnter(Get<Animator>("Player"), default, 0);
        Assert.True(Shown("DrinkModel"));
        drink.OnStateExit(Get<Animator>("Player"), default, 0);
        Assert.False(Shown("DrinkModel"));
    }

    [Fact]
    public void ShotDamagesEnemy()
    {
        Play();
        // Holding fire drops the enemy to 75 and the pistol to 11 rounds, plays the pistol shot
        // and spawns a muzzle flash. After a PhotonView is added to the enemy, 0.4 more seconds
        // bring it to 50.
        Do("anim Player FireFree 1");
        Assert.Equal(75, Get<Health>("Enemy").health);
        Assert.Equal(11, Gun(InventoryType.Pistol).AmmoLeft);
        Assert.Equal("PistolShot", AudioSource.PlayedAtPoint.Last().name);
        Assert.Contains(Engine.Roots, g => g.name == "MuzzleFlash(Clone)");
        Find("Enemy").AddComponent<PhotonView>();
        Do("wait 0.4");
        Assert.Equal(50, Get<Health>("Enemy").health);
    }

    [Fact]
    public void MissionDialog()
    {
        // Mission 1's dialog shows its figures and Play. Mission 3 is locked, so Locked shows
        // instead of Play, and its time reads 07:00.
        Do("click Mission1");
        Assert.Equal(new[] { "01", "Rescue", "500", "200", "5", "Pistol", "02:05" },
            new[] { "MissionNo", "MissionTitle", "MissionCash", "MissionXp", "MissionEnemies", "MissionGun", "MissionTime" }.Select(Text));
        Assert.True(Shown("Play"));
        Assert.False(Shown("Locked"));
        Assert.Same(GameAssets.Missions[0], GameAssets.Data.SelectedMission);
        Do("click Mission3");
        Assert.Equal("07:00", Text("MissionTime"));
        Assert.True(Shown("Locked"));
        Assert.False(Shown("Play"));
        Do("click CloseDialog");
        Assert.False(Shown("MissionDialog"));
    }

    [Fact]
    public void ProgressForms()
    {
        Play();
        ProgressUI progress = Get<ProgressUI>("EnemyKills");
        // A count of 3 of 5 reads "03 / 05" with a fill of 3 / 5 = 0.6. Show with a title gives a
        // percentage: 30 of 120 gives 25 and 60 of 120 gives 50.
        GameController.Instance.gameplayUI.ShowEnemyKill(3, 5);
        Assert.Equal("03 / 05", Text("KillsCount"));
        Assert.Equal(0.6f, Get<Image>("KillsBar").fillAmount, 3);
        progress.Show(30, 120, "HITS");
        Assert.Equal("HITS|25", Text("KillsTitle") + "|" + Text("KillsCount"));
        progress.Show(60, 120);
        Assert.Equal("50", Text("KillsCount"));
    }

    [Fact]
    public void GateOpenWhilePlayerInside()
    {
        Play();
        // The gate's Open flag is true while the player stands at z = -20, and false one step
        // after the player leaves.
        Do("move Player 0 0 -20");
        Do("wait 0.1");
        Assert.True(Get<Animator>("GateDoor").GetBool("Open"));
        Do("move Player 0 0 0");
        Do("wait 0.1");
        Assert.False(Get<Animator>("GateDoor").GetBool("Open"));
    }

    [Fact]
    public void CustomDestroyDetachesThenDestroys()
    {
        // The shell starts inactive so the component's fields can be set before it is enabled. The
        // 2-second timeout is checked from both sides, and the detached smoke must outlive the
        // shell with no parent.
        GameObject shell = new GameObject("Shell"), smoke = new GameObject("Smoke");
        shell.SetActive(false);
        smoke.transform.SetParent(shell.transform);
        shell.AddComponent<PhotonView>();
        Kit.Set(shell.AddComponent<CustomDestroy>(), "m_DetachChildren", true, "m_TimeOut", 2f);
        shell.SetActive(true);
        Do("wait 1.9");
        Assert.True(shell);
        Do("wait 0.2");
        Assert.False(shell);
        Assert.True(smoke);
        Assert.Null(smoke.transform.parent);
    }

    [Fact]
    public void RandomBackgroundOnEnable()
    {
        GameObject bg = new GameObject("Background");
        bg.SetActive(false);
        Image image = bg.AddComponent<Image>();
        Sprite[] sprites = { GameAssets.Icon("Bg1"), GameAssets.Icon("Bg2") };
        bg.AddComponent<RandomBg>().loadingBG = sprites;
        // Forty enable cycles must together show both sprites and nothing else. Select and
        // Distinct are deferred, so the cycles run only when the assert enumerates the result.
        var seen = Enumerable.Range(0, 40).Select(i =>
        {
            bg.SetActive(true);
            bg.SetActive(false);
            return image.overrideSprite;
        }).Distinct();
        Assert.Equal(sprites, seen.OrderBy(s => s.name));
    }

    [Fact]
    public void TypeWriterTypesTextOut()
    {
        Text text = new GameObject("Story").AddComponent<Text>();
        text.text = "Go!";
        text.gameObject.AddComponent<TypeWritingEffect>().speed = 0.1f;
        // At 0.1 seconds per character, the first frame shows one letter, 0.15 seconds later there
        // are two, and after 0.3 more the whole text is shown.
        Do("wait 0");
        Assert.Equal("G", text.text);
        Do("wait 0.15");
        Assert.Equal("Go", text.text);
        Do("wait 0.3");
        Assert.Equal("Go!", text.text);
    }

    [Fact]
    public void WarningPulsesEveryPointEightSeconds()
    {
        GameObject warning = new GameObject("Warning");
        warning.AddComponent<WarningAnimationController>();
        int pulses = 0;
        // Counts the frames on which the scale is exactly 0.6. Deactivating the object at frame 60
        // must stop the pulses and leave the scale back at 1.
        for (int i = 0; i < 120; i++)
        {
            if (i == 60)
                warning.SetActive(false);
            Engine.Step(Commands.Frame);
            pulses += warning.transform.localScale.x == 0.6f ? 1 : 0;
        }
        Assert.Equal(2, pulses);
        Assert.Equal(1f, warning.transform.localScale.x, 3);
    }
}
