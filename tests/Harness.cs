using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Runtime.Loader;
using Example;
using UnityEngine;
using Xunit;

// The game keeps its state in statics and in the console, as a Unity player does: one launch at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs a test body in fresh copies of the game's assemblies: each call is one launch of the game, as a
/// new process would be, while the test can still reach the stand-ins (a store that pays, a scene's
/// objects). The body must not capture variables; it gets its arguments instead.
/// </summary>
public static class Launch
{
    class Fresh : AssemblyLoadContext
    {
        public Fresh() : base(isCollectible: true) { }

        protected override Assembly Load(AssemblyName name) =>
            name.Name is "Game" or "Stubs" or "Example" or "Tests"
                ? LoadFromAssemblyPath(Path.Combine(AppContext.BaseDirectory, name.Name + ".dll"))
                : null;
    }

    public static void Run(Action<string[]> body, params string[] args)
    {
        var context = new Fresh();
        try
        {
            var copy = context.LoadFromAssemblyPath(typeof(Launch).Assembly.Location);
            var method = (MethodInfo)copy.ManifestModule.ResolveMethod(body.Method.MetadataToken);
            var target = method.IsStatic ? null : RuntimeHelpers.GetUninitializedObject(method.DeclaringType);
            method.Invoke(target, new object[] { args });
        }
        catch (TargetInvocationException e)
        {
            ExceptionDispatchInfo.Capture(e.InnerException).Throw();
        }
        finally
        {
            context.Unload();
        }
    }

    /// <summary>A prefs file holding the given saved values (KEY=value lines, as the game saves them).</summary>
    public static string Prefs(params string[] lines)
    {
        var path = Path.Combine(Path.GetTempPath(), "game-" + Guid.NewGuid().ToString("N") + ".prefs");
        File.WriteAllLines(path, lines);
        return path;
    }
}

/// <summary>
/// One launch of the game from the start, driven by its typed commands; the console is captured.
/// args: the time server's address, the prefs file, and optionally the random seed.
/// </summary>
public class Play
{
    public readonly Host host;
    readonly StringWriter output = new StringWriter();

    public Play(string[] args, float bootSeconds = 2)
    {
        Console.SetOut(output);
        host = new Host(new Settings { timeUrl = args[0], prefsPath = args[1], seed = args.Length > 2 ? int.Parse(args[2]) : 1 });
        Wait(bootSeconds);
    }

    public string Log => output.ToString();

    public void Do(params string[] commands)
    {
        foreach (var c in commands) host.Run(c);
    }

    public void Wait(float seconds) => host.Wait(seconds);

    public bool Tap(string path) => host.Tap(path);

    /// <summary>The text at a path, or null when it is not shown.</summary>
    public string Text(string path)
    {
        var line = host.Show(path).FirstOrDefault(l => l.StartsWith(path + ": "));
        return line?.Substring(path.Length + 2);
    }

    public List<string> Show(string path = null) => host.Show(path);

    public static GameObject Find(string path) => Host.Find(path);

    public static bool Active(string path) => Find(path) != null && Find(path).activeInHierarchy;

    public static T Get<T>(string path) => Find(path).GetComponent<T>();

    /// <summary>Every active component of the type in the scene.</summary>
    public static List<T> All<T>()
    {
        var found = new List<T>();
        void Walk(Transform t)
        {
            if (!t.gameObject.activeInHierarchy) return;
            var c = t.GetComponent<T>();
            if (c != null) found.Add(c);
            for (int i = 0; i < t.childCount; i++) Walk(t.GetChild(i));
        }
        foreach (var root in EngineLoop.Roots) Walk(root);
        return found;
    }

    public static int Int(string text) => int.Parse(new string(text.Where(char.IsDigit).ToArray()));

