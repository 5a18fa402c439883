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
public class GameTests : IDisposable
{
	/// <summary>
	/// GetTempFileName creates an empty file, so the first PlayerPrefs read finds it and loads no
	/// keys; each test gets its own.
	/// </summary>
	private string file = Path.GetTempFileName();
	/// <summary>
	/// Saved before the constructor redirects Console, so Dispose can put it back.
	/// </summary>
	private TextWriter console = Console.Out;
	private StringWriter output = new StringWriter();
	private Host host;
	private string screen;

	public GameTests()
	{
		// Redirected before the Host is built, so anything printed during Awake and Start is
		// caught too.
		Console.SetOut(output);
		host = new Host(file);
	}

	public void Dispose()
	{
		Console.SetOut(console);
		File.Delete(file);
	}

	private GameController Game
	{
		get { return host.game; }
	}

	/// <summary>
	/// Runs the commands and keeps the screen after the last one.
	/// </summary>
	private void Play(params string[] commands)
	{
		foreach(string command in commands)
		{
			screen = host.Run(command);
		}
	}

	/// <summary>
	/// Quits, changes the saved progress ("KEY=value") and starts again on it.
	/// </summary>
	private void Relaunch(params string[] saved)
	{
		// Quit comes first, so the edits below are written after anything the old game saves on
		// quit.
		host.Quit();
		foreach(string pair in saved)
		{
			string[] keyValue = pair.Split('=');
			int number;
			// Integers go in with SetInt and anything else as a string: "HAMMER=1" sets 1,
			// "BARRILOCK=False" sets the text False. Split on '=' keeps only the text before a
			// second '='.
			if(int.TryParse(keyValue[1], out number))
			{
				PlayerPrefs.SetInt(keyValue[0], number);
			}
			else
			{
				PlayerPrefs.SetString(keyValue[0], keyValue[1]);
			}
		}
		// PlayerPrefs.path is already this file, so the new Host reads the same in-memory values,
		// which every Set above has also written to disk.
		host = new Host(file);
		// One second of frames, the same wait that clears the starting mask in
		// NewGameStartsIn1NUnderAFadingMask.
		Play("wait 1");
	}

	/// <summary>
	/// Clicks the item box that holds the item.
	/// </summary>
	private void Select(string item)
	{
		ItemBox[] boxes = { Game.itemBox1, Game.itemBox2, Game.itemBox3, Game.itemBox4, Game.itemBox5, Game.itemBox6, Game.itemBox7 };
		// FindIndex gives -1 for an item not in the bar, which becomes "box 0"; Run then answers
		// "itemBox0 is hidden" and nothing changes.
		Play("box " + (Array.FindIndex(boxes, box => box.itemName == item) + 1));
	}

	private void View(string item)
	{
		// The first click selects the box and the second opens the item view, as
		// ItemBarSelectsViewsAndPages checks with box 2.
		Select(item);
		Select(item);
	}

	[Fact]
	public void NewGameStartsIn1NUnderAFadingMask()
	{
		// Drawn without a command, so this is the state right after Awake and Start.
		screen = host.Draw();
		Assert.Contains("layer 0 Room/1N\n", screen);
		Assert.Contains("layer 5 Room/NUM68\n", screen);
		Assert.Contains("mask ETC/WHITE", screen);
		Assert.Equal(1, PlayerPrefs.GetInt("CHAPTERNUM"));
		Play("wait 1");
		// After 60 frames the mask line is gone, meaning its alpha is 0 or it has no sprite.
		Assert.DoesNotContain("mask", screen);
		Assert.Contains("buttons left right info\n", screen);
	}

