/*
 * Xunit tests that drive the game through Launch.Run and Play and check its log. One test checks
 * that the music toggle persists across two launches sharing one prefs file. The other checks that
 * an upgrade and a held press produce the expected analytics lines.
 */
using Xunit;

public class SettingsTests
{
    // Job 21: the sound button stops and starts the music, and the choice survives a restart.
    [Fact]
    public void SoundOffIsSavedAndKeptAfterARestart()
    {
        using var clock = new Clock();
        // One prefs file feeds both runs, so the second launch reads what the first saved.
        var prefs = Launch.Prefs();
        Launch.Run(a =>
        {
            var play = new Play(a);
            Assert.Contains("[music] BGMNORMAL plays", play.Log);
            Assert.True(play.Tap("Canvas/StartObject/Menu/BtnSound"));
            Assert.EndsWith("[music] BGMNORMAL stops\n", play.Log);
            play.Quit();
        }, clock.Url, prefs);
        // After the restart the music stays silent until the button is tapped again.
        Launch.Run(a =>
        {
            var play = new Play(a);
            Assert.DoesNotContain("[music] BGMNORMAL plays", play.Log);
            Assert.True(play.Tap("Canvas/StartObject/Menu/BtnSound"));
            Assert.Contains("[music] BGMNORMAL plays", play.Log);
            play.Quit();
        }, clock.Url, prefs);
    }

    // Job 23: stage, mode, car, scene, ad and upgrade events are sent to analytics.
    [Fact]
    public void AnalyticsEventsArePrinted()
    {
        using var clock = new Clock();
        Launch.Run(a =>
        {
            var play = new Play(a);
            // The prefs grant 100 coins to pay for this upgrade, which the log reports as
            // "UpgradeLevel:Fire 1".
            Assert.True(play.Tap("Canvas/StartObject/UpgradeObject/Tab1"));
            Assert.True(play.Tap("Canvas/StartObject/UpgradeObject/List1/BtnUpgrade"));
            // The held press and release must start a stage for the progression events below to
            // appear.
            play.Do("press 540 600", "wait 1.5", "release");
            foreach (var e in new[] { "design UpgradeLevel:Fire 1", "progression Start ModePlayed:levelMode", "progression Start CarUsed:car_0",
                "progression Start SceneUsed:scene_0", "progression Start Level_Progress:Stage_1" })
                Assert.Contains("[GameAnalytics] " + e, play.Log);
            play.Quit();
        }, clock.Url, Launch.Prefs("COINSAMOUNT=100"));
    }
}
