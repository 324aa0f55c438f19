using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using PixelCrushers.DialogueSystem;
using UnityEngine;
using Xunit;

// The game started as the host starts it, on fresh saved data, and driven by the host's commands.
public static class HostSession
{
	public static void Start()
	{
		string dir = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid());
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", dir);
		Environment.SetEnvironmentVariable("PARSE_DATA_DIR", Path.Combine(dir, "parse"));
		PersistentDataManager.ApplySaveData(null);
		Engine.Reset();
		// Offline, whatever else answers on this machine, until a test goes Online.
		mainmenu.MenuMain.CONFIG_ADDRESS = "http://127.0.0.1:1/";
		Program.Start("InitGameScene");
		InternetReachability.instance.testAddress = "http://127.0.0.1:1/";
		Do("click InternetReachability.testInternet");
	}

	public static void Do(params string[] aCommands)
	{
		foreach (string command in aCommands)
			Program.Command(command);
	}

	// A new monster of the player's, its move points spent or not.
	public static MonsterDataMain Mine(string aBreed, byte aLevel, bool aSpendPoints = false)
	{
		MonsterDataMain monster = new MonsterDataMain();
		monster.initMonster(MonsterLibrary.REF.getMonster(aBreed).ID, aLevel, aSpendPoints);
		PlayerMain.REF.addMonster(monster);
		return monster;
	}

	// An active label's (or input's) text by its path, or null.
	public static string Text(string aPath)
	{
		string text;
		return Program.Labels().TryGetValue(aPath, out text) ? text : null;
	}

	static HttpListener internet;

	// Points the connection check at a server on this machine that answers.
	public static void Online()
	{
		if (internet == null)
		{
			TcpListener free = new TcpListener(IPAddress.Loopback, 0);
			free.Start();
			int port = ((IPEndPoint)free.LocalEndpoint).Port;
			free.Stop();
			internet = new HttpListener();
			internet.Prefixes.Add("http://127.0.0.1:" + port + "/");
			internet.Start();
			Task.Run(() => { while (true) internet.GetContext().Response.Close(); });
		}
		InternetReachability.instance.testAddress = internet.Prefixes.First();
		Do("click InternetReachability.testInternet");
		Assert.True(InternetReachability.instance.hasConnection);
	}
}