	[Fact]
	public void TurnsAndTheCloseUpBackStack()
	{
		Play("wait 1");
		foreach(string direction in new[] { "1E", "1S", "1W", "1N" })
		{
			Play("right");
			Assert.StartsWith("view " + direction + "\n", screen);
		}
		Play("left", "tap 110 545", "tap 190 665", "return", "tap 190 665");
		Assert.StartsWith("view 1W close-up WALLHINT\n", screen);
		Assert.Contains("buttons return info\n", screen);
		Play("return");
		Assert.StartsWith("view 1W close-up CHAIR\n", screen);
		Play("return");
		Assert.StartsWith("view 1W\n", screen);
		Assert.Contains("buttons left right info\n", screen);
	}

	[Fact]
	public void ItemBarSelectsViewsAndPages()
	{
		Play("wait 1", "left", "tap 110 545", "tap 450 515", "return", "tap 190 665", "return", "box 2");
		Assert.Contains("items CAMERA [FOOT] BLANK", screen);
		Play("box 2");
		Assert.StartsWith("view 1W close-up CHAIR item FOOT\n", screen);
		Assert.Contains("layer 0 Item/FOOT\n", screen);
		Play("return");
		string before = screen;
		// Box 3 holds BLANK here, and clicking it leaves the screen as it was.
		Play("box 3");
		Assert.Equal(before, screen);
		// Eight owned items (CAMERA and FOOT from the play so far plus these six) overflow a page:
		// six show, box 7 turns into RightArrow, and the second page shows LeftArrow, SPOON and
		// SWORD.
		Relaunch("BIRD_O=1", "BIRD_G=1", "BIRD_M=1", "HAMMER=1", "SPOON=1", "SWORD=1");
		Assert.Contains("items CAMERA BIRD_O BIRD_G BIRD_M HAMMER FOOT RightArrow\n", screen);
		Play("box 7");
		Assert.Contains("items LeftArrow SPOON SWORD BLANK BLANK BLANK BLANK\n", screen);
		Play("box 1");
		Assert.Contains("items CAMERA BIRD_O BIRD_G BIRD_M HAMMER FOOT RightArrow\n", screen);
	}

	[Fact]
	public void ItemViewCombinesAndSplits()
	{
		Relaunch("BROKENHAMMER=1", "FOOT=1", "SCOOP=1", "DRIVER_HEAD=1");
		View("BROKENHAMMER");
		Play("tap 300 700");
		Assert.StartsWith("view 1N item HEAD\n", screen);
		Select("FOOT");
		Play("tap 300 700");
		Assert.StartsWith("view 1N item HAMMER\n", screen);
		Assert.Contains("items HAMMER DRIVER_HEAD SCOOP BLANK", screen);
		Play("return");
		View("SCOOP");
		Play("tap 300 700");
		Assert.StartsWith("view 1N item HANDLE\n", screen);
		Assert.Contains("items HAMMER DRIVER_HEAD HANDLE SCOOP_HEAD BLANK", screen);
		Select("DRIVER_HEAD");
		Play("tap 300 700");
		Assert.StartsWith("view 1N item DRIVER\n", screen);
		Assert.Contains("items HAMMER DRIVER SCOOP_HEAD BLANK", screen);
	}

	[Fact]
	public void CameraTakesPhotosAndPagesThem()
	{
		Relaunch("CAMERA=1");
		Select("CAMERA");
		Play("tap 300 700");
		Assert.Contains("mask ETC/WHITE alpha 1\n", screen);
		Play("wait 1", "right");
		Select("CAMERA");
		Play("tap 300 700", "wait 1");
		View("CAMERA");
		Assert.Contains("layer 0 Item/CAMERA\n", screen);
		Play("tap 300 700");
		Assert.Contains("layer 0 Room/1E\n", screen);
		Assert.Contains("layer 9 Item/PHOTOFRAME\n", screen);
		Play("tap 300 700");
		Assert.Contains("layer 0 Room/1N\n", screen);
		Play("tap 300 700");
		Assert.Contains("layer 0 Item/CAMERA\n", screen);
	}

