/*
 * Switches music off from the system menu (page 9), then checks the music setting and every
 * track's mute flag, both at once and after a relaunch.
 */
using System.Reflection;
using Master;
using UnityEngine;

public class OptionTests : Launch
{
	/// <summary>
	/// True only when each track in MusicList has a muted AudioSource in the manager's private BGM
	/// dictionary, looked up by the track's name.
	/// </summary>
	static bool MusicMuted() =>
		BaseData.MusicList.All(music => ((Dictionary<string, AudioSource>)typeof(csManager).GetField("BGM", BindingFlags.NonPublic | BindingFlags.Instance)
			.GetValue(Game.Root.GetComponent<csManager>()))[music.name].mute);

	[Fact]
	public void MusicSwitchInTheSystemMenuMutesTheMusic_AndTheNextStartKeepsItOff()
	{
		LaunchToPlay();
		Assert.Equal(1, GameData.BI.music);
		Assert.False(MusicMuted());

		Run("send UI TotalMenuOpen 9", "wait 1", "send UI SwitchMusic", "wait 1");

		Assert.True(UI<bool>("ok_system"));
		Assert.Equal(0, GameData.BI.music);
		Assert.True(MusicMuted());

		LaunchToTitle();
		Assert.Equal(0, GameData.BI.music);
		Assert.True(MusicMuted());
	}
}
