using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Purchasing;
using Xunit;

public class StartScreenTests
{
    // A player who signed up long ago and has not signed in today.
    static readonly string[] Returning = { "REGISTERDATE=2020-01-01 00:00:00", "LASTSIGNINTIME=2020-01-01 00:00:00", "LASTLOGINTIME=2020-01-01 00:00:00" };

    static string Prefs(params string[] lines) => Launch.Prefs(Returning.Concat(lines).ToArray());

    // Job 4: today's reward is collected once: coins, the day counter up, the button then collected.
    [Fact]
    public void DailySignInGivesTodaysRewardOnce()
    {
        using var clock = new Clock();
        var prefs = Prefs("COINSAMOUNT=10");
        Launch.Run(a =>
        {
            var play = new Play(a);
            Assert.Equal("Signed in 0 days", play.Text("Canvas/DailyReward/DailyDays"));
            Assert.True(play.Tap("Canvas/DailyReward/BtnSign"));
            Assert.Equal("X 200", play.Text("Canvas/CommonDrop/DropCount"));
            Assert.Equal("210", play.Text("Canvas/StartObject/Hud/Coins"));
            Assert.Equal("Signed in 1 days", play.Text("Canvas/DailyReward/DailyDays"));
            Assert.Equal("Collected", play.Text("Canvas/DailyReward/BtnSign/CollectText"));
            Assert.False(play.Tap("Canvas/DailyReward/BtnSign"));
            play.Quit();
        }, clock.Url, prefs);
        Launch.Run(a =>
        {
            var play = new Play(a);
            Assert.False(Play.Active("Canvas/DailyReward"));
            Assert.True(play.Tap("Canvas/StartObject/Menu/BtnDaily"));
            Assert.Equal("Collected", play.Text("Canvas/DailyReward/BtnSign/CollectText"));
            play.Quit();
        }, clock.Url, prefs);
    }

    // Sign-in days: day 3 gives car 1, day 5 scene 1; day 11 gives coins and catches up scene 8.
    [Theory]
    [InlineData(2, "CAR", 1)]
    [InlineData(4, "SKIN", 1)]
    [InlineData(10, "SKIN", 8)]
    public void SignInDaysGiveTheirRewards(int day, string kind, int id)
    {
        using var clock = new Clock();
        Launch.Run(a =>
        {
            var play = new Play(a);
            Assert.True(play.Tap("Canvas/DailyReward/BtnSign"));
            int id = int.Parse(a[4]);
            Assert.Equal(1, a[3] == "CAR" ? DataCtrl.Instance.GetCarState(id) : DataCtrl.Instance.GetSceneState(id));
            play.Quit();
        }, clock.Url, Prefs("DAILYREWARD=" + day), "1", kind, id.ToString());
    }

    // Job 5: a queue of rewards shows one at a time, the last queued first, each applied as it shows;
    // a coin reward can be doubled by a rewarded ad.
    [Fact]
    public void RewardPopupShowsEachRewardInTurnAndDoublesCoins()
    {
        using var clock = new Clock();
        Launch.Run(a =>
        {
            var play = new Play(a);
            // Day 11: coins (Dps 5 x 10 days) and the catch-up scene 8.
            Assert.True(play.Tap("Canvas/DailyReward/BtnSign"));
            Assert.Equal(1, DataCtrl.Instance.GetSceneState(8));
            Assert.Equal("X 1", play.Text("Canvas/CommonDrop/DropCount"));
            Assert.Equal("0", play.Text("Canvas/StartObject/Hud/Coins"));
            Assert.True(play.Tap("Canvas/CommonDrop/BtnCollect"));
            Assert.True(Play.Active("Canvas/CommonDrop"), "a close within a second of opening is ignored");
            play.Wait(1);
            Assert.True(play.Tap("Canvas/CommonDrop/BtnCollect"));
            Assert.Equal("X 50", play.Text("Canvas/CommonDrop/DropCount"));
            Assert.Equal("50", play.Text("Canvas/StartObject/Hud/Coins"));
            // A drop that comes while one shows waits for it, and the doubled one passes on to it.
            UtilsCtrl.Instance.ShowDrop(new List<DropData> { new DropData { dropType = DropType.COIN, num = 30 } });
            Assert.Equal("X 50", play.Text("Canvas/CommonDrop/DropCount"));
            Assert.Equal("50", play.Text("Canvas/StartObject/Hud/Coins"));
            Assert.True(play.Tap("Canvas/CommonDrop/BtnDouble"));
            Assert.Equal("X 30", play.Text("Canvas/CommonDrop/DropCount"));
            Assert.Equal("180", play.Text("Canvas/StartObject/Hud/Coins"));
            play.Wait(1);
            Assert.True(play.Tap("Canvas/CommonDrop/BtnCollect"));
            Assert.False(Play.Active("Canvas/CommonDrop"));
            // A later drop shows and pays only itself.
            UtilsCtrl.Instance.ShowDrop(new List<DropData> { new DropData { dropType = DropType.COIN, num = 20 } });
            Assert.Equal("X 20", play.Text("Canvas/CommonDrop/DropCount"));
            Assert.Equal("200", play.Text("Canvas/StartObject/Hud/Coins"));
            play.Quit();
        }, clock.Url, Prefs("DAILYREWARD=10"));
    }

