using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayRuleTests
{
    static Play Started(string[] a)
    {
        var play = new Play(a);
        play.Do("press 100 600", "wait 1.1", "release");
        return play;
    }

    static string Number(GameObject ball) => ball.GetComponent<EnemyObject>().enemy.numObj.GetComponent<TextMesh>().text;

    // A broken ball becomes two balls one size down that share its number and move apart.
    [Fact]
    public void SplitGivesTwoSmallerBallsSharingTheNumber()
    {
        using var clock = new Clock();
        Launch.Run(a =>
        {
            var play = Started(a);
            EnemysPool.Instance.clear();
            Play.Get<MyGame>("ScriptsMgr").splitEnemy(new Vector3(0, 0.5f, 0), 9, 2, false, false);
            var balls = Play.All<Enemy>();
            Assert.Equal(2, balls.Count);
            Assert.All(balls, b => Assert.Equal("5", b.numObj.GetComponent<TextMesh>().text));
            Assert.All(balls, b => Assert.Equal(0.18f, b.transform.localScale.x, 3));
            Assert.True(balls[0].GetComponent<Rigidbody>().velocity.x * balls[1].GetComponent<Rigidbody>().velocity.x < 0);
            play.Quit();
        }, clock.Url, Launch.Prefs());
    }

    // A stage spawns balls until their small-ball units reach its total, then none; once the kills
    // catch up the stage levels up.
    [Fact]
    public void StageTotalStopsSpawningAndKillsLevelUp()
    {
        using var clock = new Clock();
        Launch.Run(a =>
        {
            var play = Started(a);
            var game = Play.Get<MyGame>("ScriptsMgr");
            var ui = Play.Get<UICtrl>("Canvas");
            for (int i = 0; i < 10; i++) game.createEnemy(0, Vector3.zero);
            var units = Play.All<Enemy>().Sum(e => new[] { 1, 2, 4 }[e.GetEnemyData().size]);
            Assert.InRange(units, 8, 11);
            Assert.True(ui.IsReachLvAmount());
            int count = Play.All<Enemy>().Count;
            game.createEnemy(0, Vector3.zero);
            Assert.Equal(count, Play.All<Enemy>().Count);
            for (int i = 1; i < units; i++) ui.AddEnemyKilledAmount();
            Assert.False(Play.Active("Canvas/StartObject/Hud/LevelUp"));
            ui.AddEnemyKilledAmount();
            Assert.Equal("Level Up!", play.Text("Canvas/StartObject/Hud/LevelUp"));
            play.Wait(2.1f);
            Assert.Equal("2", play.Text("Canvas/StartObject/Hud/Stage/StageNow"));
            play.Quit();
        }, clock.Url, Launch.Prefs());
    }

    // Losses in a row ease the stage: after four at an early stage the balls' numbers drop to 0.8 of
    // the plain rate, without the stage's hard rate.
    [Fact]
    public void LossesInARowLowerTheBallNumbers()
    {
        using var clock = new Clock();
        Launch.Run(a =>
        {
            var play = Started(a);
            var game = Play.Get<MyGame>("ScriptsMgr");
            UnityEngine.Random.InitState(7);
            game.createEnemy(0, Vector3.zero);
            float normal = Play.All<Enemy>().Last().GetEnemyData().num;
            DataCtrl.Instance.continuousFailTimes = 4;
            UnityEngine.Random.InitState(7);
            game.createEnemy(0, Vector3.zero);
            float eased = Play.All<Enemy>().Last().GetEnemyData().num;
            Assert.Equal(0.8f, DataCtrl.Instance.dynamicRate);
            Assert.InRange(eased / normal, 0.7f, 0.84f);
            play.Quit();
        }, clock.Url, Launch.Prefs("CURRENTSTAGE=3"));
    }

    // Fire speed sets the shots a second and the bullet size: the slowest gun shoots bullets twice the size.
    [Fact]
    public void FireSpeedSetsShotsAndBulletSize()
    {
        using var clock = new Clock();
        Launch.Run(a =>
        {
            var play = new Play(a);
            play.Do("press 540 600", "wait 1.1", "wait 0.5");
            var bullets = Play.All<Bullet>();
            Assert.All(bullets, b => Assert.Equal(0.02f * 2, b.transform.localScale.x, 3));
            // A bullet flies about 0.6 s, so that many seconds of shots are in the air.
            int shots = DataCtrl.Instance.GetCurrFireSpeed();
            Assert.InRange(bullets.Count, (int)(shots * 0.4f), shots);
            play.Quit();
        }, clock.Url, Launch.Prefs());
    }
}
