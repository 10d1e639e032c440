using System;
using Xunit;

public class BootTests
{
    // Job 1: ads, sign-in, data and time, then scene 1; the login streak across launches.
    [Fact]
    public void BootOpensTheGameSceneAndKeepsTheLoginStreak()
    {
        using var clock = new Clock();
        var prefs = Launch.Prefs();
        Launch.Run(a =>
        {
            var play = new Play(a, 0);
            play.Wait(0.1f);
            Assert.Equal("Welcome!", play.Text("BootCanvas/Welcome"));
            play.Wait(2);
            Assert.Null(Play.Find("BootCanvas"));
            Assert.True(Play.Active("Canvas/StartObject"));
            Assert.Contains("[ads] initialized", play.Log);
            Assert.Contains("Login successful!", play.Log);
            Assert.Equal("Best: 0", play.Text("Canvas/StartObject/Hud/BestScore"));
            Assert.False(Play.Active("Canvas/DailyReward"));
            play.Quit();
        }, clock.Url, prefs);

        clock.server.Shift = TimeSpan.FromDays(1);
        Launch.Run(a =>
        {
            var play = new Play(a);
            // The coins earned while away come first.
            Assert.True(play.Tap("Canvas/OfflineReward/BtnCollect"));
            Assert.True(play.Tap("Canvas/StartObject/Menu/BtnDaily"));
            Assert.Equal("Login days: 2", play.Text("Canvas/DailyReward/LoginDays"));
            play.Quit();
        }, clock.Url, prefs);

        clock.server.Shift = TimeSpan.FromDays(3);
        Launch.Run(a =>
        {
            var play = new Play(a);
            Assert.True(play.Tap("Canvas/OfflineReward/BtnCollect"));
            Assert.True(play.Tap("Canvas/StartObject/Menu/BtnDaily"));
            Assert.Equal("Login days: 1", play.Text("Canvas/DailyReward/LoginDays"));
            play.Quit();
        }, clock.Url, prefs);
    }
}
