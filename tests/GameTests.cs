using System;
using System.IO;
using UnityEngine;
using Xunit;

// The game and its engine stand-in keep static state, so the tests run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test plays through play/'s host as a player would: a fresh PlayerPrefs file, taps, clicks
/// and waits, or a relaunch on saved progress.
/// </summary>
public class GameTests
{
	private string file = Path.GetTempFileName();
	private Host host;
	private string screen;

	public GameTests()
	{
		host = new Host(file);
	}

	private GameController Game
	{
		get { return host.game; }
	}

	/// <summary>
	/// Runs the commands and keeps the screen after the last one.
	/// </summary>
	private string Play(params string[] commands)
	{
		foreach(string command in commands)
		{
			screen = host.Run(command);
		}
		return screen;
	}

	[Fact]
	public void NewGameStartsIn1NUnderAFadingMask()
	{
		screen = host.Draw();
		Assert.Contains("layer 0 Room/1N\n", screen);
		Assert.Contains("layer 5 Room/NUM68\n", screen);
		Assert.Contains("mask ETC/WHITE", screen);
		Assert.Equal(1, PlayerPrefs.GetInt("CHAPTERNUM"));
		Play("wait 1");
		Assert.DoesNotContain("mask", screen);
		Assert.Contains("buttons left right info\n", screen);
	}
}
