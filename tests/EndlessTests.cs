using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class EndlessTests
{
    const string Life = "Canvas/StartObject/Hud/EndlessLife/LifeBar";

    static float Lives => Play.Get<UnityEngine.UI.Image>(Life).fillAmount * 4;

    static Play Started(string[] a)
    {
        var play = new Play(a);
        play.Do("press 540 600", "wait 1.1", "release");
        return play;
    }

    /// <summary>Drops a small ball of the given number on the car.</summary>
    static Enemy DropOnCar(float num = 50, bool prop = false)
    {
        var car = GameObject.Find("Character").transform.position;
        return Play.Get<MyGame>("ScriptsMgr").Spawn(new EnemyData { num = num, isPropEnemy = prop, initPos = new Vector3(car.x, 0, 0) })
            .GetComponent<EnemyObject>().enemy;
    }

    // Job 12: endless play has lives and a survival time; a hit costs lives and gives a short shield;
    // the stages advance; the last life lost offers a revive that gives lives back; the best score
    // and the time are posted at the end.
    [Fact]
    public void EndlessRunWithLivesStagesAndRevive()
    {
        using var clock = new Clock();
        Launch.Run(a =>
        {
            var play = Started(a);
            var emitter = Play.Get<Emitter>("Character");
            Assert.Equal(2, Lives);
            play.Wait(0.5f);
            Assert.StartsWith("Time: 00:00.", play.Text("Canvas/StartObject/Hud/Living"));
            EnemysPool.Instance.clear();
            DropOnCar();
            play.Wait(1);
            Assert.Equal(1, Lives);
            Assert.True(emitter.GetSafeStatus());
            play.Wait(3);
            Assert.False(emitter.GetSafeStatus());
            Assert.StartsWith("Time: 00:04.", play.Text("Canvas/StartObject/Hud/Living"));

            EnemysPool.Instance.clear();
            DropOnCar();
            play.Wait(1);
            Assert.True(Play.Active("Canvas/StartObject/OverPanel/Revive"));
            Assert.True(play.Tap("Canvas/StartObject/OverPanel/Revive/BtnRevive"));
            Assert.Equal(2, Lives);
            Assert.Equal(GameStatus.GAMING, Play.Status);

            Assert.True(play.FightUntil(() => DataCtrl.Instance.currentEndlessStage >= 1, 30));

            play.StartAndDie(60);
            play.Tap("Canvas/Chest/BtnSkip");
            Assert.Contains("*** HandleEndlessScoreReported: success = True", play.Log);
            Assert.Contains("*** HandleEndlessTimeReported: success = True", play.Log);
            Assert.True(DataCtrl.Instance.bestScoreEndless > 0);

            // The next run in the session begins again at the first endless stage.
            Assert.True(play.Tap("Canvas/StartObject/OverPanel/Over/BtnRestart"));
            play.Wait(1);
            // The score and the time have boards of their own.
            Assert.True(play.Tap("Canvas/StartObject/Menu/BtnRank"));
            Assert.Contains("YOUR_ENDLESS_LEADERBOARD_ID = " + DataCtrl.Instance.bestScoreEndless + ",", play.Log);
            Assert.Contains("YOUR_ENDLESS_TIME_LEADERBOARD_ID = ", play.Log);
            play.Do("press 540 600", "wait 1.1", "release");
            Assert.Equal(GameStatus.GAMING, Play.Status);
            Assert.Equal(0, DataCtrl.Instance.currentEndlessStage);
            play.Quit();
        }, clock.Url, Launch.Prefs("CURRENTMODE=1"));
    }

    // A prop ball drops a prop (ice, with this seed) that the car picks up, once.
    [Fact]
    public void PropBallDropsAPropThatTheCarPicksUp()
    {
        using var clock = new Clock();
        Launch.Run(a =>
        {
            var play = Started(a);
            EnemysPool.Instance.clear();
            var ball = DropOnCar(1, true);
            ball.EnemyHurt(1, ball.transform.position);
            Assert.Equal("PropIce(Clone)", Play.All<Prop>().Single().name);
            Assert.False(Play.Active("Canvas/StartObject/BuffObject/Buffs/Ice"));
            play.Wait(1.5f);
            Assert.Empty(Play.All<Prop>());
            Assert.True(Play.Active("Canvas/StartObject/BuffObject/Buffs/Ice"));
            play.Quit();
        }, clock.Url, Launch.Prefs("CURRENTMODE=1"));
    }

    // The six props: ice freezes the balls for its time, bomb bursts them, mad doubles the hurt,
    // life adds one (up to four), double doubles the firing rate for its time, shield covers the car.
    [Fact]
    public void EachPropDoesItsWork()
    {
        using var clock = new Clock();
        Launch.Run(a =>
        {
            var play = Started(a);
            var props = Play.Get<PropObject>("PropPool");
            var game = Play.Get<MyGame>("ScriptsMgr");
            EnemysPool.Instance.clear();
            Enemy Ball() => game.Spawn(new EnemyData { num = 20, size = 1, moveDis = 10, initPos = new Vector3(0.4f, 0.5f, 0) }).GetComponent<EnemyObject>().enemy;

            var ball = Ball();
            ball.GetComponent<Rigidbody>().useGravity = true;
            props.ApplyProp(0);
            var frozen = ball.transform.position;
            play.Wait(3.9f);
            Assert.Equal(frozen, ball.transform.position);
            Assert.True(Play.Active("Canvas/StartObject/BuffObject/Buffs/Ice"));
            play.Wait(0.2f);
            Assert.NotEqual(frozen, ball.transform.position);
            Assert.False(Play.Active("Canvas/StartObject/BuffObject/Buffs/Ice"));

            props.ApplyProp(2);
            Assert.True(props.IsMad());
            ball.EnemyHurt(1, Vector3.zero);
            Assert.Equal("18", ball.numObj.GetComponent<TextMesh>().text);

            props.ApplyProp(1);
            Assert.Empty(Play.All<Enemy>());

            props.ApplyProp(3);
            Assert.Equal(3, Lives);
            props.ApplyProp(3);
            props.ApplyProp(3);
            Assert.Equal(4, Lives);

            // Bullets the car fires in two seconds, with the field kept clear so each flies free.
            int Shots()
            {
                var flying = Play.All<Bullet>();
                int shots = 0;
                for (int frame = 0; frame < 120; frame++)
                {
                    EnemysPool.Instance.clear();
                    play.Wait(1 / 60f);
                    var now = Play.All<Bullet>();
                    shots += now.Count(b => !flying.Contains(b));
                    flying = now;
                }
                return shots;
            }
            play.Do("press 540 600");
            int plain = Shots();
            props.ApplyProp(4);
            // Twice as many, less what frames of 1/60 s take by rounding each gap up.
            Assert.InRange(Shots(), plain * 2 - 4, plain * 2);
            play.Wait(5.9f);
            Assert.True(Play.Active("Canvas/StartObject/BuffObject/Buffs/Double"));
            play.Wait(0.2f);
            Assert.False(Play.Active("Canvas/StartObject/BuffObject/Buffs/Double"));
            Assert.InRange(Shots(), plain - 1, plain + 1);
            play.Do("release");

            props.ApplyProp(5);
            Assert.True(Play.Get<Emitter>("Character").GetSafeStatus());
            Assert.True(Play.Active("ParticlePool/ShieldFx"));
            play.Wait(5.1f);
            Assert.False(Play.Get<Emitter>("Character").GetSafeStatus());
            play.Quit();
        }, clock.Url, Launch.Prefs("CURRENTMODE=1"));
    }

    // Endless stages advance as their balls come, each with its own ball sizes; the stage before the
    // special level opens a window in which prop balls come three times as often.
    [Fact]
    public void SpecialLevelWindowTriplesProps()
    {
        using var clock = new Clock();
        Launch.Run(a =>
        {
            var play = Started(a);
            var game = Play.Get<MyGame>("ScriptsMgr");
            int special = DataCtrl.Instance.endlessRandSpecialLevel;
            Assert.InRange(special, 8, 14);
            float plain = DynamicCtrl.Instance.GetEndlessPropRate();
            while (DataCtrl.Instance.currentEndlessStage + 1 < special)
            {
                game.createEnemy(0, Vector3.zero);
                EnemysPool.Instance.clear();
            }
            var stage = DataCtrl.Instance.endlessStages[DataCtrl.Instance.currentEndlessStage];
            // Each later stage retunes the size mix of its balls.
            Assert.Equal(new[] { stage.smallRate, stage.middleRate, stage.largeRate }, UtilsCtrl.Instance.enemySizeRates);
            float rate = stage.propRate;
            Assert.Equal(rate * 3, DynamicCtrl.Instance.GetEndlessPropRate(), 4);
            Assert.True(rate > plain);
            play.Wait(15.1f);
            Assert.Equal(rate, DynamicCtrl.Instance.GetEndlessPropRate(), 4);
            play.Quit();
        }, clock.Url, Launch.Prefs("CURRENTMODE=1"));
    }
}