    /// <summary>Starts a run with the car standing still in the middle until a ball falls on it.</summary>
    public void StartAndDie(float limit = 30)
    {
        Do("press 540 600");
        for (float t = 0; t < limit && !Active("Canvas/StartObject/OverPanel") && !Active("Canvas/Chest"); t += 0.25f) Wait(0.25f);
        Do("release");
    }

    /// <summary>Plays until the condition holds, or the time is up.</summary>
    public bool FightUntil(Func<bool> done, float limit)
    {
        for (float t = 0; t < limit && !done(); t += 1) this.Fight(1);
        return done();
    }

    public static GameStatus Status => GameObject.Find("ScriptsMgr").GetComponent<MyGame>().GetStatus();

    public void Quit()
    {
        host.Quit();
        Assert.Equal(0, EngineLoop.exceptions);
    }
}

/// <summary>Starts a time server on a free port for a test, stopped at the end.</summary>
public sealed class Clock : IDisposable
{
    public readonly TimeServer server = new TimeServer(0, TimeSpan.Zero);
    public Clock(double shiftDays = 0) { server.Shift = TimeSpan.FromDays(shiftDays); server.Start(); }
    public string Url => server.Url;
    public void Dispose() => server.Stop();
}

/// <summary>
/// A player for play tests: keeps a finger on the game area, stands under the highest ball to shoot
/// it and steps aside from a ball coming down near the car.
/// </summary>
public static class Pilot
{
    public static float ScreenX(float worldX) => (0.5f - worldX / 1.125f) * 1080;

    public static void Fight(this Play play, float seconds, float step = 0.05f)
    {
        var car = GameObject.Find("Character").transform;
        play.host.Press(ScreenX(car.position.x), 600);
        var boss = Play.Find("BossObject/Boss").transform;
        float bossX = boss.position.x;
        for (float t = 0; t < seconds; t += step)
        {
            if (play.host.Tap("Canvas/StartObject/OverPanel/Revive/BtnRevive", quiet: true))
            {
                play.host.Press(ScreenX(car.position.x), 600);
            }
            var enemies = Play.All<Enemy>();
            var balls = enemies.Select(e => e.transform.position).ToList();
            float x = car.position.x, target = x;
            var low = balls.Where(b => b.y < 0.15f).ToList();
            var hazard = GameObject.Find("BossObject").GetComponent<BossCtrl>().bossBullet;
            if (hazard.activeSelf) low.Add(hazard.transform.position);
            if (low.Any(b => Math.Abs(b.x - x) < 0.3f))
            {
                // Away from the nearest falling ball, without passing under it, to the spot farthest from them.
                float near = low.OrderBy(b => Math.Abs(b.x - x)).First().x;
                var spots = Enumerable.Range(-10, 21).Select(i => i * 0.05f).Where(c => (c - near) * (x - near) > 0).ToList();
                if (spots.Count == 0) spots = Enumerable.Range(-10, 21).Select(i => i * 0.05f).ToList();
                target = spots.OrderByDescending(c => Math.Round(low.Min(b => Math.Abs(b.x - c)), 1)).ThenBy(c => Math.Abs(c - x)).First();
            }
            else if (balls.Count == 0 && Play.Active("BossObject/Boss"))
            {
                // Aim where the swaying boss will be when the shots reach it.
                target = boss.position.x + (boss.position.x - bossX) / step * 0.45f;
            }
            else if (balls.Count > 0)
            {
                // Aim where the highest ball will be when the shots reach it.
                var aim = enemies.OrderByDescending(e => e.transform.position.y).First();
                target = aim.transform.position.x + aim.GetComponent<Rigidbody>().velocity.x * (aim.transform.position.y + 0.75f) / 3f;
                if (low.Any(b => Math.Abs(b.x - target) < 0.2f)) target = x;
            }
            bossX = boss.position.x;
            play.host.Move(ScreenX(Math.Clamp(target, -0.5f, 0.5f)), 600);
            play.Wait(step);
        }
        play.host.Release();
    }
}
