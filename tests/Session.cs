using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine and the game keep their state in statics, as one program does: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The game as a new program finds it, saving into a new temporary folder; Start opens the player.
/// </summary>
public sealed class Session : IDisposable
{
	public readonly string data = Directory.CreateTempSubdirectory().FullName;
	public readonly StringWriter output = new StringWriter();
	public Player player;
	readonly TextWriter console = Console.Out;

	public Session()
	{
		Application.persistentDataPath = data;
		SaveLoad.savedGames = new List<GameInstance>();
		SaveLoad.savedHearts = new List<Hearts>();
		Hearts.current.numHearts = 10;
		MuteButton.isMuted = false;
		GameInstance.current.score = GameInstance.current.powerScore = GameInstance.current.totalScore = 0;
		GameInstance.current.level = 1;
		GameInstance.current.maxHitPerSec = 0f;
		Console.SetOut(output);
	}

	public Session Start(int width = 1080, int height = 1920)
	{
		player = new Player(data, width, height, 1);
		return this;
	}

	/// <summary>
	/// Play from the menu, started here unless it is already; with no saved games the tutorial opens, and escape closes it. The first
	/// bubble comes a second after the round starts.
	/// </summary>
	public Session Game(int width = 1080, int height = 1920)
	{
		if (player == null)
		{
			Start(width, height);
		}
		Run("click Play", "wait 1.6");
		if (Shows("Tutorial"))
		{
			Run("escape");
		}
		return this;
	}

	public GameController2 game
	{
		get { return Find<GameController2>(); }
	}

	/// <summary>
	/// A bubble of the scene's kind (0 blue, 1 red, 2 double-tap, 3 yellow) at x, y.
	/// </summary>
	public GameObject Spawn(int kind, float x, float y, float vx = 0, float vy = 0)
	{
		GameObject bubble = (GameObject)UnityEngine.Object.Instantiate(game.bubbles[kind], new Vector3(x, y, 0), Quaternion.identity);
		bubble.GetComponent<Rigidbody2D>().velocity = new Vector2(vx, vy);
		return bubble;
	}

	public string Tap(GameObject bubble)
	{
		Vector3 point = Camera.main.WorldToScreenPoint(bubble.transform.position);
		return Run(FormattableString.Invariant($"tap {point.x} {point.y}"));
	}

	/// <summary>
	/// Types the commands and returns the screen.
	/// </summary>
	public string Run(params string[] commands)
	{
		foreach (string command in commands)
		{
			player.Run(command);
		}
		return player.Show();
	}

	public T Find<T>()
	{
		return Engine.Active().Select(go => go.GetComponent<T>()).First(c => c != null);
	}

	public bool Shows(string name)
	{
		return Engine.Active().Any(go => go.name == name);
	}

	public string Text(string name)
	{
		return Engine.Active().First(go => go.name == name).GetComponent<Text>().text;
	}

	public void Dispose()
	{
		Console.SetOut(console);
		Directory.Delete(data, true);
	}
}
