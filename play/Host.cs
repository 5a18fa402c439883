/*
 * Stands in for Unity's scene file and player. The constructor builds a GameController with its
 * sound sources, ten sprite layers, sprite scenes, buttons, seven item boxes and items, and fills
 * the fields the Inspector would. It then runs Awake and Start through Engine. Run carries out one
 * text command: taps and waits drive Engine.Frame directly, while box and button commands call
 * GameController's click handler by reflection and then release the mouse for a frame. Draw reads
 * the shared GameController and renderer state back into lines of text. Building a Host first
 * clears Engine, so the objects of an earlier Host stop getting frames.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Does the part of Unity and the game's scene file: builds the scene's objects with their
/// Inspector values, starts them, runs frames of 1/60 s, delivers taps and button clicks, and
/// draws the screen as text.
/// </summary>
public class Host
{
	/// <summary>
	/// Length of each simulated frame; wait turns seconds into frames with it, so wait 1 runs 60
	/// frames and wait 1.1 runs 66.
	/// </summary>
	public const float FRAME = 1f / 60f;
	/// <summary>
	/// The items in SaveData's order.
	/// </summary>
	private static readonly string[] ITEMS = { "CAMERA", "BIRD_O", "BIRD_G", "BIRD_M", "BROKENHAMMER", "HAMMER", "HEAD", "FOOT", "DRIVER", "DRIVER_HEAD", "HANDLE", "SCOOP", "SCOOP_HEAD", "PLATE", "SPOON", "SWORD", "THEKEY", "NEKOBOOK" };
	/// <summary>
	/// Command, button field and the handler that the scene file wires to its click.
	/// </summary>
	private static readonly string[,] BUTTONS = {
		{ "left", "goLeftButton", "OnGoLeftButtonClicked" },
		{ "right", "goRightButton", "OnGoRightButtonClicked" },
		{ "return", "returnButton", "OnReturnButtonClicked" },
		{ "info", "informationButton", "OnInformationButtonClicked" },
		{ "yes", "leftButton", "OnLeftButtonClicked" },
		{ "no", "rightButton", "OnRightButtonClicked" },
	};

	public GameController game;
	private SpriteRenderer[] layers = new SpriteRenderer[10];
	private SpriteRenderer endScene;

	public Host(string prefsFile)
	{
		// Must run before any GameObject is made, since each GameObject constructor adds itself to
		// Engine.objects; without it an earlier Host's objects would still get Awake, Start and
		// Update.
		Engine.Clear();
		// PlayerPrefs reloads whenever path differs from the file it last loaded, so the next read
		// uses this file.
		PlayerPrefs.path = prefsFile;
		Screen.width = 600;
		Screen.height = 1024;

		GameObject controller = new GameObject("GameController");
		for(int i = 0; i < 28; i++)
		{
			controller.AddComponent<AudioSource>();
		}
		game = controller.AddComponent<GameController>();
		SceneLayers sceneLayers = new GameObject("SceneLayers").AddComponent<SceneLayers>();
		for(int i = 0; i <= 9; i++)
		{
			GameObject layer = new GameObject("Layer" + i);
			layers[i] = layer.AddComponent<SpriteRenderer>();
			// Set finds the field by name through reflection, so these names must match
			// SceneLayers' fields exactly; a missing one makes Set throw.
			Set(sceneLayers, i == 0 ? "baseLayer" : "overLay" + i, layer);
		}
		game.currentScene = sceneLayers;
		game.fadingMask = SpriteScene("FadingMask");
		game.thankYou = SpriteScene("ThankYou");
		game.informationWindow = SpriteScene("InformationWindow");
		GameObject alert = new GameObject("Alert");
		alert.AddComponent<Image>();
		game.alert = alert.AddComponent<Scene>();
		GameObject end = new GameObject("EndScene");
		endScene = end.AddComponent<SpriteRenderer>();
		end.transform.position = new Vector3(0, -220, 0);
		new GameObject("INFOBASE");

		for(int i = 0; i < BUTTONS.GetLength(0); i++)
		{
			Set(game, BUTTONS[i, 1], new GameObject(BUTTONS[i, 1]).AddComponent<Button>());
		}
		game.leftButton.gameObject.AddComponent<Image>();
		game.rightButton.gameObject.AddComponent<Image>();
		for(int i = 1; i <= 7; i++)
		{
			Set(game, "itemBox" + i, new GameObject("itemBox" + i).AddComponent<ItemBox>());
			Set(game, "itemBoxImage" + i, new GameObject("itemBoxImage" + i).AddComponent<Image>());
		}
		// game.item follows ITEMS order, each item with a blank sprite named Item/ plus its name,
		// e.g. Item/CAMERA.
		game.item = Array.ConvertAll(ITEMS, NewItem);
		game.blankItem = NewItem("BLANK");
		game.leftArrow = NewItem("LeftArrow");
		game.rightArrow = NewItem("RightArrow");
		game.ownItem = new Item[12];

		// Starting values that the scene file would give; Engine.Begin comes after them so Awake
		// and Start see them all.
		game.directionName = "1N";
		game.sceneName = game.hotItemName = game.currentItemName = "BLANK";
		game.circleDoorLock = game.threeKeyDoorLock = game.lastDoorLock = game.cageLock = game.barriLock = true;
		game.jailLock = game.swordLock = game.screwL = game.screwR = true;
		Engine.Begin();
	}

	/// <summary>
	/// Runs one command of shared/GAME.md and gives the screen after it.
	/// </summary>
	public string Run(string command)
	{
		// Empty entries are dropped, so runs of spaces are allowed: "tap  110   545" still gives
		// three words.
		string[] word = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		string said = "";
		if(word.Length == 3 && word[0] == "tap")
		{
			Release(Number(word[1]), Number(word[2]));
		}
		else if(word.Length == 2 && word[0] == "wait")
		{
			// Rounds seconds to whole frames; zero, a negative number or less than half a frame
			// runs none.
			for(int i = (int)Math.Round(Number(word[1]) / FRAME); i > 0; i--)
			{
				Engine.Frame(FRAME);
			}
		}
		else if(word.Length == 2 && word[0] == "box")
		{
			// No range check: "box 9" names no field, Get returns null and Click answers "itemBox9
			// is hidden" with no frame run.
			said = Click("itemBox" + word[1], "OnItemBox" + word[1] + "Clicked");
		}
		else
		{
			// Stays the answer unless the trimmed command equals a button's command, so a wait or
			// tap with the wrong word count also ends here.
			said = "unknown command: " + command + "\n";
			for(int i = 0; i < BUTTONS.GetLength(0); i++)
			{
				if(command.Trim() == BUTTONS[i, 0])
				{
					said = Click(BUTTONS[i, 1], BUTTONS[i, 2]);
				}
			}
		}
		return said + Draw();
	}

	public void Quit()
	{
		Engine.Quit();
	}

	/// <summary>
	/// The screen as text: the view, the layers with a sprite, the mask, menu, alert and end card
	/// while they show, the buttons shown and the item bar with the selected box in brackets.
	/// </summary>
	public string Draw()
	{
		List<string> lines = new List<string>();
		lines.Add("view " + game.directionName + (game.sceneName != "BLANK" ? " close-up " + game.sceneName : "") + (game.itemMode ? " item " + game.currentItemName : ""));
		for(int i = 0; i <= 9; i++)
		{
			if(layers[i].sprite != null)
			{
				lines.Add("layer " + i + " " + layers[i].sprite.name);
			}
		}
		SpriteRenderer mask = game.fadingMask.GetComponent<SpriteRenderer>();
		// The mask shows only while its alpha is above 0, rounded to two places, e.g. "mask
		// ETC/WHITE alpha 1".
		if(mask.sprite != null && mask.material.color.a > 0)
		{
			lines.Add("mask " + mask.sprite.name + " alpha " + Math.Round(mask.material.color.a, 2));
		}
		if(game.informationWindow.gameObject.activeSelf)
		{
			lines.Add("window " + game.informationWindow.GetComponent<SpriteRenderer>().sprite.name);
		}
		if(game.alert.gameObject.activeSelf)
		{
			lines.Add("alert " + game.alert.GetComponent<Image>().sprite.name);
		}
		if(endScene.sprite != null)
		{
			float thankYou = game.thankYou.GetComponent<SpriteRenderer>().material.color.a;
			lines.Add("end " + endScene.sprite.name + " y " + Math.Round(endScene.gameObject.transform.position.y) + ", thank-you alpha " + Math.Round(thankYou, 2));
		}
		string shown = "buttons";
		for(int i = 0; i < BUTTONS.GetLength(0); i++)
		{
			if(((Component)Get(BUTTONS[i, 1])).gameObject.activeSelf)
			{
				shown += " " + BUTTONS[i, 0];
			}
		}
		lines.Add(shown);
		string bar = "items";
		for(int i = 1; i <= 7; i++)
		{
			ItemBox box = (ItemBox)Get("itemBox" + i);
			bar += " " + (box.isSelected ? "[" + box.itemName + "]" : box.itemName);
		}
		lines.Add(bar);
		return string.Join("\n", lines) + "\n";
	}

	/// <summary>
	/// A click reaches the button's handler, then, as in Unity, the same release reaches Update
	/// at the button bar below every tap rectangle.
	/// </summary>
	private string Click(string field, string handler)
	{
		Component button = (Component)Get(field);
		// An unknown field or an inactive button runs no handler and no frame.
		if(button == null || !button.gameObject.activeSelf)
		{
			return field + " is hidden\n";
		}
		typeof(GameController).GetMethod(handler).Invoke(game, null);
		Release(300, 100);
		return "";
	}

	private void Release(float x, float y)
	{
		// buttonUp stays true for this one frame: Engine.Frame clears it after Update and the due
		// coroutines.
		Input.mousePosition = new Vector3(x, y, 0);
		Input.buttonUp = true;
		Engine.Frame(FRAME);
	}

	private object Get(string field)
	{
		// Public fields only; an unknown name gives null instead of throwing.
		return typeof(GameController).GetField(field)?.GetValue(game);
	}

	private static void Set(object target, string field, object value)
	{
		target.GetType().GetField(field).SetValue(target, value);
	}

	private static float Number(string text)
	{
		// Invariant culture, so "1.1" reads as one point one on any locale; text that is not a
		// number throws.
		return float.Parse(text, CultureInfo.InvariantCulture);
	}

	private static Scene SpriteScene(string name)
	{
		GameObject o = new GameObject(name);
		o.AddComponent<SpriteRenderer>();
		return o.AddComponent<Scene>();
	}

	private static Item NewItem(string name)
	{
		Item item = new Item();
		item.itemName = name;
		item.itemImageSmall = Resources.Load<Sprite>("Item/" + name);
		return item;
	}
}