    // Job 6: an upgrade charges the row's cost and raises the level; an unaffordable one is off; the
    // last row is the cap.
    [Fact]
    public void UpgradesChargeTheirCostUpToTheCap()
    {
        using var clock = new Clock();
        Launch.Run(a =>
        {
            var play = new Play(a);
            const string list = "Canvas/StartObject/UpgradeObject/List2/";
            Assert.True(play.Tap("Canvas/StartObject/UpgradeObject/Tab2"));
            Assert.Equal("Coins [0]", play.Text(list + "Desc"));
            Assert.Equal("50", play.Text(list + "BtnUpgrade/Cost"));
            Assert.True(play.Tap(list + "BtnUpgrade"));
            Assert.Equal("Coins [1]", play.Text(list + "Desc"));
            Assert.Equal("30", play.Text("Canvas/StartObject/Hud/Coins"));
            Assert.Equal("100", play.Text(list + "BtnUpgrade/Cost"));
            Assert.False(play.Tap(list + "BtnUpgrade"));
            Assert.Equal(1, DataCtrl.Instance.coinsUpgradeLv);
            play.Quit();
        }, clock.Url, Launch.Prefs("COINSAMOUNT=80"));

        Launch.Run(a =>
        {
            var play = new Play(a);
            Assert.True(play.Tap("Canvas/StartObject/UpgradeObject/Tab0"));
            Assert.True(play.Tap("Canvas/StartObject/UpgradeObject/List0/BtnUpgrade"));
            Assert.Equal("Speed [9]", play.Text("Canvas/StartObject/UpgradeObject/List0/Desc"));
            Assert.Equal("100000", play.Text("Canvas/StartObject/Hud/Coins"));
            play.Quit();
        }, clock.Url, Launch.Prefs("COINSAMOUNT=100000", "FIRESPEEDLV=9"));
    }
}

public class CarAndSceneTests
{
    // Job 7: an owned car is selected and saved; a locked one shows its unlock text and progress;
    // a paid car's purchase goes unpaid: the loading overlay shows while it runs, the car stays locked.
    [Fact]
    public void CarsSelectOwnedShowLockedAndRefuseAnUnpaidPurchase()
    {
        using var clock = new Clock();
        var prefs = Launch.Prefs("CARSTATES=1,0,0,1");
        Launch.Run(a =>
        {
            var play = new Play(a);
            Assert.True(play.Tap("Canvas/StartObject/Menu/BtnCars"));
            play.Wait(0.5f);
            Assert.True(Play.Active("Canvas/CarList"));
            Assert.Equal("1/5", play.Text("Canvas/CarList/Car6/Lock/Progress"));
            Assert.True(play.Tap("Canvas/CarList/Car3/Icon"));
            Assert.Equal("2/5", play.Text("Canvas/CarList/ShapeAttr"));
            Assert.True(play.Tap("Canvas/CarList/Car6/Icon"));
            Assert.Equal("Log in 5 days in a row", play.Text("Canvas/CarList/Locked/UnlockDesc"));
            Assert.True(play.Tap("Canvas/CarList/Car10/Icon"));
            Play.Get<UnityEngine.UI.Button>("Canvas/CarList/Buy1").onClick.Invoke();
            Assert.True(Play.Active("Canvas/Loading"));
            play.Wait(0.1f);
            Assert.False(Play.Active("Canvas/Loading"));
            Assert.Contains("not paid", play.Log);
            Assert.Equal(0, DataCtrl.Instance.GetCarState(10));
            Assert.True(play.Tap("Canvas/CarList/BtnBack"));
            play.Wait(0.5f);
            Assert.False(Play.Active("Canvas/CarList"));
            play.Quit();
        }, clock.Url, prefs);
        Assert.Contains("SELECTEDTANK=3", System.IO.File.ReadAllText(prefs));
    }

