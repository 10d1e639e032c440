using System;
using System.Globalization;
using Xunit;

public class OfflineTests
{
    // Job 2: coins for the time away, collected plainly on one launch and doubled by an ad on the next.
    [Fact]
    public void OfflinePopupPaysTheTimeAwayPlainOrDoubled()
    {
        using var clock = new Clock();
        var prefs = Launch.Prefs();
        Launch.Run(a => new Play(a).Quit(), clock.Url, prefs);

        // 0.1 day is 8640 s (and the seconds the launches take); at 0.05 coins a second, 432 coins.
        clock.server.Shift = TimeSpan.FromDays(0.1);
        Launch.Run(a =>
        {
            var play = new Play(a);
            Assert.StartsWith("2h 24m ", play.Text("Canvas/OfflineReward/OfflineTime"));
            int coins = Play.Int(play.Text("Canvas/OfflineReward/OfflineCoin"));
            Assert.InRange(coins, 432, 433);
            Assert.True(play.Tap("Canvas/OfflineReward/BtnCollect"));
            Assert.False(Play.Active("Canvas/OfflineReward"));
            Assert.Equal(coins.ToString(), play.Text("Canvas/StartObject/Hud/Coins"));
            play.Quit();
        }, clock.Url, prefs);

        clock.server.Shift = TimeSpan.FromDays(0.2);
        Launch.Run(a =>
        {
            var play = new Play(a);
            int before = Play.Int(play.Text("Canvas/StartObject/Hud/Coins"));
            int coins = Play.Int(play.Text("Canvas/OfflineReward/OfflineCoin"));
            Assert.InRange(coins, 432, 433);
            Assert.True(play.Tap("Canvas/OfflineReward/BtnDouble"));
            Assert.Equal((before + 2 * coins).ToString(), play.Text("Canvas/StartObject/Hud/Coins"));
            Assert.Contains("[GameAnalytics] progression Complete VideoAds:offlineDouble", play.Log);
            play.Quit();
        }, clock.Url, prefs);
    }

    // Job 3: the live counter counts up from the last collect and its button pays the coins; the next
    // launch pays only the time after them.
    [Fact]
    public void LiveOfflineCounterCountsUpAndPays()
    {
        using var clock = new Clock();
        var prefs = Launch.Prefs();
        Launch.Run(a =>
        {
            // On a device whose numbers take a decimal comma.
            var play = new Play(a, 0);
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            play.Wait(2);
            Assert.Equal("Collect", play.Text("Canvas/StartObject/Offline/BtnGet/GetText"));
            play.Wait(61);
            Assert.StartsWith("00:01:0", play.Text("Canvas/StartObject/Offline/OfflineTime"));
            Assert.Equal("+3", play.Text("Canvas/StartObject/Offline/OfflineCoins"));
            Assert.True(play.Tap("Canvas/StartObject/Offline/BtnGet"));
            Assert.Equal("3", play.Text("Canvas/StartObject/Hud/Coins"));
            Assert.Equal("+0", play.Text("Canvas/StartObject/Offline/OfflineCoins"));
            play.Quit();
        }, clock.Url, prefs);

        // An hour after that launch, less the 61 s already paid: 3539 s (and the seconds the launches
        // take) x 0.05.
        clock.server.Shift = TimeSpan.FromHours(1);
        Launch.Run(a =>
        {
            var play = new Play(a);
            Assert.InRange(Play.Int(play.Text("Canvas/OfflineReward/OfflineCoin")), 177, 178);
            play.Quit();
        }, clock.Url, prefs);
    }

    // A clock behind the last login pays nothing, and the offline level raises what time away pays.
    [Fact]
    public void OfflineTimeIsNeverNegativeAndTheLevelBonusCounts()
    {
        using var clock = new Clock(-1);
        Launch.Run(a =>
        {
            var play = new Play(a);
            Assert.False(Play.Active("Canvas/OfflineReward"));
            Assert.Equal("00:00:00", play.Text("Canvas/StartObject/Offline/OfflineTime"));
            play.Quit();
        }, clock.Url, Launch.Prefs("LOGINTIME=" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")));

        clock.server.Shift = TimeSpan.FromHours(1);
        Launch.Run(a =>
        {
            // On a device whose numbers take a decimal comma.
            var play = new Play(a, 0);
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            play.Wait(2);
            // 3600 s (and the seconds the launch takes) x 0.05 x the level-2 bonus 1.4.
            Assert.InRange(Play.Int(play.Text("Canvas/OfflineReward/OfflineCoin")), 252, 253);
            play.Quit();
        }, clock.Url, Launch.Prefs("LOGINTIME=" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), "OFFLINECOINSLV=2"));
    }
}
