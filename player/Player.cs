// The text-mode player: the engine's part for the game on this machine. It builds the scenes, runs
// the frames at 60 a second, takes typed taps, clicks and keys, and prints the screen.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

public class Player
{
	public const float frameTime = 1f / 60f;
	const string usage = "commands: tap X Y | click NAME | escape | wait S | quit";
	static readonly string[] bubbleTags = { "BlueBubble", "RedBubble", "DoubleTapBubble", "YellowBubble" };

	/// <summary>
	/// Starts the game on a screen of width x height pixels, saving into dataPath; StartMenu opens.
	/// </summary>
	public Player(string dataPath, int width, int height, int? seed)
	{
		// Reset must come before anything is built, since it clears the engine's object list,
		// clocks, frame count and ad state; a second Player on the same process therefore starts
		// from an empty scene at time 0.
		Engine.Reset();
		Screen.width = width;
		Screen.height = height;
		// The folder is made before scripts can save into persistentDataPath; CreateDirectory does
		// nothing when it already exists.
		Directory.CreateDirectory(dataPath);
		Application.persistentDataPath = dataPath;
		// Without a seed the random generator stays unseeded, so bubble spawns differ from run to
		// run.
		if (seed.HasValue)
		{
			UnityEngine.Random.InitState(seed.Value);
		}
		// Register must precede Load, because Load looks the scene up in Engine.scenes and
		// StartMenu needs the mixer that Register creates.
		Scenes.Register();
		Engine.Load("StartMenu");
		// This first frame runs the new scripts' Start, so the first printed screen already shows
		// what Start sets.
		Frame();
	}

	/// <summary>
	/// One frame; when it loads a scene, the new scene's first frame too, as that is what shows.
	/// </summary>
	void Frame()
	{
		string scene = Engine.sceneName;
		Engine.Step(frameTime);
		// Input lasts one frame only: a tap or Escape set before Frame is cleared after the step,
		// so later frames, including a newly loaded scene's, never see it.
		Input.touches = new Touch[0];
		Input.keysDown = new KeyCode[0];
		// A LoadScene during the step builds the new scene at the end of Step, but its scripts
		// have not started yet; the second step runs their Start and Update before the screen is
		// printed.
		if (Engine.sceneName != scene)
		{
			Engine.Step(frameTime);
		}
	}

	/// <summary>
	/// Runs one typed command; false once the player ends.
	/// </summary>
	public bool Run(string line)
	{
		// RemoveEmptyEntries lets extra spaces through, and a blank line gives no words, so
		// FirstOrDefault is null and nothing happens except a reprint.
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		// Only a bad number (FormatException) or a missing argument (IndexOutOfRangeException)
		// prints the usage; any other exception from a script is not caught here.
		try
		{
			switch (words.FirstOrDefault())
			{
				case null:
					break;
				case "tap":
					// The words are read before Input is set, so "tap 10" fails with no frame run.
					Vector2 position = new Vector2(Number(words[1]), Number(words[2]));
					Input.touches = new[] { new Touch { phase = TouchPhase.Began, position = position } };
					Frame();
					break;
				case "click":
					Click(words[1]);
					break;
				case "escape":
					Input.keysDown = new[] { KeyCode.Escape };
					Frame();
					break;
				case "wait":
					// Seconds become frames: "wait 1.5" gives 1.5 / (1/60) = 90 frames and "wait
					// 0.01" rounds 0.6 up to 1; zero or a negative number runs none, and the loop
					// ends early once a script calls Application.Quit.
					for (int frames = Mathf.RoundToInt(Number(words[1]) / frameTime); frames > 0 && !Engine.quit; frames--)
					{
						Frame();
					}
					break;
				case "quit":
					return false;
				default:
					Console.WriteLine(usage);
					break;
			}
		}
		catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
		{
			Console.WriteLine(usage);
		}
		// Engine.quit is set by Application.Quit during any frame, so any command can end the
		// player.
		return !Engine.quit;
	}

	static float Number(string word)
	{
		// Invariant culture makes "1.5" parse the same on every machine locale.
		return float.Parse(word, CultureInfo.InvariantCulture);
	}

	void Click(string name)
	{
		// Only buttons registered by the current scene's builder are found, as Begin clears
		// clicks; with two of the same name the first in the dictionary is used.
		GameObject button = Scenes.clicks.Keys.FirstOrDefault(go => go.name == name);
		if (button == null)
		{
			Console.WriteLine("no button " + name + " in this scene");
		}
		else if (!button.activeSelf)
		{
			Console.WriteLine(name + " is hidden and can't be pressed");
		}
		else
		{
			// The handler runs between frames; the frame after it lets its effects land, such as a
			// LoadScene that only sets the pending scene.
			Scenes.clicks[button]();
			Frame();
		}
	}

