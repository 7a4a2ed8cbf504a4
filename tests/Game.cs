/*
 * Test helpers that boot the game in process and drive it with Play commands. Game seeds Random,
 * captures console output, starts the engine at the Boot scene and looks up objects, sounds and
 * the Manager, while Fight opens the main game with its waves stopped. Tests run one at a time
 * because they all drive the same static engine. The static constructor points HTTP_PROXY at a
 * free local port, and WithLeaderboard starts a server process on that port for the length of a
 * job.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the game from Boot as play does, with the leaderboard's HTTP going to a port of this machine.
static class Game
{
    static readonly int Port = FreePort();

    static Game() => Environment.SetEnvironmentVariable("HTTP_PROXY", "http://127.0.0.1:" + Port);

    static int FreePort()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }

    /// <summary>
    /// Returns the writer that now takes console output, so a test can read what the game printed;
    /// seed 7 makes the random values repeat between runs.
    /// </summary>
    public static StringWriter Boot(params string[] commands)
    {
        var output = new StringWriter();
        Console.SetOut(output);
        UnityEngine.Random.InitState(7);
        Engine.Start(Scenes.All, "Boot");
        Run("wait 0.1");
        Run(commands);
        return output;
    }

    public static void Run(params string[] commands)
    {
        foreach (string command in commands) Play.Do(command);
    }

    // Runs the leaderboard's replacement while the job runs.
    public static void WithLeaderboard(Action job)
    {
        Process server = Process.Start(new ProcessStartInfo("dotnet", $"{AppContext.BaseDirectory}DreamLo.dll {Port}") { RedirectStandardOutput = true });
        try
        {
            // Polls every 100 ms for up to about ten seconds, and runs the job even if the server
            // never answered.
            for (int i = 0; i < 100 && !Listening(); i++) Thread.Sleep(100);
            job();
        }
        finally
        {
            // Kills the server even when the job throws.
            server.Kill();
            server.WaitForExit();
        }
    }

    static bool Listening()
    {
        try
        {
            new TcpClient("127.0.0.1", Port).Dispose();
            return true;
        }
        catch (SocketException)
        {
            return false;
        }
    }

    public static T Get<T>(string name) => GameObject.Find(name).GetComponent<T>();
    public static string Text(string name) => Get<UnityEngine.UI.Text>(name).text;
    public static bool Shown(string name) => GameObject.Find(name) != null;
    public static AudioSource Sound(string name) => Array.Find(UnityEngine.Object.FindObjectOfType<AudioManager>().sounds, s => s.name == name).source;
    public static AudioSource Music => Get<AudioSource>("TrackPlayer");
    public static Manager Manager => UnityEngine.Object.FindObjectOfType<Manager>();
    public static int Count<T>() where T : Component => UnityEngine.Object.FindObjectsOfType<T>().Length;
}

static class Fight
{
    // Opens MainGame with no waves: turning the Spawner off and on ends its wave coroutine while onOff stays set.
    public static Spawner Open()
    {
        Game.Boot("call Menu StartGame", "wait 0.02");
        Spawner spawner = UnityEngine.Object.FindObjectOfType<Spawner>();
        spawner.gameObject.SetActive(false);
        spawner.gameObject.SetActive(true);
        return spawner;
    }

    public static Dash Player => UnityEngine.Object.FindObjectOfType<Dash>();
    public static Vector3 At => Game.Get<Transform>("Player").position;
}