	[Fact]
	public void Room1CageCodeCircleDoorAndBarricade()
	{
		Play("wait 1", "right", "tap 110 545", "tap 400 770", "tap 212 725", "tap 80 725", "wait 2");
		Assert.True(Game.cageLock);
		Play("tap 317 725", "tap 317 725", "tap 422 725", "tap 422 725", "tap 422 725", "tap 422 725");
		for(int i = 0; i < 8; i++)
		{
			Play("tap 527 725");
		}
		Play("tap 80 725", "wait 2");
		Assert.StartsWith("view 1E close-up CAGE\n", screen);
		Assert.Contains("layer 0 CloseUp/CAGE_OPEN_BIRD\n", screen);
		Play("tap 300 700", "return", "return", "left", "left", "tap 300 735");
		Assert.Contains("layer 1 Room/1W_LOCKED\n", screen);
		Select("BIRD_O");
		Play("tap 300 735", "wait 2", "tap 300 735", "wait 2");
		Assert.StartsWith("view 2N\n", screen);
		Relaunch("DIRECTION=1S", "HAMMER=1");
		Select("BIRD_O");
		Play("tap 300 735");
		Assert.True(Game.barriLock);
		Select("HAMMER");
		Play("tap 300 735");
		Assert.Contains("layer 0 Room/1S_OPEN\n", screen);
		Play("tap 200 580", "tap 200 580");
		Assert.StartsWith("view 1S close-up DOORHINT\n", screen);
		Play("return", "tap 300 735", "wait 2");
		Assert.StartsWith("view 3N\n", screen);
	}

	[Fact]
	public void Room2SoilJailAndThreeBirdDoor()
	{
		Relaunch("DIRECTION=2W", "SCOOP=1", "PLATE=1", "BIRD_O=1");
		Play("tap 490 545");
		Select("SCOOP");
		Play("tap 245 550", "tap 245 550");
		Assert.StartsWith("view 2W close-up SOIL item BIRD_G\n", screen);
		Play("return", "return", "tap 145 777", "tap 300 570");
		Select("PLATE");
		Play("tap 300 720", "tap 150 720", "tap 350 720", "tap 250 720");
		Assert.Equal(0, Game.gimmickTrigger);
		Play("tap 150 720", "tap 350 720", "tap 350 720", "tap 150 720", "tap 450 720", "tap 250 720", "tap 450 720", "tap 250 720", "wait 2");
		Assert.Contains("layer 0 CloseUp/JAIL_OPEN_BIRD\n", screen);
		Play("tap 300 810", "return", "return", "right", "tap 300 635", "wait 1.2");
		Assert.StartsWith("view 2N close-up DOOR\n", screen);
		string[] slots = { "BIRD_G", "tap 200 780", "BIRD_M", "tap 400 780", "BIRD_O", "tap 300 610" };
		for(int i = 0; i < slots.Length; i += 2)
		{
			Select(slots[i]);
			Play(slots[i + 1], slots[i + 1]);
		}
		Play("wait 1.1");
		Assert.False(Game.threeKeyDoorLock);
		Play("tap 300 635", "wait 2");
		Assert.StartsWith("view 4N\n", screen);
	}

	[Fact]
	public void Room3DeskWingAndDisplayPlate()
	{
		// The door view of 1S stays behind when the player goes through the door.
		Relaunch("DIRECTION=1S", "BARRILOCK=False", "DRIVER=1");
		Play("tap 200 580", "tap 300 735", "wait 2", "tap 300 595");
		Assert.Contains("layer 0 CloseUp/DESK\n", screen);
		Play("tap 300 465", "wait 9");
		Assert.Contains("layer 0 CloseUp/WING29\n", screen);
		Play("return", "tap 510 595");
		Select("DRIVER");
		Play("tap 135 720", "tap 465 720", "wait 1.1");
		Assert.StartsWith("view 3N close-up DISPLAY item PLATE\n", screen);
	}