public class MatchTests
{
    // Job 13: the match panel starts a run against robots with a live ranking; at the end the rank
    // and the stars show, and the stars total is saved and posted.
    [Fact]
    public void MatchRanksThePlayerAmongRobotsAndGivesStars()
    {
        using var clock = new Clock();
        var prefs = Launch.Prefs("CURRENTSTAGE=4", "STARSAMOUNT=2");
        Launch.Run(a =>
        {
            var play = new Play(a);
            Assert.True(play.Tap("Canvas/StartObject/Menu/Mode/BtnMatch"));
            Assert.True(play.Tap("Canvas/IOGame/StartPanel/BtnStart"));
            play.Fight(6);
            var rows = Enumerable.Range(0, 5).Select(i => play.Text("Canvas/IOGame/Ranking/Row" + i)).ToList();
            // Rows rank by damage dealt; the player's row also counts the balls broken.
            Assert.All(rows, r => Assert.Matches(@"^\d\. .+ \d+( \(\d+\))?$", r));
            int rank = DataCtrl.Instance.playerRank;
            int damage = (int)Play.Get<MyGame>("ScriptsMgr").GetEnemyNumKilled();
            Assert.StartsWith(rank + ". Your rank " + damage + " (", rows[rank - 1]);
            // The robots keep their own rates, so the player's place follows the play.
            var places = new HashSet<int> { rank };
            Assert.True(play.FightUntil(() =>
            {
                places.Add(DataCtrl.Instance.playerRank);
                return Play.Active("Canvas/StartObject/OverPanel/Over") || Play.Active("Canvas/Chest");
            }, 120));
            Assert.True(places.Count > 1);
            play.Tap("Canvas/Chest/BtnSkip");
            rank = DataCtrl.Instance.playerRank;
            Assert.InRange(rank, 1, 3);
            Assert.Equal(rank.ToString(), play.Text("Canvas/StartObject/OverPanel/Over/Match/Rank"));
            Assert.Equal("+" + (4 - rank), play.Text("Canvas/StartObject/OverPanel/Over/Match/Stars"));
            Assert.Equal((6 - rank).ToString(), play.Text("Canvas/StartObject/Hud/Stars"));
            Assert.Contains("*** HandleStarsReported: success = True", play.Log);
            // After the match the saved mode, classic, comes back.
            Assert.True(play.Tap("Canvas/StartObject/OverPanel/Over/BtnRestart"));
            play.Wait(1);
            Assert.Equal("Endless", play.Text("Canvas/StartObject/Menu/Mode/ModeText"));
            Assert.Equal("Best: 0", play.Text("Canvas/StartObject/Hud/BestScore"));
            // A player who never fires ends last, with no stars.
            play.Do("tap Canvas/StartObject/Menu/Mode/BtnMatch", "tap Canvas/IOGame/StartPanel/BtnStart", "wait 60",
                "tap Canvas/StartObject/OverPanel/Revive/BtnNoThanks", "tap Canvas/Chest/BtnSkip", "wait 1");
            Assert.Equal("5", play.Text("Canvas/StartObject/OverPanel/Over/Match/Rank"));
            Assert.Equal("+0", play.Text("Canvas/StartObject/OverPanel/Over/Match/Stars"));
            Assert.Equal((6 - rank).ToString(), play.Text("Canvas/StartObject/Hud/Stars"));
            play.Quit();
        }, clock.Url, prefs);
    }
}