    // Cars of unlock types 2, 3 and 4 (login days, revive ads, doubling ads) are granted on the start
    // screen once their counters reach the target, and only those.
    [Fact]
    public void CarUnlocksByCountersAreGrantedOnTheStartScreen()
    {
        using var clock = new Clock();
        Launch.Run(a =>
        {
            var play = new Play(a);
            // Each car shows in the popup in turn and is granted as it shows.
            for (int shown = 0; shown < 3; shown++)
            {
                Assert.True(Play.Active("Canvas/CommonDrop"));
                play.Wait(1.1f);
                play.Tap("Canvas/CommonDrop/BtnCollect");
            }
            Assert.False(Play.Active("Canvas/CommonDrop"));
            var owned = Enumerable.Range(0, 13).Where(i => DataCtrl.Instance.GetCarState(i) == 1).ToArray();
            Assert.Equal(new[] { 0, 4, 5, 7 }, owned);
            var progress = DataCtrl.Instance.GetCarUnLockProgress(8);
            Assert.Equal((4, 5, 0.8f), (progress.current, progress.total, progress.progress));
            play.Quit();
        }, clock.Url, Launch.Prefs("VIDEOADSAMOUNT=5", "DOUBLEADSAMOUNT=4"));
    }

    // Job 8: an unlocked scene is selected and saved; a locked one is previewed with its hint and
    // going back puts the saved scene back.
    [Fact]
    public void ScenesSelectUnlockedAndPreviewLocked()
    {
        using var clock = new Clock();
        var prefs = Launch.Prefs("SCENESTATES=1,0,1", "BESTSCORE=120");
        Launch.Run(a =>
        {
            var play = new Play(a);
            var background = Play.Get<UnityEngine.SpriteRenderer>("Background");
            Assert.True(play.Tap("Canvas/StartObject/Menu/BtnSkin"));
            Assert.Equal("120/300", play.Text("Canvas/SkinPanel/Skin1/Lock/Progress"));
            Assert.True(play.Tap("Canvas/SkinPanel/Skin2/Icon"));
            Assert.Equal("bg2", background.sprite.name);
            Assert.True(play.Tap("Canvas/SkinPanel/Skin1/Icon"));
            Assert.Equal("Score 300 in one run", play.Text("Canvas/SkinPanel/Locked/UnlockDesc"));
            Assert.Equal("bg1", background.sprite.name);
            Assert.True(play.Tap("Canvas/SkinPanel/BtnBack"));
            Assert.Equal("bg2", background.sprite.name);
            play.Quit();
        }, clock.Url, prefs);
        Assert.Contains("CURRENTSCENE=2", System.IO.File.ReadAllText(prefs));
    }

    // Job 9: the mode button opens at its level; switching shows the mode, its best score and the
    // endless scene, and is saved; the match button needs a higher level.
    [Fact]
    public void ModeSwitchOpensAtItsLevel()
    {
        using var clock = new Clock();
        Launch.Run(a =>
        {
            var play = new Play(a);
            Assert.Equal("Level 3/5", play.Text("Canvas/StartObject/Menu/Mode/MatchOpen"));
            Assert.Null(play.Text("Canvas/StartObject/Menu/Mode/EndlessOpen"));
            Assert.True(play.Tap("Canvas/StartObject/Menu/Mode/BtnMode"));
            Assert.Equal("Levels", play.Text("Canvas/StartObject/Menu/Mode/ModeText"));
            Assert.Equal("Best: 77", play.Text("Canvas/StartObject/Hud/BestScore"));
            Assert.Equal("bg13", Play.Get<UnityEngine.SpriteRenderer>("Background").sprite.name);
            Assert.False(play.Tap("Canvas/StartObject/Menu/Mode/BtnMatch"));
            Assert.False(play.Tap("Canvas/StartObject/Menu/BtnSkin"));
            play.Quit();
        }, clock.Url, Launch.Prefs("CURRENTSTAGE=2", "BESTSCORE=5", "BESTSCOREENDLESS=77"));
    }
}

public class StoreAndLinkTests
{
    const string NoAdsProduct = "com.lanrefen.beatsshooter_3";