	[Fact]
	public void Room4TombsPuddingEyesKeyAndDoor()
	{
		Relaunch("DIRECTION=4E", "HAMMER=1", "SPOON=1", "CIRCLEDOORLOCK=False", "THREEKEYDOORLOCK=False");
		Select("HAMMER");
		Play("tap 105 610", "tap 105 610", "tap 365 610", "tap 365 610", "tap 495 610", "wait 2.1");
		Assert.False(Game.swordLock);
		Play("tap 295 800", "return", "left", "tap 300 550");
		Select("SPOON");
		Play("tap 97 865", "wait 5");
		Assert.StartsWith("view 1N\n", screen);
		Play("left", "tap 300 735", "wait 2", "tap 300 635", "wait 2", "tap 300 550");
		Select("SPOON");
		Play("tap 502 865", "wait 5");
		Assert.Equal(1, Game.lastGimmick);
		Select("SWORD");
		Play("tap 180 760", "tap 180 760", "tap 420 760", "tap 420 760", "tap 180 760", "tap 420 760", "wait 5");
		Assert.Contains("layer 0 Room/4N_HOLE\n", screen);
		Play("tap 300 460", "wait 7", "tap 300 460");
		Assert.StartsWith("view 4N item THEKEY\n", screen);
		Play("return", "wait 1");
		Select("THEKEY");
		Play("tap 300 655", "wait 1.1");
		Assert.Contains("layer 0 Room/4N_OPEN\n", screen);
	}

	[Fact]
	public void EndingShowsTheCardsAndResetsForAReplay()
	{
		Relaunch("DIRECTION=4N", "LASTGIMMICK=4", "LASTDOORLOCK=False", "SWORD=9", "THEKEY=9");
		Play("tap 300 655", "wait 12");
		Assert.Contains("end ETC/ENDSCENE", screen);
		// Draw rounds y, so " y -20, " holds for any end position that rounds to -20; the end card
		// starts at -220.
		Assert.Contains(" y -20, ", screen);
		Assert.True(Game.thankYou.GetComponent<SpriteRenderer>().material.color.a >= 1);
		Assert.Contains("buttons info\n", screen);
		Assert.Equal(1, PlayerPrefs.GetInt("LASTGIMMICK"));
		Assert.Equal("True", PlayerPrefs.GetString("LASTDOORLOCK"));
		Assert.Equal("True", PlayerPrefs.GetString("CLEAREDFLAG"));
	}

	[Fact]
	public void MenuHowToLanguageTitleMoreAndClose()
	{
		Play("wait 1", "info");
		Assert.Contains("window ETC/INFOLIST\n", screen);
		Play("tap 230 605");
		for(int page = 2; page <= 5; page++)
		{
			Play("tap 300 400");
			Assert.Contains("window ETC/HOW" + page + "\n", screen);
		}
		Play("tap 300 400");
		Assert.Contains("window ETC/INFOLIST\n", screen);
		Play("tap 370 755", "tap 300 685", "tap 230 755", "tap 370 605", "tap 500 880");
		Assert.True(Game.japanMode);
		Assert.Contains("LoadScene Title\n", output.ToString());
		Assert.Contains("OpenURL https://", output.ToString());
		Assert.Contains("Interstitial ad shown", output.ToString());
		// Draw prints a window line only while the window object is active, so the menu is closed
		// here.
		Assert.DoesNotContain("window", screen);
		Play("right", "right", "tap 200 580");
		Assert.Contains("layer 0 Room/1S_DOORMOVE_J\n", screen);
	}

	[Fact]
	public void HintInJapaneseModeShowsTheHintAndItsAnswer()
	{
		Relaunch("JAPANMODE=True", "LOOKHINT=True");
		Play("tap 190 530", "tap 300 700");
		Assert.Contains("alert ETC/TIPSSELECT_J\n", screen);
		Assert.Contains("buttons yes no\n", screen);
		Play("no");
		// No alert line means the alert object is inactive.
		Assert.DoesNotContain("alert", screen);
		Play("tap 300 700", "yes");
		Assert.Contains("Video ad shown", output.ToString());
		Assert.Contains("window Tips/TIPS0\n", screen);
		Play("tap 300 400");
		Assert.Contains("window Tips/TIPS2\n", screen);
		Play("tap 195 450");
		Assert.Contains("window Tips/TIPS102\n", screen);
	}

