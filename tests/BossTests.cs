using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class BossTests
{
    const string Hud = "Canvas/StartObject/Hud/";

    static BossCtrl Boss => GameObject.Find("BossObject").GetComponent<BossCtrl>();

    /// <summary>Starts a run on a boss stage and waits out the warning.</summary>
    static Play AtBoss(string[] a)
    {
        var play = new Play(a);
        play.Do("press 540 600", "wait 1.1", "release");
        Assert.Equal("Warning!", play.Text(Hud + "Warning/WarningText"));
        play.Wait(2.1f);
        Assert.Equal(GameStatus.BOSSING, Play.Status);
        return play;
    }

    // Job 11: the warning, then the boss; its life falls under fire; when it breaks the next stage begins.
    [Fact]
    public void BossFightEndsInTheNextStage()
    {
        using var clock = new Clock();
        Launch.Run(a =>
        {
            var play = AtBoss(a);
            Assert.Equal("30", play.Text(Hud + "Stage/Progress"));
            Assert.True(Play.Active("BossObject/Boss"));
            play.Fight(3);
            Assert.InRange(Play.Int(play.Text(Hud + "Stage/Progress")), 1, 29);
            Assert.True(play.FightUntil(() => play.Text(Hud + "Stage/StageNow") == "6", 90));
            Assert.False(Play.Active("BossObject/Boss"));
            Assert.Equal(GameStatus.GAMING, Play.Status);
            Assert.Equal("0%", play.Text(Hud + "Stage/Progress"));
            play.Quit();
        }, clock.Url, Launch.Prefs("CURRENTSTAGE=4"), "5");
    }

    // The boss balls: boom clears the field; ice freezes the balls and the boss for its time; mad
    // doubles the damage to the boss; double doubles the score for it. The boss throws balls
    // numbered one to two times Dps.
    [Fact]
    public void BossBallsGiveTheirEffects()
    {
        using var clock = new Clock();
        Launch.Run(a =>
        {
            var play = AtBoss(a);
            var game = Play.Get<MyGame>("ScriptsMgr");
            var boss = Play.Get<Boss>("BossObject/Boss");
            play.Wait(3);
            var thrown = Play.All<Enemy>().Single().GetEnemyData();
            Assert.True(thrown.isBossEnemy);
            Assert.InRange(thrown.num, 5, 10);
            Enemy Ball(int id, float x) =>
                game.Spawn(new EnemyData { num = 3, isBossEnemy = id >= 0, enemyId = id, initPos = new Vector3(x, 0.2f, 0) }).GetComponent<EnemyObject>().enemy;

            Ball(-1, 0.3f);
            Ball(0, -0.3f).EnemyHurt(3, Vector3.zero);
            play.Wait(0.1f);
            Assert.Empty(Play.All<Enemy>());

            var witness = Ball(-1, 0.3f);
            Ball(1, -0.3f).EnemyHurt(3, Vector3.zero);
            Assert.True(Boss.IsIce());
            Assert.True(Play.Active("Canvas/StartObject/BuffObject/Buffs/Ice"));
            var frozen = witness.transform.position;
            play.Wait(2.5f);
            Assert.Equal(frozen, witness.transform.position);
            play.Wait(0.6f);
            Assert.False(Play.Active("Canvas/StartObject/BuffObject/Buffs/Ice"));
            play.Wait(0.2f);
            Assert.NotEqual(frozen, witness.transform.position);

            Ball(2, -0.3f).EnemyHurt(3, Vector3.zero);
            Assert.True(Boss.IsMad());
            int life = Play.Int(play.Text(Hud + "Stage/Progress"));
            int score = Play.Int(play.Text(Hud + "Score"));
            boss.EnemyBossHurt(1, Vector3.zero);
            Assert.Equal(life - 2, Play.Int(play.Text(Hud + "Stage/Progress")));
            Assert.Equal(score + 2, Play.Int(play.Text(Hud + "Score")));

            Ball(3, -0.3f).EnemyHurt(3, Vector3.zero);
            Assert.True(Play.Active("Canvas/StartObject/BuffObject/Buffs/Double"));
            score = Play.Int(play.Text(Hud + "Score"));
            boss.EnemyBossHurt(1, Vector3.zero);
            Assert.Equal(life - 4, Play.Int(play.Text(Hud + "Stage/Progress")));
            Assert.Equal(score + 4, Play.Int(play.Text(Hud + "Score")));
            play.Quit();
        }, clock.Url, Launch.Prefs("CURRENTSTAGE=4"), "5");
    }

    // An area-skill boss drops a bullet on the car, which kills it through no shield; reviving
    // releases the boss's skills and the fight goes on.
    [Fact]
    public void BossBulletKillsAndReviveReleasesSkills()
    {
        using var clock = new Clock();
        Launch.Run(a =>
        {
            var play = AtBoss(a);
            Assert.True(Play.Active("BossObject/Satellite0"));
            for (int i = 0; i < 120 && !Boss.bossBullet.activeSelf; i++) play.Fight(0.1f);
            Assert.True(Boss.bossBullet.activeSelf);
            // It ignores the car's shield.
            Play.Get<Emitter>("Character").SetSafeStatus(true);
            play.host.Press(Pilot.ScreenX(Boss.bossBullet.transform.position.x), 600);
            play.Wait(1.5f);
            Assert.True(Play.Active("Canvas/StartObject/OverPanel/Revive"));
            Assert.True(play.Tap("Canvas/StartObject/OverPanel/Revive/BtnRevive"));
            Assert.False(Boss.bossBullet.activeSelf);
            Assert.Equal(GameStatus.BOSSING, Play.Status);
            play.Quit();
        }, clock.Url, Launch.Prefs("CURRENTSTAGE=9"));
    }
}
