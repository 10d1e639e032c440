/*
 * Launches the game several times against one shared prefs file and drives each run through Play,
 * checking the boot screen, the login streak, the offline reward and pausing. A Clock supplies the
 * time URL, and setting its server's Shift before a launch moves that launch's day.
 */
using System;
using Xunit;

public class BootTests
{
    // Job 1: ads, sign-in, data and time, then scene 1; the login streak across launches.
    [Fact]
    public void BootOpensTheGameSceneAndKeepsTheLoginStreak()
    {
        using var clock = new Clock();
        // Every launch below gets this same file, so what one run saves is read by the next.
        var prefs = Launch.Prefs();
        Launch.Run(a =>
        {
            var play = new Play(a, 0);
            play.Wait(0.1f);
            Assert.Equal("Welcome!", play.Text("BootCanvas/Welcome"));
            play.Wait(2);
            // Two seconds after the welcome text, the boot canvas is gone and the start screen is
            // active.
            Assert.Null(Play.Find("BootCanvas"));
            Assert.True(Play.Active("Canvas/StartObject"));
            Assert.Contains("Login successful!", play.Log);
            Assert.Equal("Best: 0", play.Text("Canvas/StartObject/Hud/BestScore"));
            Assert.False(Play.Active("Canvas/DailyReward"));
            play.Quit();
        }, clock.Url, prefs);

        // One day after the first launch, so the streak goes from 1 to 2.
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

        // A second launch on the same day keeps the streak.
        Launch.Run(a =>
        {
            var play = new Play(a);
            Assert.True(play.Tap("Canvas/StartObject/Menu/BtnDaily"));
            Assert.Equal("Login days: 2", play.Text("Canvas/DailyReward/LoginDays"));
            play.Quit();
        }, clock.Url, prefs);

        // The shift is set from the first launch, not added: three days means two days passed
        // since the last launch, so the streak breaks back to 1.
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

public class BootRuleTests
{
    // With no time server the boot still reaches scene 1, and no date, streak or offline reward
    // changes; the live counter keeps asking.
    [Fact]
    public void BootWithoutTheTimeServerChangesNothing()
    {
        // Seeds a saved login time and a streak of 3; the URL points at port 9 on the local
        // machine, so the time request fails.
        var prefs = Launch.Prefs("LOGINTIME=2026-01-01 00:00:00", "CONTINUOUSLOGINDAYS=3");
        Launch.Run(a =>
        {
            var play = new Play(a);
            Assert.True(Play.Active("Canvas/StartObject"));
            Assert.False(Play.Active("Canvas/OfflineReward"));
            Assert.Equal("Connecting...", play.Text("Canvas/StartObject/Offline/BtnGet/GetText"));
            // This passes if the tap fails or if the daily panel stays closed after it.
            Assert.False(play.Tap("Canvas/StartObject/Menu/BtnDaily") && Play.Active("Canvas/DailyReward"));
            play.Quit();
        }, "http://127.0.0.1:9/time.cgi", prefs);
        // After the run, the streak saved in the file is still 3.
        Assert.Contains("CONTINUOUSLOGINDAYS=3", System.IO.File.ReadAllText(prefs));
    }

    // Job 25: the system's pause freezes game time and its resume restores it.
    [Fact]
    public void BackgroundFreezesTimeAndForegroundResumesIt()
    {
        using var clock = new Clock();
        Launch.Run(a =>
        {
            var play = new Play(a);
            play.Do("background");
            Assert.Equal(0, UnityEngine.Time.timeScale);
            float frozen = UnityEngine.Time.time;
            play.Wait(1);
            Assert.Equal(frozen, UnityEngine.Time.time);
            play.Do("foreground", "wait 1");
            Assert.Equal(1, UnityEngine.Time.timeScale);
            // The margin below 1 allows for frame steps, since time has to advance by about the
            // one second waited after the resume.
            Assert.True(UnityEngine.Time.time > frozen + 0.9f);
            play.Quit();
        }, clock.Url, Launch.Prefs());
    }
}
