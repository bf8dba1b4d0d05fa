using System.Reflection;
using UnityEngine;

public class DebugTests : Launch
{
	[Fact]
	public void DebugObjectsLogTheUpArrowOnTheConsoleAndShowTheFrameRate()
	{
		LaunchToTitle();
		// A debug scene's objects: the log overlay with the key logger, a test target, an FPS label.
		var debug = new GameObject("Debug");
		var console = debug.AddComponent<csConsole>();
		debug.AddComponent<csTest>();
		var target = new GameObject("TestTarget");
		target.AddComponent<csTestTarget>();
		var fps = Game.Root.transform.Find("UI/Root/Label_FPS").GetComponent<UILabel>();
		fps.gameObject.AddComponent<csTemp>().lab_fps = fps;
		var shown = (List<string>)typeof(csConsole).GetField("log", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(console);

		Run("hold UpArrow", "wait 1.5");
		target.SendMessage("AttackHit", new object[] { "Gun", debug, "Bomb", 500f, true });
		target.SendMessage("ActiveTarget");
		Run("wait 0.1");

		Assert.Equal((Screen.height - 100) / 20, shown.Count);
		// Only the held key's lines: the hits on the target found their receivers, so no error line.
		Assert.All(shown, line => Assert.Matches(@"^\d{5}:True$", line));
		Run("release UpArrow", "wait 0.1");
		Assert.EndsWith(":False", shown[0]);
		// The label shows the mean of 1/deltaTime cut to an int: 1/(1/60f) is just under 60.
		Assert.Contains("UI/Root/Label_FPS: 59", Game.Screen());
	}
}
