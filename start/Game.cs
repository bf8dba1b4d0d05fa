// The program's start: does what the Unity player and the scene would do, and no more. It packs
// data/*.csv into the game folder's InfoData, builds the root object with csManager and its
// children, sets the inspector fields that the code reads, and runs the player loop.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.Json;
using UnityEngine;

public static class Game
{
	// The name objects: slot 100 - i holds characters 2..27 of obj_name[i]'s name; obj_nameb names
	// the slots of the InfoData key, the stand-alone save key and the Steam save key.
	const int NameCount = 100;
	static readonly int[] NameSlots = { 1, 2, 3 };

	public static GameObject Root;

	static string NameOf(int slot) => "N_" + ("key" + slot).PadRight(26, '0');

	public static string KeyOf(int slot) => NameOf(slot).Substring(2, 26);

	/// The data/ folder of the project: the nearest one above the given folder.
	public static string FindData(string folder)
	{
		for (var dir = new DirectoryInfo(folder); dir != null; dir = dir.Parent)
			if (Directory.Exists(Path.Combine(dir.FullName, "data"))) return Path.Combine(dir.FullName, "data");
		return null;
	}

	/// Packs the CSV tables of dataFolder into gameFolder/StreamingAssets/InfoData as csManager.FirstLoad_Co reads it.
	public static void PackInfoData(string dataFolder, string gameFolder)
	{
		var sections = new SortedDictionary<string, string>();
		foreach (var file in Directory.GetFiles(dataFolder, "*.csv"))
			sections[Path.GetFileNameWithoutExtension(file)] = File.ReadAllText(file).Replace("\r\n", "\n");
		byte[] bytes = Encoding.UTF8.GetBytes(JsonSerializer.Serialize(sections));
		bytes = LZ4.compressBuffer(bytes, 9, true);
		bytes = Master.SaveLoad.AESEncrypt256(bytes, KeyOf(NameSlots[0]));
		Directory.CreateDirectory(Path.Combine(gameFolder, "StreamingAssets"));
		File.WriteAllBytes(Path.Combine(gameFolder, "StreamingAssets", "InfoData"), bytes);
	}

	/// Launches the game as the scene would: the root with csManager and its children, for the build type given.
	public static GameObject Launch(string dataFolder, string gameFolder, Master.BaseData.BUILDTYPE buildType = Master.BaseData.BUILDTYPE.Windows_StandAlone)
	{
		PlayerLoopDriver.Reset();
		PlayerLoopDriver.SetDataPath(gameFolder);
		Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments, Environment.SpecialFolderOption.DoNotVerify));
		PackInfoData(dataFolder, gameFolder);

		Root = new GameObject("Manager");
		Root.SetActive(false);
		foreach (var child in new[] { "Bank", "UI", "IAP", "Save", "Steam", "Game" })
			new GameObject(child).transform.SetParent(Root.transform);
		var manager = Root.AddComponent<csManager>();
		manager.buildtype = buildType;
		manager.obj_name = Enumerable.Range(0, NameCount).Select(i => new GameObject(NameOf(100 - i))).ToArray();
		manager.obj_nameb = NameSlots.Select(slot => new GameObject(slot.ToString())).ToArray();
		Root.transform.Find("Bank").gameObject.AddComponent<csBank>();
		Root.transform.Find("UI").gameObject.AddComponent<csUI>();
		Root.transform.Find("IAP").gameObject.AddComponent<csIAP>();
		Root.SetActive(true);
		return Root;
	}

	// The title is up once csUI.Opening_Co has set its ok_title.
	public static bool TitleUp => (bool)typeof(csUI).GetField("ok_title", BindingFlags.NonPublic | BindingFlags.Instance)
		.GetValue(Root.transform.Find("UI").GetComponent<csUI>());

	/// Runs frames until the title is up.
	public static bool RunUntilTitle() => RunUntil(() => TitleUp);

	/// Runs frames until done, at most a minute of real time: start-up waits on a real thread
	/// (LoadGame), which simulated frames can outrun.
	public static bool RunUntil(Func<bool> done)
	{
		var clock = System.Diagnostics.Stopwatch.StartNew();
		while (clock.Elapsed.TotalSeconds < 60)
		{
			PlayerLoopDriver.Frame();
			if (done()) return true;
		}
		return false;
	}

	/// What the UI shows: each active UILabel under UI/Root, its path and text.
	public static List<string> Screen()
	{
		var ui = Root.transform.Find("UI/Root");
		return ui.GetComponentsInChildren<UILabel>()
			.Where(label => label.gameObject.activeInHierarchy && label.enabled)
			.Select(label => PathOf(label.transform) + ": " + label.text)
			.ToList();
	}

	static string PathOf(Transform tr)
	{
		string path = tr.name;
		for (tr = tr.parent; tr != null && tr != Root.transform; tr = tr.parent)
			path = tr.name + "/" + path;
		return path;
	}

	/// Runs one command of the start's input; returns false on quit.
	public static bool Command(string line, TextWriter output)
	{
		var parts = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (parts.Length == 0) return true;
		switch (parts[0])
		{
			case "wait":
				PlayerLoopDriver.Run(Number(parts[1]));
				break;
			case "key":
				var key = Enum.Parse<KeyCode>(parts[1], true);
				PlayerLoopDriver.PressKey(key);
				PlayerLoopDriver.Frame();
				PlayerLoopDriver.ReleaseKey(key);
				PlayerLoopDriver.Frame();
				break;
			case "hold":
				PlayerLoopDriver.PressKey(Enum.Parse<KeyCode>(parts[1], true));
				break;
			case "release":
				PlayerLoopDriver.ReleaseKey(Enum.Parse<KeyCode>(parts[1], true));
				break;
			case "axis":
				PlayerLoopDriver.SetAxis(parts[1], Number(parts[2]));
				break;
			case "mouse":
				PlayerLoopDriver.SetMousePosition(new Vector3(Number(parts[1]), Number(parts[2]), 0f));
				break;
			case "send":
				UICamera.currentKey = KeyCode.Mouse0;
				var target = Root.transform.Find(parts[1]).gameObject;
				if (parts.Length > 3) target.SendMessage(parts[2], Argument(parts[3]));
				else target.SendMessage(parts[2]);
				UICamera.currentKey = KeyCode.None;
				PlayerLoopDriver.Frame();
				break;
			case "screen":
				foreach (var shown in Screen()) output.WriteLine(shown);
				break;
			case "quit":
				return false;
			default:
				output.WriteLine("unknown command: " + parts[0]);
				break;
		}
		return !PlayerLoopDriver.QuitRequested;
	}

	static float Number(string text) => float.Parse(text, System.Globalization.CultureInfo.InvariantCulture);

	static object Argument(string text)
	{
		if (int.TryParse(text, out int number)) return number;
		if (bool.TryParse(text, out bool flag)) return flag;
		return text;
	}
}
