/*
 * Tests gems, orbs, boosters, the fortune wheel, daily rewards and lives against a scene whose
 * server is the server method. start can first seed player data in a run that quits; restart then
 * builds the scene on that data folder, installs the handler and runs two seconds so login
 * completes. The handler answers by each request's eventKey. The time comes from serverStart plus
 * game time, the last free spin from lastFreeSpin, and booster counts from boosters, which
 * BoosterSet fills and BoosterGet returns. Tests move the clock and spin history through these
 * fields. sent reads back the requests the game sent, and xUnit makes a new instance per test, so
 * the fields never carry over between tests.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Assets.SimpleAndroidNotifications;
using GameSparks.Core;
using TapjoyUnity;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.Purchasing;
using Xunit;

/// <summary>Gems, orbs, boosters, fortune wheel, daily reward, lives, rewarded video.</summary>
public class EconomyTests
{
    // The server's clock: this plus the game time run (whole seconds, as the server sends them).
    private DateTime serverStart = DateTime.UtcNow.AddTicks(-(DateTime.UtcNow.Ticks % TimeSpan.TicksPerSecond));
    // What FreeSpinTimeGet answers (null: no spin saved yet).
    private DateTime? lastFreeSpin;
    // The booster counts the server keeps (BoosterSet) and answers with (BoosterGet).
    private readonly GSRequestData boosters = new GSRequestData();

    [Fact]
    public void GemShopShowsSixPacksAndCreditsOnlyAPaidPurchase()
    {
        Scene scene = start();
        scene.Get<AnimationManagerGems>().BuyGems();
        scene.Step();
        AnimationManagerGemsShop shop = scene.Get<AnimationManagerGemsShop>();
        Assert.True(shop.gameObject.activeSelf);
        // Expected count per pack; prices follow pack order, so pack 1 reads "0,99 €" and pack 6
        // "5,99 €".
        string[] counts = { "50", "110", "240", "500", "1100", "2500" };
        for (int i = 1; i <= 6; i++)
        {
            Assert.Equal(counts[i - 1], label(shop, "Pack" + i + "Count").text);
            Assert.Equal((i - 1) + ",99 €", label(shop, "Pack" + i + "Price").text);
        }

        // Marks only the next purchase as paid. Buying Pack2 then credits 110 gems after two
        // frames, clears the pending amount, and reports one GemsAdd of 110 plus a BuyGems event
        // from the gem menu.
        UnityPurchasing.PayNextPurchase();
        shop.Buy(shop.Content.Find("Pack2").gameObject);
        scene.Step(2);
        Assert.Equal(110, scene.KawaiiDataManager.Gems);
        Assert.Equal("110", scene.Get<AnimationManagerGems>().GemsText.text);
        Assert.Equal(0, scene.InitScript.WaitedPurchaseGems);
        Assert.Equal(110L, sent("GemsAdd").Single().GetLong("Amount"));
        Assert.Contains(Analytics.Events, e => e.Key == "BuyGems" && e.Value["quantity"].Equals(110) && e.Value["source"].Equals("GemsMenu"));

        // Unpaid: nothing changes, the pending purchase is dropped.
        shop.Buy(shop.Content.Find("Pack1").gameObject);
        // No new payment is marked, so after the same two frames the count stays 110 and there is
        // still only the first GemsAdd.
        scene.Step(2);
        Assert.Equal(110, scene.KawaiiDataManager.Gems);
        Assert.Equal(0, scene.InitScript.WaitedPurchaseGems);
        Assert.Single(sent("GemsAdd"));
    }

    [Fact]
    public void TwentyFiveOrbsExchangeIntoFourGemsAndTheRestShowsTheMinimum()
    {
        Scene scene = start();
        scene.Get<AnimationManagerGems>().BuyGems();
        scene.Step();
        scene.Get<AnimationManagerGemsShop>().OpenTapjoy();
        TapjoyExchangeScript exchange = scene.Get<TapjoyExchangeScript>();
        int earned = 0;
        // Records the amount the network reports, checked below as 25.
        scene.TapjoyLogic.OnEarnedCurrency += amount => earned = amount;

        // The offer wall mutes the game while it is up; the network credits the orbs.
        exchange.CollectOrbs();
        // Music and sound are both back at 1 once the orbs arrive and three seconds pass.
        Assert.Equal(0f, scene.MusicBase.AudioSource.volume);
        Tapjoy.EarnCurrency(25);
        scene.RunSeconds(3f);
        Assert.Equal(1f, scene.MusicBase.AudioSource.volume);
        Assert.Equal(1f, scene.SoundBase.AudioSource.volume);
        Assert.Equal(25, earned);
        Assert.Equal("25 <sprite=0>", exchange.OrbAmountText.text);

        // 25 orbs exchange into 4 gems and leave 5 orbs, in both the balance and the label.
        exchange.ExchangeOrbs();
        scene.RunSeconds(1f);
        Assert.Equal(4, scene.KawaiiDataManager.Gems);
        Assert.Equal(5, Tapjoy.CurrencyBalance);
        Assert.Equal("5 <sprite=0>", exchange.OrbAmountText.text);

        // The 5 left are fewer than 10: nothing is spent, the minimum is explained.
        exchange.ExchangeOrbs();
        scene.RunSeconds(3f);
        Assert.Equal(5, Tapjoy.CurrencyBalance);
        Assert.True(scene.View("InfoView").activeSelf);
        Assert.Equal("You need at least 10 orbs to exchange them.", scene.Get<AnimationManagerInfoView>().MessageText.text);

        // Orbs that arrive while the panel is closed show when it opens again.
        scene.Get<AnimationManagerTapjoyContent>().CloseMenu();
        // 30 orbs earned with the panel closed add to the 5 left, so reopening it and two frames
        // show 35.
        Tapjoy.EarnCurrency(30);
        scene.Get<AnimationManagerGemsShop>().OpenTapjoy();
        scene.Step(2);
        Assert.Equal("35 <sprite=0>", exchange.OrbAmountText.text);
    }

    [Fact]
    public void BoosterInfoShowsItsTexts()
    {
        Scene scene = start();
        // Activating the view is enough for its texts to be set.
        scene.View("BoostInfo").SetActive(true);
        AnimationManagerBoostInfo info = scene.Get<AnimationManagerBoostInfo>();
        Assert.Equal("Boosters", info.Header.text);
        Assert.Equal("Adds a striped item to the field.", info.DescStripes.text);
        Assert.Equal("Adds a package that clears its neighbours.", info.DescPackage.text);
        Assert.Equal("Adds a rainbow item that clears one colour.", info.DescRainbow.text);
    }

    [Fact]
    public void FreeSpinAfterADayResetsTheChainAndPaidSpinsRaiseItWhileTheGemsLast()
    {
        // A free spin 25 hours before the server's start is more than a day old, so the wheel
        // opens with its free spin ready; the seed starts the chain at 3 with 40 gems.
        lastFreeSpin = serverStart.AddHours(-25);
        Scene scene = start(d => { d.FortuneWheelChainLevel = 3; d.Gems = 40; });
        KawaiiDataManager data = scene.KawaiiDataManager;
        FortuneWheelController controller = scene.FortuneWheelController;
        scene.Get<GUIEventsFortuneWheel>().OpenFortuneWheel();
        scene.Step(2);
        FortuneWheelManager wheel = controller.FortuneWheelManager;
        Assert.Equal(FortuneWheelState.FreeSpinAvailable, controller.WheelState);
        Assert.True(wheel.CenterButtonFreeTitle.enabled);

        // The free spin resets the chain to 0, stores its time once and starts a 24-hour timer;
        // after the spin the chain is 1 and no gems were spent.
        wheel.Go();
        Assert.Equal(0, data.FortuneWheelChainLevel);
        Assert.Single(sent("FreeSpinTimeSet"));
        Assert.Equal(FortuneWheelState.TimerRunning, controller.WheelState);
        Assert.Equal(ServerTime.Now.AddHours(24), controller.FreeSpinAvailableTime);
        spinToEnd(scene);
        Assert.Contains(prizes(scene) - 5, new[] { 1, 24 }); // one level 0 prize, or the jackpot's 24
        Assert.Equal(40, data.Gems);
        Assert.Equal("x1", wheel.ItemsManagers[1].QuantityText.text); // Bomb at chain level 1
        Assert.False(wheel.CenterButtonFreeTitle.enabled);

        // The paid spin costs 30 of the 40 gems, raises the chain to 2 and sets the next price to
        // 60.
        int before = prizes(scene);
        wheel.Go();
        Assert.Equal(10, data.Gems);
        spinToEnd(scene);
        Assert.Contains(prizes(scene) - before, new[] { 1, 24 }); // granted once
        Assert.Equal(2, data.FortuneWheelChainLevel);
        Assert.Equal("60", wheel.CenterButtonPrice.text);
        Assert.Equal("x2", wheel.ItemsManagers[1].QuantityText.text);

        // Too few gems for the next: the shop opens instead.
        wheel.Go();
        scene.Step();
        Assert.False(wheel.InAction);
        Assert.True(scene.View("GemsShop").activeSelf);
        Assert.Equal(MCBuyGemsSource.FortuneWheel, AnimationManagerGemsShop.BuySource);

        // The day has passed: the free spin is back with its header.
        ServerTime.Now = controller.FreeSpinAvailableTime;
        scene.Step();
        Assert.Equal(FortuneWheelState.FreeSpinAvailable, controller.WheelState);
        Assert.True(scene.Get<GUIEventsFortuneWheel>().Header.gameObject.activeSelf);

        // A device with another calendar reads the server's time of a spin an hour ago.
        CultureInfo culture = CultureInfo.CurrentCulture;
        // ar-SA formats dates with a non-Gregorian calendar by default, while the server string is
        // invariant; the available time must still be the spin time plus 24 hours, compared as
        // sortable "s" strings.
        CultureInfo.CurrentCulture = new CultureInfo("ar-SA");
        try
        {
            lastFreeSpin = serverStart.AddHours(-1);
            scene = start();
            Assert.Equal(lastFreeSpin.Value.AddHours(24).ToString("s"), scene.FortuneWheelController.FreeSpinAvailableTime.ToString("s"));
            Assert.Equal(FortuneWheelState.TimerRunning, scene.FortuneWheelController.WheelState);
        }
        finally
        {
            // Restored in finally so a failed assert does not leave the culture changed for later
            // code on this thread.
            CultureInfo.CurrentCulture = culture;
        }
    }

    [Fact]
    public void DailyRewardAfterADayGrantsTheDayAndAfterTwoDaysTheStreakResets()
    {
        Scene scene = start();
        KawaiiDataManager data = scene.KawaiiDataManager;
        // Day 2 was last rewarded 25 hours ago, more than a day, so one frame marks the reward
        // pending and starts the particles.
        data.DailyRewardLastRewardedDay = 2;
        data.DailyRewardTimeSinceLastReward = ServerTime.Now.AddHours(-25);
        scene.Step();
        DailyRewardsLogic daily = scene.Get<DailyRewardsLogic>();
        Assert.True(daily.PendingReward);
        Assert.True(scene.InitScript.DailyRewards.ParticleSystem.isPlaying);

        scene.InitScript.DailyRewards.OpenRewards();
        scene.RunSeconds(1f);
        Assert.True(daily.RewardPopup.activeSelf);
        Assert.Equal(1, data.BoostBomb); // day 3: one bomb
        Assert.Equal(3, data.DailyRewardLastRewardedDay);
        // Claiming after the popup adds nothing more: five lives plus the one bomb make 6.
        daily.ClaimReward();
        scene.RunSeconds(2f);
        Assert.Equal(6, prizes(scene)); // granted once
        scene.Get<AnimationManagerDailyRewards>().CloseMenu();

        // 49 hours without a reward is over two days: the streak goes back to 0, the time restarts
        // at now and nothing is pending.
        data.DailyRewardTimeSinceLastReward = ServerTime.Now.AddHours(-49);
        scene.Step();
        Assert.Equal(0, data.DailyRewardLastRewardedDay);
        Assert.Equal(ServerTime.Now, data.DailyRewardTimeSinceLastReward);
        Assert.False(daily.PendingReward);

        // The server got the count after the bomb was added: it is still there after a restart.
        Engine.SendApplicationQuit();
        Assert.Equal(1, restart(scene.DataFolder).KawaiiDataManager.BoostBomb);
    }

    [Fact]
    public void PlayMenuSaysWhenALevelLocksBoostersSellsThemAndStartsWithOne()
    {
        // The seed run also stores the name and the first-start read flag, so no first-start
        // dialog opens in the restarted scene.
        Scene scene = start(d => { d.BoostStripes = 2; d.LatestReachedLevel = 6; PlayerPrefs.SetString("UserName", "Mia"); PlayerPrefs.SetInt("DialogRead_FirstStart", 1); });
        KawaiiDataManager data = scene.KawaiiDataManager;
        AnimationManagerMenuPlay menu = scene.Get<AnimationManagerMenuPlay>();
        scene.LevelsMap.OnLevelTapped(2); // locks Stripes
        Assert.Equal("Choose a booster", menu.ChooseBoosterText.text);
        // Choosing a locked booster shows the message instead of selecting it.
        menu.ChooseStripes();
        Assert.True(menu.NotAvailableText.gameObject.activeSelf);
        Assert.Equal("This booster is not available yet.", menu.NotAvailableText.text);
        menu.CloseMenu();
        scene.LevelsMap.OnLevelTapped(6); // locks all three
        // When the level locks all three, the message changes and the booster shop stays closed
        // even with none owned.
        menu.ChoosePackages();
        Assert.Equal("Boosters can't be used in this level.", menu.NotAvailableText.text);
        Assert.False(scene.View("BoostShop").activeSelf);
        menu.CloseMenu();

        // None owned: the booster shop opens; too few gems open the gem shop.
        scene.LevelsMap.OnLevelTapped(1);
        // Level 1 allows boosters; with no packages owned, choosing them opens the booster shop,
        // and buying with 0 gems opens the gem shop with the booster menu as source.
        menu.ChoosePackages();
        Assert.True(scene.View("BoostShop").activeSelf);
        menu.BuyBoost();
        Assert.True(scene.View("GemsShop").activeSelf);
        Assert.Equal(MCBuyGemsSource.BoostMenu, AnimationManagerGemsShop.BuySource);
        Assert.Equal(0, data.BoostPackages);
        scene.View("GemsShop").SetActive(false);
        // 10 gems buy a set of three packages and close the booster shop.
        data.Gems = 10;
        menu.BuyBoost();
        Assert.Equal(3, data.BoostPackages);
        Assert.Equal(0, data.Gems);
        Assert.False(scene.View("BoostShop").activeSelf);
        Assert.Equal("Packages", Analytics.Events.First(e => e.Key == "BuyBooster").Value["Type"]);

        // Owned: one is spent, here and on the server, and lies on the field.
        menu.ChooseStripes();
        // Playing with the chosen stripes spends one of two. The BoosterSet sent carries every
        // count as a string, and exactly one square on the field holds a booster, a Stripes.
        menu.PlayWithBoost();
        Assert.Equal(1, data.BoostStripes);
        Assert.Equal("1", sent("BoosterSet").Last().GetString("Boost_Stripes"));
        Assert.Equal("3", sent("BoosterSet").Last().GetString("Boost_Packages"));
        Assert.Equal(new[] { BoostType.Stripes }, scene.LevelManager.Squares.Where(s => s != null && s.Item.Booster != BoostType.None).Select(s => s.Item.Booster));
    }

    [Fact]
    public void SpentLifeComesBackAfterFifteenMinutes()
    {
        Scene scene = start();
        KawaiiDataManager data = scene.KawaiiDataManager;
        // Starting a level spends one of five lives and schedules one notification 15 minutes out;
        // two seconds in, the counter shows 14:58.
        scene.LevelManager.PlayLevel();
        scene.RunSeconds(2f);
        TMPro.TextMeshProUGUI counter = scene.InitScript.LifesLogic.Text;
        Assert.Equal(4, data.Lifes);
        Assert.Equal("14:58", counter.text);
        NotificationParams full = NotificationManager.Scheduled.Single();
        Assert.Equal("A full set of lives is waiting for you!", full.Title);
        Assert.Equal(TimeSpan.FromMinutes(15), full.Delay);

        // The clock runs on to just before the life is due, then past it.
        ServerTime.Now = data.NewLifeAvailableTime.AddSeconds(-2);
        // One frame after moving the clock to two seconds before the life, the counter shows
        // 00:01.
        scene.Step();
        Assert.Equal(4, data.Lifes);
        Assert.Equal("00:01", counter.text);
        // Two more seconds reach the refill, fill the cap of 5 and drop the notification.
        scene.RunSeconds(2f);
        Assert.Equal(5, data.Lifes);
        Assert.Equal("Full", counter.text);
        Assert.Empty(NotificationManager.Scheduled);
    }

    [Fact]
    public void TimeAwayRefillsAllLivesAndPushOffSchedulesNoNotification()
    {
        // Moving serverStart back an hour makes the first run's clock read an hour earlier than
        // the second's.
        serverStart = serverStart.AddHours(-1);
        Scene first = start(d => d.Lifes = 3);
        AnimationManagerSettings settings = first.Get<AnimationManagerSettings>();
        settings.gameObject.SetActive(true);
        // With push notifications toggled, spending a life schedules none.
        settings.TogglePushNotifications();
        settings.CloseMenu();
        first.LevelManager.PlayLevel();
        first.RunSeconds(1f);
        Assert.Equal(2, first.KawaiiDataManager.Lifes);
        Assert.Empty(NotificationManager.Scheduled);
        // Pausing stores the exit time at the server clock's now.
        Engine.SendApplicationPause(true);
        Assert.Equal(ServerTime.Now, first.KawaiiDataManager.DateOfExit);

        // An hour later (three lives take 45 minutes) the game starts again.
        serverStart = serverStart.AddHours(1);
        // The restart's clock is an hour on from the exit: the three missing lives are back,
        // capped at 5.
        Scene second = restart(first.DataFolder);
        Assert.Equal(5, second.KawaiiDataManager.Lifes);
    }

    [Fact]
    public void RefillWithGemsRestoresTheCap()
    {
        // One life and 20 gems: the refill price is 12.
        Scene scene = start(d => d.Lifes = 1);
        scene.KawaiiDataManager.Gems = 20;
        scene.Get<AnimationManagerLifes>().BuyLifes();
        scene.Step();
        AnimationManagerLiveShop shop = scene.Get<AnimationManagerLiveShop>();
        Assert.Equal("12", shop.Price.text);

        // Buying fills to 5, leaves 8 gems, closes the shop and schedules no notification.
        shop.BuyLife();
        scene.Step();
        Assert.Equal(5, scene.KawaiiDataManager.Lifes);
        Assert.Equal(8, scene.KawaiiDataManager.Gems);
        Assert.False(shop.gameObject.activeSelf);
        Assert.Equal("Full", scene.InitScript.LifesLogic.Text.text);
        Assert.Empty(NotificationManager.Scheduled);
    }

    [Fact]
    public void FinishedVideoGrantsOneLifeOnce()
    {
        Scene scene = start(d => d.Lifes = 3);
        scene.Get<AnimationManagerLifes>().BuyLifes();
        scene.Step();
        AnimationManagerLiveShop shop = scene.Get<AnimationManagerLiveShop>();
        // With 3 of 5 lives, the option to refill one by video is shown.
        Assert.True(shop.RefillOneContainer.activeSelf);

        // The finished video adds one life after two frames, shows the reward and restores the
        // music.
        shop.ShowAds();
        scene.Step(2);
        Assert.Equal(4, scene.KawaiiDataManager.Lifes);
        Assert.True(scene.View("Reward").activeSelf);
        Assert.Equal(1f, scene.MusicBase.AudioSource.volume); // back on after the video

        // A later video (an ad between levels) grants nothing.
        scene.RunSeconds(1f);
        // An ad with no reward after the first video must not grant a second life.
        scene.InitScript.ShowAdByType(AdType.TapjoyNoReward);
        scene.RunSeconds(1f);
        Assert.Equal(4, scene.KawaiiDataManager.Lifes);
    }

    /// <summary>The scene, logged in at start; seed sets the player's data in a run that quits just before.</summary>
    private Scene start(Action<KawaiiDataManager> seed = null)
    {
        // The seed run is built without the handler and quits before restart builds, on the same
        // folder, the scene the test uses.
        string folder = TestScene.NewDataFolder();
        if (seed != null)
        {
            seed(SceneBuilder.Build(folder).KawaiiDataManager);
            Engine.SendApplicationQuit();
        }
        Scene scene = restart(folder);
        // Every test expects login to have finished inside restart's two seconds.
        Assert.True(scene.ConnectionManager.IsAuthenticated);
        return scene;
    }

    /// <summary>The scene on that data folder with this server, run until the loading view is gone.</summary>
    private Scene restart(string folder)
    {
        Scene scene = SceneBuilder.Build(folder);
        // The handler is installed after building and before running, so the run's requests reach
        // it.
        GS.ServerHandler = server;
        scene.RunSeconds(2f);
        return scene;
    }

    /// <summary>The server: logs a new device player in, tells the time and last free spin; all else succeeds.</summary>
    private GSData server(string kind, GSData data)
    {
        GSRequestData script = new GSRequestData();
        string key = data.GetString("eventKey");
        // The server time in Unix milliseconds is serverStart plus the game's elapsed seconds;
        // with Time.time at 2.5 it is serverStart + 2.5 s.
        if (key == "DateTimeGet")
            script.Add("DateTimeNow", (long)(serverStart.AddSeconds(Time.time) - DateTime.UnixEpoch).TotalMilliseconds);
        else if (key == "FreeSpinTimeGet" && lastFreeSpin != null)
            script.Add("spin_Data", new GSRequestData().Add("LastSpinTime", lastFreeSpin.Value.ToString(CultureInfo.InvariantCulture)));
        else if (key == "FreeSpinTimeSet")
            script.Add("spin_Data", ServerTime.Now.ToString(CultureInfo.InvariantCulture));
        else if (key == "BoosterSet")
            foreach (KeyValuePair<string, object> e in data.BaseData.Where(e => e.Key.StartsWith("Boost_")))
                boosters.Add("Boost:" + e.Key.Substring(6), e.Value);
        else if (key == "BoosterGet")
            script.Add("playerBoosterData", boosters);
        // Every answer logs in as player-1 and carries the script data, which is empty for other
        // event keys and for FreeSpinTimeGet without a saved spin.
        return new GSRequestData().Add("userId", "player-1").Add("scriptData", script);
    }

    /// <summary>Runs the spin to its end, closes the prize and lets the chain bar fill.</summary>
    private static void spinToEnd(Scene scene)
    {
        // Steps frame by frame while the wheel spins, at most 2700 frames; the prize view must
        // then be up.
        for (int i = 0; i < 30 * 90 && scene.FortuneWheelController.FortuneWheelManager.InAction; i++)
            scene.Step();
        Assert.True(scene.View("Reward").activeSelf);
        scene.Get<AnimationManagerReward>().CloseMenu();
        // Three and a half seconds let the chain bar fill to the chain level.
        scene.RunSeconds(3.5f);
        Assert.Equal(scene.KawaiiDataManager.FortuneWheelChainLevel, scene.FortuneWheelController.ChainProgress.value);
    }

    // All boosters and lives: what a prize raises.
    private static int prizes(Scene scene)
    {
        KawaiiDataManager d = scene.KawaiiDataManager;
        return d.BoostBomb + d.BoostColorful_bomb + d.BoostExtraMoves + d.BoostExtraTime + d.BoostHand + d.BoostPackages + d.BoostRandom_color + d.BoostStripes + d.Lifes;
    }

    private static List<GSData> sent(string eventKey)
    {
        // Requests are matched by their eventKey and kept in the order sent.
        return GS.SentRequests.Where(r => r.Data.GetString("eventKey") == eventKey).Select(r => r.Data).ToList();
    }

    private static TMPro.TextMeshProUGUI label(object target, string name)
    {
        // GetField(name) finds public fields only; the field must exist and hold a
        // TextMeshProUGUI.
        return (TMPro.TextMeshProUGUI)target.GetType().GetField(name).GetValue(target);
    }
}
