using System.IO;
using UnityEngine;
using Xunit;

/// <summary>The start, the intro, the menu and the encyclopedia, driven as the host drives them.</summary>
public class MenuTests
{
	public static string Save(string scene)
	{
		string dir = Path.Combine(Path.GetTempPath(), "gametests", System.Guid.NewGuid().ToString("N"));
		System.Environment.SetEnvironmentVariable("GAME_DATA_PATH", dir);
		System.Environment.SetEnvironmentVariable("GAME_CLOUD_PATH", Path.Combine(dir, "cloud"));
		Host.Start(scene);
		return dir;
	}

	[Fact]
	public void IntroEndsInTheMenuOnItsOwnOrOnSkip()
	{
		Save(Host.Intro);
		Host.Execute("wait 40");
		Assert.Equal(Host.Intro, Engine.sceneName);
		Host.Execute("wait 10");
		Assert.Equal("menu", Engine.sceneName);
		Host.Start(Host.Intro);
		Host.Execute("press Skip");
		Assert.Equal("menu", Engine.sceneName);
	}
}