    // Job 19: the no-ads pack goes unpaid and restore is not on this platform; when a test makes the
    // store pay, no-ads, car 10 and the coins come through IapCtrl.
    [Fact]
    public void NoAdsPackUnpaidRestoreRefusedAndAPaidPurchaseGrants()
    {
        using var clock = new Clock();
        Launch.Run(a =>
        {
            var play = new Play(a);
            Assert.True(play.Tap("Canvas/StartObject/Menu/BtnNoAds"));
            Assert.True(play.Tap("Canvas/NoAds/BtnBuy"));
            Assert.Equal(0, DataCtrl.Instance.noAds);
            Assert.True(play.Tap("Canvas/NoAds/BtnRestore"));
            Assert.Contains("RestorePurchases FAIL. Not supported on this platform", play.Log);

            StandardPurchasingModule.TestPay(a[3]);
            Assert.True(play.Tap("Canvas/NoAds/BtnBuy"));
            Assert.Equal(1, DataCtrl.Instance.noAds);
            Assert.False(Play.Active("Canvas/NoAds"));
            // The car shows first; the coins follow it.
            Assert.Equal(1, DataCtrl.Instance.GetCarState(10));
            play.Wait(1.1f);
            Assert.True(play.Tap("Canvas/CommonDrop/BtnCollect"));
            Assert.Equal("5000", play.Text("Canvas/StartObject/Hud/Coins"));
            Assert.Contains("[AppsFlyer] af_purchase af_revenue=3.99", play.Log);
            Assert.Contains("[GameAnalytics] business USD 399", play.Log);
            play.Quit();
        }, clock.Url, Launch.Prefs(), "1", NoAdsProduct);
    }

    // A restore reported by the store reaches IapCtrl_Android through the IAP listener.
    [Fact]
    public void StoreReportedRestoreGrantsThroughTheListener()
    {
        using var clock = new Clock();
        Launch.Run(a =>
        {
            var play = new Play(a);
            StandardPurchasingModule.TestRestore(a[3]);
            play.Wait(0.1f);
            Assert.Equal(1, DataCtrl.Instance.noAds);
            Assert.Equal("X 5000", play.Text("Canvas/CommonDrop/DropCount"));
            Assert.Equal("5000", play.Text("Canvas/StartObject/Hud/Coins"));
            play.Wait(1);
            Assert.True(play.Tap("Canvas/CommonDrop/BtnCollect"));
            Assert.Equal(1, DataCtrl.Instance.GetCarState(10));
            play.Quit();
        }, clock.Url, Launch.Prefs(), "1", NoAdsProduct);
    }

    // Job 20: sign-in posts the stars, the endless best and the level; the rank button shows the boards.
    [Fact]
    public void LeaderboardsShowThePostedValues()
    {
        using var clock = new Clock();
        Launch.Run(a =>
        {
            var play = new Play(a);
            Assert.True(play.Tap("Canvas/StartObject/Menu/BtnRank"));
            Assert.Contains("[leaderboards] YOUR_STARS_LEADERBOARD_ID = 6, YOUR_ENDLESS_LEADERBOARD_ID = 90, YOUR_LEVEL_LEADERBOARD_ID = 4", play.Log);
            play.Quit();
        }, clock.Url, Launch.Prefs("STARSAMOUNT=6", "BESTSCOREENDLESS=90", "CURRENTSTAGE=3"));
    }

    // Job 22: the feedback page and a cross-promotion ad open their addresses and close.
    [Fact]
    public void FeedbackAndLocalAdsOpenTheirAddresses()
    {
        using var clock = new Clock();
        Launch.Run(a =>
        {
            var play = new Play(a);
            Assert.True(play.Tap("Canvas/StartObject/Menu/BtnFeedback"));
            Assert.True(play.Tap("Canvas/Feedback/BtnGo"));
            Assert.Contains("[OpenURL] https://m.facebook.com/examplegamestudio", play.Log);
            Assert.False(Play.Active("Canvas/Feedback"));
            Assert.True(play.Tap("Canvas/LocalAds/Ad0") || play.Tap("Canvas/LocalAds/Ad1"));
            Assert.Contains("[OpenURL] https://example.com/appstore/", play.Log);
            Assert.True(play.Tap("Canvas/LocalAds/BtnClose"));
            Assert.False(Play.Active("Canvas/LocalAds"));
            play.Quit();
        }, clock.Url, Launch.Prefs());
    }
}
