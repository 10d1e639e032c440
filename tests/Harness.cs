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

    public static int Int(string text) => int.Parse(new string(text.Where(char.IsDigit).ToArray()));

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
