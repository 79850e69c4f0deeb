/*
 * Test helper: a temporary copy of the data folder and of the server's files, the game server
 * stand-in on a free port of 127.0.0.1, and the scene the start builds, driven by the start's
 * own commands.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public sealed class TestGame : IDisposable
{
	public readonly string folder = Path.Combine(Path.GetTempPath(), "gasgame-" + Guid.NewGuid().ToString("N"));
	public readonly string dataPath;
	public readonly string serverFolder;
	HttpListener server;
	public readonly string address;
	public GameObject gameLogic;

	public TestGame(bool useServer = true, bool serverUp = true, bool build = true)
	{
		string root = AppContext.BaseDirectory;
		while (!File.Exists(Path.Combine(root, "Game.slnx"))) root = Path.GetDirectoryName(root);
		dataPath = Path.Combine(folder, "Assets");
		serverFolder = Path.Combine(folder, "files");
		copy(Path.Combine(root, "Assets", "Resources"), Path.Combine(dataPath, "Resources"));
		copy(Path.Combine(root, "stubs", "GameServer", "files"), serverFolder);
		int port = freePort();
		address = "http://127.0.0.1:" + port;
		File.WriteAllText(Path.Combine(dataPath, "WebServerSetUp.xml"), "<WebServerClass><address>" + address + "</address></WebServerClass>");
		if (serverUp) server = GameServer.Start(port, serverFolder);
		if (build) Build(useServer);
	}

	public void Build(bool useServer)
	{
		gameLogic = Scene.Build(dataPath, useServer);
		Host.Frame();
	}

	static void copy(string from, string to)
	{
		foreach (string file in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
		{
			if (Path.GetFileName(file) == "scores.log") continue;
			string target = Path.Combine(to, Path.GetRelativePath(from, file));
			Directory.CreateDirectory(Path.GetDirectoryName(target));
			File.Copy(file, target);
		}
	}

	static int freePort()
	{
		TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		int port = ((IPEndPoint)listener.LocalEndpoint).Port;
		listener.Stop();
		return port;
	}

	public gameControl control { get { return gameLogic.GetComponent<gameControl>(); } }

	public GUIParser parser { get { return gameLogic.GetComponent<GUIParser>(); } }

	public GameControlVariables variables { get { return control.gameControlVariables; } }

	/// <summary>Runs the start's commands, each followed by one frame.</summary>
	public void Do(params string[] commands)
	{
		foreach (string command in commands)
		{
			if (command.StartsWith("click ") && !command.Substring(6).Any(char.IsDigit)) Assert.True(Has(command.Substring(6)), "no control " + command.Substring(6));
			Program.Run(command);
		}
	}

	public bool Has(string name) { return Program.Control(name) != null; }

	public DrawnItem Drawn(string name) { return Host.drawn.LastOrDefault(d => d.tooltip == name || d.text == name); }

	public string Window { get { DrawnItem window = Host.drawn.LastOrDefault(d => d.kind == "Window"); return window == null ? null : window.text; } }

	public string[] ScoreLog()
	{
		string log = Path.Combine(serverFolder, "scores.log");
		return File.Exists(log) ? File.ReadAllLines(log) : new string[0];
	}

	/// <summary>Signs in and starts the chosen scenario, as a player does from the root menu.</summary>
	public void NewGame(int map = 0, int difficulty = 0)
	{
		Do("type tester", "click userIDComfirmed");
		if (map == 1) Do("click 587 235");
		if (difficulty == 1) Do("click 587 325");
		Do("click StartNewGame", "frames 5");
	}

	/// <summary>Starts the next day and lets the trucks settle at the depot.</summary>
	public void StartDay()
	{
		Do("click startNewDay", "frames 3");
	}

	/// <summary>Clicks a tank customer and moves the given share of the slider's range into it.</summary>
	public void Deliver(string name, float share)
	{
		Do("click " + At(name), "click " + number(402 + 299 * share) + " 366", "click CustomerTransferGas_confirm");
	}

	/// <summary>Replaces text in the first scenario's level file that the server serves.</summary>
	public void EditLevel(string from, string to)
	{
		string level = Path.Combine(serverFolder, "level1Difficulty1.xml");
		File.WriteAllText(level, File.ReadAllText(level).Replace(from, to));
	}

	/// <summary>Writes a PNG header of the given size under the data folder's Resources.</summary>
	public void Png(string path, int width, int height)
	{
		byte[] png = new byte[24];
		new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }.CopyTo(png, 0);
		png[19] = (byte)width;
		png[23] = (byte)height;
		string file = Path.Combine(dataPath, "Resources", path);
		Directory.CreateDirectory(Path.GetDirectoryName(file));
		File.WriteAllBytes(file, png);
	}

	public CustomerScript Customer(string name) { return GameObject.Find(name).GetComponent<CustomerScript>(); }

	/// <summary>The screen point of an object's world position, moved by dx, dy pixels.</summary>
	public string At(GameObject target, float dx = 0, float dy = 0)
	{
		Vector3 screen = control.gameCamera.WorldToScreenPoint(target.transform.position);
		return number(screen.x + dx) + " " + number(Screen.height - screen.y + dy);
	}

	static string number(float value) { return value.ToString(System.Globalization.CultureInfo.InvariantCulture); }

	/// <summary>A customer's icon.</summary>
	public string At(string name) { return At(GameObject.Find(name)); }

	/// <summary>The depot's button, drawn above and right of its point.</summary>
	public string Depot { get { return At(variables.Sources[0].getSourceObject(), 6.5f, -68); } }

	public string Truck(int index) { return At(variables.vehicles[index].getVehicleObject()); }

	public VehicleScript Route(int index) { return variables.vehicles[index].getVehicleObject().GetComponent<VehicleScript>(); }

	public void Dispose()
	{
		if (server != null) server.Stop();
		try
		{
			Directory.Delete(folder, true);
		}
		catch (IOException)
		{
		}
	}
}
