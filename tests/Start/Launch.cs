using System.Collections;
using System.Reflection;

/// Launches the game through the start, in a save folder of its own, as a fresh process would.
public abstract class Launch : IDisposable
{
	protected readonly string Folder = Path.Combine(Path.GetTempPath(), "game-" + Guid.NewGuid().ToString("N"));
	readonly string home = Environment.GetEnvironmentVariable("HOME");

	protected Launch() => Environment.SetEnvironmentVariable("HOME", Folder);

	protected string SaveFolder => Path.Combine(Folder, "Documents", "NearEscpaeSave");

	/// The game's tables and pools are statics that a new process starts empty.
	protected static void FreshProcess()
	{
		foreach (var type in typeof(csManager).Assembly.GetTypes())
			foreach (var field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
				if (!field.IsLiteral && !type.ContainsGenericParameters && field.GetValue(null) is IList list && !list.IsFixedSize) list.Clear();
				else if (!field.IsLiteral && !type.ContainsGenericParameters && field.GetValue(null) is IDictionary map) map.Clear();
		Master.GameData.BI = new Master.GameData.BaseInfo();
		Master.GameData.PI = new Master.GameData.PlayerInfo();
		Master.GameData.AI = new Master.GameData.AdInfo();
		Master.GameData.EI = new Master.GameData.EnvironmentInfo();
		Master.GameData.EID = new Master.GameData.EnvironmentInfo();
		Master.GameData.DI = new Master.GameData.DefenceInfo();
		Master.GameData.DIG = new Master.GameData.DefenceInfoGame();
		Master.Use.TimeCheck = Master.Use.TotalTimeCheck = 0f;
		Master.GameData.num_contralstate = 0;
	}

	protected void LaunchToTitle()
	{
		FreshProcess();
		Game.Launch(Game.FindData(AppContext.BaseDirectory), Path.Combine(Folder, "Game"));
		Assert.True(Game.RunUntilTitle());
	}

	/// A later run, past the tutorial: from the title into play (UI state 3).
	protected void LaunchToPlay()
	{
		LaunchToTitle();
		Master.GameData.BI.tutorial = 1;
		Master.GameData.BI.firstgame = 1;
		Master.GameData.BI.deadcount = 1;
		Master.SaveLoad.SaveBi();
		Master.SaveLoad.SavePi();
		Master.SaveLoad.SaveGame();
		LaunchToTitle();
		Run("wait 8");
		Assert.Equal(1, UI<int>("num_uistate"));
		Run("key Return", "wait 10");
	}

	/// Runs commands of the start's input.
	protected static void Run(params string[] commands)
	{
		foreach (var command in commands) Game.Command(command, TextWriter.Null);
	}

	/// A private field of the UI, as the game holds it.
	protected static T UI<T>(string field) =>
		(T)typeof(csUI).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Game.Root.transform.Find("UI").GetComponent<csUI>());

	public void Dispose()
	{
		UnityEngine.PlayerLoopDriver.Reset();
		Environment.SetEnvironmentVariable("HOME", home);
		Directory.Delete(Folder, true);
	}
}