	[Fact]
	public void RelaunchRestoresProgressAndTheCloseUp()
	{
		Play("wait 1", "left", "tap 110 545", "tap 450 515", "return", "info", "tap 370 755", "tap 300 685", "tap 500 880");
		// With no edits this only quits and restarts, so whatever the game saved on its own is
		// what comes back.
		Relaunch();
		Assert.StartsWith("view 1W close-up CHAIR\n", screen);
		Assert.Contains("items FOOT BLANK", screen);
		Assert.True(Game.japanMode);
		Assert.True(Game.cageLock);
		Play("return");
		Assert.StartsWith("view 1W\n", screen);
		Relaunch("DIRECTION=2N", "SCENE=DOOR", "BIRD_G=2");
		Assert.Contains("layer 2 CloseUp/DOOR_BIRD_G\n", screen);
		Play("return");
		Assert.Contains("items BIRD_G FOOT BLANK", screen);
	}

	[Fact]
	public void TapsScaleFromTheScreenAndSharedEdgesMatchNeither()
	{
		Play("wait 1", "right", "tap 110 545", "tap 400 770", "tap 265 725");
		// A tap exactly on an edge that two rectangles share is expected to count for neither,
		// leaving both counters at 0.
		Assert.Equal(0, Game.num1 + Game.num2);
		Play("return", "right", "left");
		// Changed after the Host is built; the next Host sets 600 x 1024 again. The test expects
		// taps scaled to the reference space: 198 x 1022 times 600/1080 and 1024/1920 is 110 x
		// 545.1, the point tapped first in 1E above.
		Screen.width = 1080;
		Screen.height = 1920;
		Play("tap 198 1022");
		Assert.StartsWith("view 1E close-up CAGE\n", screen);
	}

	[Fact]
	public void HintAdvisorPicksTheFirstUnsolvedStep()
	{
		string[] progress = { "JAPANMODE=True", "LOOKHINT=True", "CAGELOCK=False", "BARRILOCK=False", "SCOOP=1", "PLATE=9", "JAILLOCK=False", "SWORDLOCK=False", "SPOON=1", "LASTGIMMICK=1" };
		// Relaunches add to one PlayerPrefs file, so the i-th pass runs with the first i+1 keys
		// set and expects nowTips to be i+1; LASTGIMMICK=2 afterwards expects no hint alert.
		for(int i = 0; i < progress.Length; i++)
		{
			Relaunch(progress[i]);
			Play("tap 190 530", "tap 300 700");
			Assert.Equal(i + 1, Game.nowTips);
			Play("no", "return");
		}
		Relaunch("LASTGIMMICK=2");
		Play("tap 190 530", "tap 300 700");
		Assert.DoesNotContain("alert", screen);
	}

	[Fact]
	public void ToolsRetireOnlyOnceThePlateIsOutAndTheSoilDug()
	{
		string[][] saved = { new[] { "HANDLE=1", "PLATE=1" }, new[] { "PLATE=0", "DIGSOIL=True" }, new[] { "PLATE=1" } };
		// Relaunches add to one file: the third pass sets PLATE=1 on top of the HANDLE and DIGSOIL
		// values left by the first two, and only that pass expects HANDLE to become 9.
		for(int i = 0; i < saved.Length; i++)
		{
			Relaunch(saved[i]);
			View("HANDLE");
			Play("return");
			Assert.Equal(i == 2 ? 9 : 1, PlayerPrefs.GetInt("HANDLE"));
		}
	}
}
