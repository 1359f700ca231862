using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// One run of the game as the player starts it: the project's own start, in --fast time, with a
// fresh save folder; Restart starts it again on the same folder, as a new process would (at build
// index `scene`, as --scene N does).
public sealed class GameRun : IDisposable
{
	public readonly string SaveDir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
	public readonly List<string> Log = new List<string>();
	readonly string server;
	readonly string[] hosts;
	public Player Player { get; private set; }

	public GameRun(string server = null, params string[] hosts)
	{
		this.server = server;
		this.hosts = hosts;
		UnityEngine.Debug.sink = line => { lock (Log) Log.Add(line); };
		Restart();
	}

	public void Restart(int scene = 0)
	{
		UnityEngine.Random.InitState(7);
		Player = new Player(SaveDir, server, true, scene, hosts);
		Player.Start();
		Player.Wait(3);
	}

	// a player who has finished the tutorial, back in the lobby
	public static GameRun InLobby(string server = null, params string[] hosts)
	{
		var run = new GameRun(server, hosts);
		UserDataManager.instance.SetTutorialFinish();
		run.Restart();
		return run;
	}

	// the player's input lines, in order; returns what they printed
	public string Do(params string[] lines)
	{
		return string.Join("\n", lines.Select(l => Player.Do(l)).Where(o => o.Length > 0));
	}

	public bool Logged(string text) { lock (Log) return Log.Any(l => l.Contains(text)); }

	public void Dispose()
	{
		UnityEngine.Debug.sink = Console.Out.WriteLine;
		try { Directory.Delete(SaveDir, true); } catch (IOException) { }
	}
}