	/// <summary>
	/// The screen as text.
	/// </summary>
	public string Show()
	{
		// Time.time is scaled time, so it stops advancing while timeScale is 0.
		List<string> lines = new List<string> { "== " + Engine.sceneName + ", time " + Time.time.ToString("F2") + " s" + (Time.timeScale == 0 ? " (stopped)" : "") };
		List<string> shown = new List<string>();
		List<string> buttons = new List<string>();
		List<string> things = new List<string>();
		Camera cam = Camera.main;
		// Only active objects are reported, so hidden panels and buttons do not appear.
		foreach (GameObject go in Engine.Active())
		{
			Text text = go.GetComponent<Text>();
			if (text != null && text.text.Trim() != "")
			{
				// A list keeps a line per entry; other texts are put on one line.
				string shape = text.text.EndsWith("\n") ? "\n  " + text.text.TrimEnd().Replace("\n", "\n  ") : string.Join(" ", text.text.Split('\n').Select(s => s.Trim()));
				// For example "Score\n 40" prints "Score: 40", while "1. 300\n2. 200\n" prints
				// each entry on its own indented line.
				lines.Add(go.name + ": " + shape);
			}
			if (Scenes.panels.Contains(go))
			{
				shown.Add(go.name);
			}
			if (Scenes.clicks.ContainsKey(go))
			{
				// Every clickable made by Scenes.Button has an Image; the sprite name shows the
				// button's current look, for example "Mute [muted]".
				Sprite sprite = go.GetComponent<Image>().sprite;
				buttons.Add(sprite == null ? go.name : go.name + " [" + sprite.name + "]");
			}
			AudioSource speaker = go.GetComponent<AudioSource>();
			if (speaker != null && speaker.isPlaying)
			{
				// Clips count as playing until their length runs out on the unscaled clock, so
				// they go on through a pause.
				things.Add(go.name + " plays " + string.Join(", ", speaker.playing.Select(c => c.name)));
			}
			if (bubbleTags.Contains(go.tag))
			{
				// With the full rect, orthographicSize 5 and a 1080x1920 screen, one pixel is
				// 10/1920 units, so a bubble at world (1, 0) prints at 540 + 192 = 732, 960.
				Vector3 point = cam.WorldToScreenPoint(go.transform.position);
				things.Add(go.tag + " at " + Mathf.RoundToInt(point.x) + " " + Mathf.RoundToInt(point.y));
			}
			else if (go.GetComponent<Renderer>() != null)
			{
				// Non-bubble objects with a Renderer, such as Source, are reported by their z
				// turn.
				things.Add(go.name + " turned " + go.transform.eulerAngles.z.ToString("F1") + " degrees");
			}
		}
		lines.Add("shown: " + string.Join(", ", shown));
		lines.Add("buttons: " + string.Join(", ", buttons));
		lines.AddRange(things);
		Rect rect = cam.rect;
		lines.Add("camera rect: x " + rect.x + " y " + rect.y + " width " + rect.width + " height " + rect.height);
		float volume;
		// The volume is whatever SetFloat last stored, 0 from the start; GetFloat's result is
		// ignored.
		Scenes.mixer.GetFloat("MasterMixerVolume", out volume);
		lines.Add("mixer volume: " + volume + (Advertisement.isShowing ? "; an ad is showing" : ""));
		return string.Join("\n", lines) + "\n";
	}

	static int Main(string[] args)
	{
		string data = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "bubble-game");
		int width = 1080;
		int height = 1920;
		int? seed = null;
		// Options come in pairs; a trailing lone argument is skipped, and an unknown flag exits
		// with 2; "--screen 720x1280" sets 720 by 1280, and malformed numbers throw.
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			switch (args[i])
			{
				case "--seed":
					seed = int.Parse(args[i + 1]);
					break;
				case "--screen":
					string[] size = args[i + 1].Split('x');
					width = int.Parse(size[0]);
					height = int.Parse(size[1]);
					break;
				case "--data":
					data = args[i + 1];
					break;
				default:
					Console.Error.WriteLine("usage: Player [--seed N] [--screen WxH] [--data DIR]");
					return 2;
			}
		}

		Player player = new Player(data, width, height, seed);
		Console.Write(player.Show());
		string line;
		// The loop ends at end of input or when Run returns false; the screen is printed after
		// each command except the one that ends it.
		while ((line = Console.ReadLine()) != null && player.Run(line))
		{
			Console.Write(player.Show());
		}
		return 0;
	}
}
