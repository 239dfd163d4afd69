/*
 * Drives the game's console and asset loading as a player would, through PlayerLoop key presses,
 * GUIScreen typing and taps, and Play runs of game time, then checks items, scenes, entities and
 * controls. Key and Exec each end with 0.3 s of play, so the game gets time to handle a step
 * before the next assertion. The nested Server answers local HTTP requests from a map of paths to
 * bodies and records each path asked. Tables points the table download at that server only while
 * Play.NewGame runs, then aims asset downloads at its /assets folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityEngine;
using Xunit;

public class ConsoleTests
{
	static void Key(KeyCode key)
	{
		PlayerLoop.PressKey(key);
		Play.Run(0.3f);
	}

	/// <summary>
	/// Types the whole command, then submits it with Return through Key.
	/// </summary>
	static void Exec(string command)
	{
		GUIScreen.Type(command);
		Key(KeyCode.Return);
	}

	/// <summary>
	/// First throws when no textfield is on screen.
	/// </summary>
	static string Field() { return GUIScreen.controls.First(c => c.kind == "textfield").text; }

	static bool ConsoleShown() { return GUIScreen.controls.Any(c => c.kind == "window" && c.text == "Console"); }

	/// <summary>
	/// The hidden button is the first button control with empty text. Each tap must succeed, and
	/// 0.1 s passes between taps.
	/// </summary>
	static void TapHidden(int times)
	{
		for (int i = 0; i < times; i++) {
			Assert.True(GUIScreen.Press(GUIScreen.controls.FindIndex(c => c.kind == "button" && c.text == string.Empty)));
			Play.Run(0.1f);
		}
	}

	[Fact]
	public void ConsoleOpensByItsKeyAndRunsACommand()
	{
		Play.NewGame();
		Key(KeyCode.BackQuote);
		Assert.True(ConsoleShown());
		Exec("AddItem coin,25");
		Assert.Equal(25, PlayerItems.GetItem("coin").count);
		Assert.True(Play.Shows("Add item coin"));
	}

	[Fact]
	public void HiddenTapsOpenTheConsoleOnlyAfterFiveAndFive()
	{
		Play.NewGame();
		// Nine hidden taps leave the console closed and the tenth opens it.
		TapHidden(5);
		TapHidden(4);
		Assert.False(ConsoleShown());
		TapHidden(1);
		Assert.True(ConsoleShown());
	}

	[Fact]
	public void BadCountIsRefusedAndUpDownWalkTheKeptHistory()
	{
		Play.NewGame();
		Key(KeyCode.BackQuote);
		string coin = "AddItem coin,x", wood = "AddItem wood,3";
		// A count of "x" is no number, so no coin is added, but the command still goes into the
		// history.
		Exec(coin);
		Assert.Equal(0, PlayerItems.GetItem("coin").count);
		Exec(wood);
		Assert.Equal(3, PlayerItems.GetItem("wood").count);
		// Up starts at the newest entry (wood), moves to coin, and stays on coin at the oldest
		// end. Down goes back to wood, then past the newest to an empty field.
		string[] walk = { wood, coin, coin, wood, string.Empty };
		KeyCode[] keys = { KeyCode.UpArrow, KeyCode.UpArrow, KeyCode.UpArrow, KeyCode.DownArrow, KeyCode.DownArrow };
		for (int i = 0; i < keys.Length; i++) {
			Key(keys[i]);
			Assert.Equal(walk[i], Field());
		}
		// The history outlives Restart: Up on an empty field brings back the last command.
		Play.Restart();
		Key(KeyCode.BackQuote);
		GUIScreen.Type(string.Empty);
		Key(KeyCode.UpArrow);
		Assert.Equal(wood, Field());
	}

	[Fact]
	public void SaveSceneEntityDragonAndResetCommands()
	{
		Play.NewGame();
		Key(KeyCode.BackQuote);
		Exec("AddItem coin,25");
		Exec("Save");
		Play.Restart();
		Assert.Equal(25, PlayerItems.GetItem("coin").count);
		Key(KeyCode.BackQuote);
		Exec("ChangeScene main,GiftPoint");
		Play.Run(3);
		Assert.Equal("main", Scenes.loadedSceneName);
		Assert.True((PlayerCharacter.instance.character.transform.position - new Vector3(-2, 0, -4)).magnitude < 0.01f);
		Exec("AddEntity dragon");
		Entity dragon = PlayerEntities.GetEntityByName("dragon");
		Assert.Equal(Vector3.zero, dragon.transform.position);
		Exec("DragonCustomize dragon_costume");
		Play.Run(1);
		Assert.Equal("dragon_costume", Player.instance.GetVar("costume"));
		// StartsWith leaves room for a suffix such as " (Instance)", which a renderer adds to a
		// material once its material property is read.
		Assert.StartsWith("dragon_costume_main", dragon.GetComponent<DragonCustomize>().mesh.GetComponent<Renderer>().sharedMaterial.name);
		// Reset must go back to the start scene, empty the coins and drop the dragon from the
		// saved entities.
		Exec("Reset");
		Play.Run(3);
		Assert.Equal("start", Scenes.loadedSceneName);
		Assert.Equal(0, PlayerItems.GetItem("coin").count);
		Assert.DoesNotContain("dragon", PlayerEntities.instance.serializedEntities);
	}

	// A server on 127.0.0.1: the given paths, else 404; it stops after 60 requests or 10 minutes.
	sealed class Server : IDisposable
	{
		readonly HttpListener listener = new HttpListener();
		readonly Timer timer;
		public readonly string url;
		public readonly List<string> asked = new List<string>();

		public Server(Dictionary<string, byte[]> files)
		{
			// A TcpListener bound to port 0 gets a free loopback port from the system. It is
			// stopped at once so that HttpListener can take that port.
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			listener.Prefixes.Add(url + "/");
			listener.Start();
			timer = new Timer(_ => Dispose(), null, 600000, Timeout.Infinite);
			new Thread(() => {
				try {
					// GetContext throws once Dispose closes the listener. The empty catch ends the
					// loop quietly.
					for (int n = 0; n < 60; n++) {
						HttpListenerContext c = listener.GetContext();
						string path = c.Request.Url.AbsolutePath;
						lock (asked) asked.Add(path);
						byte[] body;
						// Only the path is matched, so a query string is ignored. A miss leaves
						// body null and sends an empty 404.
						c.Response.StatusCode = files.TryGetValue(path, out body) ? 200 : 404;
						c.Response.Close(body ?? new byte[0], false);
					}
				} catch { }
				Dispose();
			}) { IsBackground = true }.Start();
		}

		/// <summary>
		/// Dispose can run from the test's using block, from the timer and from the server thread.
		/// An ObjectDisposedException from Close is ignored.
		/// </summary>
		public void Dispose()
		{
			timer?.Dispose();
			try { listener.Close(); } catch (ObjectDisposedException) { }
		}
	}

	static Server Tables(string leaveOut)
	{
		// leaveOut names one table the server answers with 404, and null serves them all. Each
		// export is the shipped .tsv with "Who are you?" changed, so server text can be told apart
		// from shipped text.
		Dictionary<string, byte[]> files = new Dictionary<string, byte[]>();
		foreach (string name in SceneBuilder.tableNames.Where(n => n != leaveOut))
			files["/" + name + "/export"] = Encoding.UTF8.GetBytes(File.ReadAllText(Path.Combine(SceneBuilder.FindDataDir(), name + ".tsv"))
				.Replace("Who are you?", "Who are you, online?"));
		files["/assets/items/far.png"] = Encoding.Latin1.GetBytes("\x89PNG\r\n\x1a\n\0\0\0\rIHDR\0\0\0 \0\0\0\x10");
		files["/assets/notes.bytes"] = Encoding.UTF8.GetBytes("far notes");
		Server server = new Server(files);
		SceneBuilder.tablesUrl = server.url;
		// The finally clears the table URL even if NewGame throws, so later games read the shipped
		// tables.
		try {
			Play.NewGame();
		} finally {
			SceneBuilder.tablesUrl = null;
		}
		AssetsDownload.instance.assetsURL = server.url + "/assets";
		return server;
	}

	static void Load(string path)
	{
		Assets.instance.StartCoroutine(Assets.LoadAsset(path));
		Play.Run(0.5f);
	}

	[Fact]
	public void OnlineTablesComeFromTheServerAndAMissingAssetIsDownloaded()
	{
		using (Server server = Tables(null)) {
			Assert.True(Play.Shows("Who are you, online?"));
			// Each table export must be asked for exactly once, in tableNames order, and nothing
			// else before the asset loads.
			Assert.Equal(SceneBuilder.tableNames.Select(n => "/" + n + "/export"), server.asked);
			// The path is loaded with capitals and later looked up in lower case.
			Load("Items/Far.png");
			Load("notes.bytes");
			Assert.Equal(32, Assets.GetAssetTexture("items/far.png").width);
			Assert.Equal("far notes", Assets.GetAssetText("notes.bytes"));
		}
	}

	[Fact]
	public void ShippedTablesAndAssetsStandWhereTheServerHasNone()
	{
		using (Server server = Tables("quests")) {
			// The quests table gets 404, yet the START quest must exist, so the shipped quests are
			// used.
			Assert.NotNull(PlayerQuests.GetPlayerQuest("START"));
			Load("items/coin.png");
			Load("items/gone.png");
			// A shipped asset is never requested. A missing one is requested, gets 404 and stays
			// unloaded.
			Assert.DoesNotContain("/assets/items/coin.png", server.asked);
			Assert.Contains("/assets/items/gone.png", server.asked);
			Assert.Equal("coin", Assets.GetAssetTexture("items/coin.png").name);
			Assert.False(Assets.IsLoaded("items/gone.png"));
			Assert.Null(Assets.GetAssetTexture("items/gone.png"));
			Assert.Null(Assets.GetAssetText("entities/tree.prefab"));
		}
	}
}
