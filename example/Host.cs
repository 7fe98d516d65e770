using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Does Unity's part for the scene: runs frames, turns typed commands into touches, button presses
/// and the physics contacts the engine would report, and prints the screen.
/// </summary>
public class Host
{
	const string Help = "Commands: tap, back, credit, character, select, buy, coin, ads, link1, link2, share, scroll N, land, fall, wait N, help, quit";

	public readonly Scene scene;
	readonly Dictionary<string, (GameObject button, Action press)> buttons;
	GameObject standingOn, lastPlayer;
	bool playerWasActive, selectorShown;
	Vector3 jumpFrom;
	int selectorIdx;

	/// <summary>Loads the scene; the save folder is Application.persistentDataPath.</summary>
	public Host(string saveFolder)
	{
		Engine.Reset(saveFolder);
		scene = new Scene();
		Controller c = scene.controller;
		buttons = new Dictionary<string, (GameObject, Action)> {
			["credit"] = (c.btnCredit, c.PressedCreditBtn),
			["character"] = (c.btnEntry, c.PressCharachterBtn),
			["select"] = (c.btnSelection, c.PressedSelectBtn),
			["buy"] = (c.btnBuy, c.PressedBuyBtn),
			["coin"] = (c.coinBtn, c.PressedCoinBtn),
			["ads"] = (c.btnAds, c.PressedAdsBtn),
			["link1"] = (c.btnCreditLink1, () => c.OpenLink(c.btnCreditLink1.GetComponent<Text>())),
			["link2"] = (c.btnCreditLink2, () => c.OpenLink(c.btnCreditLink2.GetComponent<Text>())),
			["share"] = (c.btnShare, scene.shareImage.share),
		};
	}

	GameObject Player => scene.controller.player;
	Vector3 RefPoint => scene.controller.refPoint.position;

	/// <summary>Runs frames until the splash is over.</summary>
	public void Start()
	{
		do
			Frame();
		while (scene.controller.Get() == scene.controller.splashState && Time.time < 60);
	}

	/// <summary>Carries out one command, then runs a frame; false for quit.</summary>
	public bool Do(string line)
	{
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
			return true;
		int n = words.Length > 1 && int.TryParse(words[1], out int parsed) ? parsed : 1;
		switch (words[0]) {
		case "quit":
			return false;
		case "help":
			Console.WriteLine(Help);
			return true;
		case "tap":
			Input.AddTouch(new Touch { phase = TouchPhase.Began });
			break;
		case "back":
			Input.PressKey(KeyCode.Escape);
			break;
		case "wait":
			for (int i = 1; i < n; i++)
				Frame();
			break;
		case "scroll":
			Scroll(n);
			break;
		case "land":
			Land();
			break;
		case "fall":
			if (InAir())
				scene.tomb.SendMessage("OnTriggerEnter", Player.GetComponent<Collider>());
			break;
		default:
			if (!buttons.TryGetValue(words[0], out var b)) {
				Console.WriteLine("Unknown command. " + Help);
				return true;
			}
			if (b.button.activeInHierarchy)
				b.press();
			else
				Console.WriteLine("No " + b.button.name + " on the screen.");
			break;
		}
		Frame();
		return true;
	}

	/// <summary>Saves PlayerPrefs, as Unity does when the game quits.</summary>
	public void Quit() => PlayerPrefs.Save();

	/// <summary>
	/// One frame; the player gets OnCollisionStay for what it stands on, as the physics engine
	/// would report it, and nothing while in the air.
	/// </summary>
	public void Frame()
	{
		Track();
		if (standingOn != null && playerWasActive)
			Player.SendMessage("OnCollisionStay", new Collision(standingOn));
		Engine.RunFrame();
		Track();
		ShowSelector();
	}

	/// <summary>
	/// A new or re-enabled player stands on the Room; a jump (the landing point moved) leaves the
	/// ground with OnCollisionExit.
	/// </summary>
	void Track()
	{
		GameObject player = Player;
		bool active = player != null && player.activeInHierarchy;
		if (active && (player != lastPlayer || !playerWasActive)) {
			standingOn = scene.room;
			jumpFrom = RefPoint;
		} else if (active && standingOn != null && RefPoint != jumpFrom) {
			player.SendMessage("OnCollisionExit", new Collision(standingOn));
			standingOn = null;
		}
		lastPlayer = player;
		playerWasActive = active;
	}

	bool InAir()
	{
		if (playerWasActive && standingOn == null)
			return true;
		Console.WriteLine("The player is not in the air.");
		return false;
	}

	/// <summary>The jump ends on the item nearest the landing point, seen from above.</summary>
	void Land()
	{
		if (!InAir())
			return;
		Vector3 at = RefPoint;
		GameObject nearest = GameObject.FindGameObjectsWithTag(global::Item.TAG)
			.OrderBy(i => Math.Pow(i.transform.position.x - at.x, 2) + Math.Pow(i.transform.position.z - at.z, 2))
			.FirstOrDefault();
		if (nearest == null)
			return;
		Player.transform.position = nearest.transform.position + Vector3.up;
		Player.SendMessage("OnCollisionEnter", new Collision(nearest));
		standingOn = nearest;
		jumpFrom = RefPoint;
	}

	void Scroll(int idx)
	{
		if (!scene.controller.scrollView.activeInHierarchy) {
			Console.WriteLine("No scrollView on the screen.");
			return;
		}
		selectorIdx = idx;
		selectorShown = false;
		ShowSelector();
		if (!selectorShown)
			Console.WriteLine("No element " + idx + " in the list.");
	}

	/// <summary>
	/// When the list shows, the element under the selector enters its trigger, as the 2D physics
	/// would report it: the last one scrolled to, at first the first character.
	/// </summary>
	void ShowSelector()
	{
		if (!scene.controller.scrollView.activeInHierarchy) {
			selectorShown = false;
			return;
		}
		if (selectorShown)
			return;
		foreach (Transform element in scene.content.transform)
			if (element.GetComponent<ScrollViewElement>().idx == selectorIdx) {
				scene.controller.scrollView.SendMessage("OnTriggerEnter2D", element.GetComponent<Collider2D>());
				selectorShown = true;
			}
	}

	/// <summary>Each active UI object by name, with its text, a grey image marked; then the last GUI label.</summary>
	public string Screen()
	{
		var parts = new List<string>();
		Describe(scene.canvas.transform, "", parts);
		return "screen: " + string.Join(", ", parts) + " | " + GUI.lastLabel;
	}

	void Describe(Transform parent, string prefix, List<string> parts)
	{
		foreach (Transform t in parent) {
			if (!t.gameObject.activeSelf)
				continue;
			string part = prefix + t.gameObject.name;
			Text text = t.GetComponent<Text>();
			if (text != null)
				part += " \"" + text.text + "\"";
			Image image = t.GetComponent<Image>();
			if (image != null && image.color == Color.gray)
				part += " (grey)";
			parts.Add(part);
			Describe(t, t.gameObject.name + "/", parts);
		}
	}
}
