/*
 * Starts GameServer.dll once per test run on a free loopback port and gives its URL to each player
 * through GAME_SERVER. Play writes the starting prefs to a temp file named by PLAYERPREFS, pipes
 * the commands and a closing quit into Player.dll, and returns its standard output along with the
 * file, parsed after the player exits.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text.Json.Nodes;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Runs the game as the README starts it: the game server stand-in once, then a player per session,
// fed a person's commands; its saved prefs are read back after it quits.
public static class Game
{
    /// <summary>
    /// Keep this above ServerUrl: static initialisers run in text order, and StartServer already
    /// needs Dir as the working directory.
    /// </summary>
    static readonly string Dir = AppContext.BaseDirectory;
    public static readonly string ServerUrl = StartServer();

    static string StartServer()
    {
        // Binding port 0 lets the system pick a free port, which is released here for the server.
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        Process server = Start("GameServer.dll", port.ToString(), null);
        AppDomain.CurrentDomain.ProcessExit += (_sender, _args) => server.Kill();
        // No player starts before the server has printed its listening line.
        while (!server.StandardOutput.ReadLine().Contains("listening"))
        {
        }
        // The rest of the server's output, like each process's stderr in Start, is drained in the
        // background so a full pipe can't stall it.
        server.StandardOutput.ReadToEndAsync();
        return "http://127.0.0.1:" + port;
    }

    static Process Start(string _dll, string _args, string _prefs)
    {
        ProcessStartInfo info = new ProcessStartInfo("dotnet", _dll + " " + _args)
        {
            WorkingDirectory = Dir,
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            RedirectStandardError = true,
        };
        info.Environment["GAME_SERVER"] = ServerUrl;
        if (_prefs != null)
        {
            info.Environment["PLAYERPREFS"] = _prefs;
        }
        Process process = Process.Start(info);
        process.ErrorDataReceived += (_sender, _line) => { };
        process.BeginErrorReadLine();
        return process;
    }

    public sealed class Session
    {
        public string Output;
        public JsonObject Prefs;

        public int Int(string _key)
        {
            return (int)Prefs["ints"][_key];
        }

        public JsonNode Saved(string _key)
        {
            return JsonNode.Parse((string)Prefs["strings"][_key]);
        }
    }

    // _prefs: the saved data to start from, as the PLAYERPREFS file holds it ({"ints":{...},"strings":{...}})
    public static Session Play(string _prefs, params string[] _commands)
    {
        string prefsFile = Path.GetTempFileName();
        File.WriteAllText(prefsFile, _prefs ?? "{}");
        Process player = Start("Player.dll", "", prefsFile);
        foreach (string command in _commands)
        {
            player.StandardInput.WriteLine(command);
        }
        player.StandardInput.WriteLine("quit");
        // ReadToEnd returns once the player closes its output on quit; the player then gets 60
        // seconds to exit before the file is read.
        string output = player.StandardOutput.ReadToEnd();
        Assert.True(player.WaitForExit(60000), "the player did not quit");
        Session session = new Session { Output = output, Prefs = JsonNode.Parse(File.ReadAllText(prefsFile)).AsObject() };
        File.Delete(prefsFile);
        return session;
    }
}
