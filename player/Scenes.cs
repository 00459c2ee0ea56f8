// The three scenes that the game loads, built in code as their scene files would hold them. Sprites
// and audio clips are blank placeholders: a name and, for a clip, a length.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

/// <summary>
/// Each builder calls Begin first so panels and clicks hold only the scene being built.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// Objects that scripts show and hide: banners, menus, notices.
	/// </summary>
	public static readonly HashSet<GameObject> panels = new HashSet<GameObject>();
	/// <summary>
	/// What each on-screen button's onClick calls.
	/// </summary>
	public static readonly Dictionary<GameObject, Action> clicks = new Dictionary<GameObject, Action>();
	/// <summary>
	/// One mixer, shared by all scenes as an asset is.
	/// </summary>
	public static AudioMixer mixer;

	// Half the width and height in world units of the 9:16 view that CameraController keeps.
	const float viewHalfWidth = 2.8125f;
	const float viewHalfHeight = 5f;

	public static void Register()
	{
		// A new mixer on each Register, so a new Player starts at volume 0; all scenes built
		// afterwards share it.
		mixer = new AudioMixer("MasterMixerVolume");
		// These keys are the names Engine.Load and SceneManager.LoadScene use; "BaseGame_notimer"
		// is built by BaseGame and "HighScore" by HallOfFame.
		Engine.scenes["StartMenu"] = StartMenu;
		Engine.scenes["BaseGame_notimer"] = BaseGame;
		Engine.scenes["HighScore"] = HallOfFame;
	}

	static void StartMenu()
	{
		Begin();
		AudioSource music = new GameObject("Music").AddComponent<AudioSource>();
		GameObject playButton = Button("Play");
		PlayButton2 play = playButton.AddComponent<PlayButton2>();
		// The clips last 20 s and 1.5 s of unscaled time once played.
		play.music = new[] { new AudioClip("menu track", 20f), new AudioClip("start clip", 1.5f) };
		play.speaker = music;
		// The Action is bound to this component instance, so Player.Click finds it by the button
		// object's name.
		clicks[playButton] = play.ClickPlayButton;

		GameObject muteButton = Button("Mute");
		MuteButton mute = muteButton.AddComponent<MuteButton>();
		mute.masterMixer = mixer;
		mute.muteButton = muteButton.GetComponent<Button>();
		mute.muteSprite = new Sprite("muted");
		mute.notMuteSprite = new Sprite("sound on");
		clicks[muteButton] = mute.MusicToggle;

		GameObject heartButton = Button("AddHeart");
		AddHeartsButton2 hearts = heartButton.AddComponent<AddHeartsButton2>();
		// A separate Hearts label per scene; BaseGame builds its own under the same name.
		hearts.heartsDisplay = Label("Hearts");
		hearts.adsNotWorking = AdsNotWorking();
		clicks[heartButton] = hearts.AddHearts;

		GameObject hallButton = Button("HallOfFame");
		clicks[hallButton] = hallButton.AddComponent<HighScore>().GotoHighScore;

		// The source has a Renderer, so Show prints its z angle each frame.
		Source().AddComponent<SourceController>().speed = 45f;
	}

	static void HallOfFame()
	{
		Begin();
		HighScoreController controller = new GameObject("HighScoreController").AddComponent<HighScoreController>();
		controller.hallOfFame = Panel("HallOfFame");
		controller.highScoreText = Label("HighScores");
	}

	static void BaseGame()
	{
		Camera cam = Begin();
		// One Wall object holds all four trigger bars and one DestroyBubble, so entering any bar
		// calls the same OnTriggerEnter2D.
		GameObject wall = new GameObject("Wall");
		DestroyBubble destroyer = wall.AddComponent<DestroyBubble>();
		// With view half-sizes 2.8125 by 5, the top bar is centred at y 5.5 and is 7.625 by 1,
		// spanning y 5 to 6 and overhanging each side by one unit so the corners are closed.
		Bar(wall, 0, viewHalfHeight + 0.5f, 2 * viewHalfWidth + 2, 1);
		Bar(wall, 0, -viewHalfHeight - 0.5f, 2 * viewHalfWidth + 2, 1);
		Bar(wall, viewHalfWidth + 0.5f, 0, 1, 2 * viewHalfHeight + 2);
		Bar(wall, -viewHalfWidth - 0.5f, 0, 1, 2 * viewHalfHeight + 2);

		GameController2 controller = new GameObject("GameController").AddComponent<GameController2>();
		// Engine.Prefab keeps these templates out of the scene, so bubbles appear only as
		// Instantiate copies, which carry the tag, Renderer, body and collider.
		controller.bubbles = new[] { Bubble("BlueBubble"), Bubble("RedBubble"), Bubble("DoubleTapBubble"), Bubble("YellowBubble") };
		controller.blueBubble = controller.bubbles[0];
		controller.bubbleNoise = new[] { new AudioClip("blue pop", 0.3f), new AudioClip("double-tap pop", 0.3f), new AudioClip("yellow pop", 0.3f), new AudioClip("red pop", 0.3f) };
		controller.powerModeNoise = new AudioClip("power shot", 0.5f);
		// Instantiate copies the tag and AudioSource to each burst speaker.
		controller.bubbleBurstSpeaker = Engine.Prefab("BurstSpeaker");
		controller.bubbleBurstSpeaker.tag = "BurstingNoise";
		controller.bubbleBurstSpeaker.AddComponent<AudioSource>();
		controller.masterMixer = mixer;
		controller.cam = cam;
		controller.source = Source();
		controller.TouchWall = destroyer;
		controller.scoreText = Label("ScoreText");
		controller.levelText = Label("LevelText");
		controller.heartsDisplay = Label("Hearts");
		// Passed as an object, not a panel, so it never appears under "shown", though its text
		// does.
		controller.HighScoreDisplay = Label("HighScoreDisplay").gameObject;
		// Panels start active; Show lists them under "shown" while they stay so.
		controller.gameOverText = Panel("GameOver");
		controller.NewHighScoreText = Panel("NewHighScore");
		controller.tutorial = Panel("Tutorial");
		controller.pauseMenu = Panel("PauseMenu");

		GameObject adsNotWorking = AdsNotWorking();
		controller.continueButton = Button("Continue");
		// A Text on the button lets Show print its label.
		controller.continueText = controller.continueButton.AddComponent<Text>();
		ContinueButton continueButton = controller.continueButton.AddComponent<ContinueButton>();
		continueButton.GameController = controller;
		continueButton.bubbleDestroyer = destroyer;
		clicks[controller.continueButton] = continueButton.ContinueFree;

		controller.saveMeFreeButton = Button("SaveMeFree");
		controller.saveForFree = controller.saveMeFreeButton.AddComponent<SaveMeFreeButton>();
		controller.saveForFree.GameController = controller;
		controller.saveForFree.adsNotWorking = adsNotWorking;
		controller.saveForFree.bubbleDestroyer = destroyer;
		clicks[controller.saveMeFreeButton] = controller.saveForFree.SaveMeFree;

		controller.restartButton = Button("Restart");
		clicks[controller.restartButton] = controller.restartButton.AddComponent<RestartButton>().LoadStartMenu;

		AppreciateController appreciate = controller.gameObject.AddComponent<AppreciateController>();
		appreciate.gameController = controller;
		appreciate.appreciate = Label("Praise").gameObject;
		appreciate.powerModeComing = Panel("PowerModeComing");
		appreciate.powerModeActive = Panel("PowerMode");
		appreciate.hitsPerSecText = Label("HitsPerSec").gameObject;
		appreciate.maxHitsPerSecText = Label("TopSpeed").gameObject;

		GameObject speaker = new GameObject("Speaker");
		speaker.AddComponent<AudioSource>();
		MainGameMusic music = speaker.AddComponent<MainGameMusic>();
		music.music = new[] { new AudioClip("game track", 30f), new AudioClip("game-over track", 20f), new AudioClip("warning track", 10f) };
		music.gameController = controller;
	}

	/// <summary>
	/// A new scene, with its camera.
	/// </summary>
	static Camera Begin()
	{
		// Engine.Load clears the scene's objects but not these sets; without clearing, Click could
		// press a button from the previous scene.
		panels.Clear();
		clicks.Clear();
		GameObject camera = new GameObject("Main Camera");
		// Camera.main finds the camera by this tag; z -10 only offsets the z of
		// WorldToScreenPoint's result.
		camera.tag = "MainCamera";
		camera.transform.position = new Vector3(0, 0, -10);
		camera.AddComponent<CameraController>();
		return camera.AddComponent<Camera>();
	}

	static GameObject Panel(string name)
	{
		GameObject panel = new GameObject(name);
		panels.Add(panel);
		return panel;
	}

	static Text Label(string name)
	{
		return new GameObject(name).AddComponent<Text>();
	}

	static GameObject Button(string name)
	{
		GameObject button = new GameObject(name);
		// Show reads the Image sprite of every clickable, so each button needs one.
		button.AddComponent<Image>();
		button.AddComponent<Button>();
		return button;
	}

	static GameObject AdsNotWorking()
	{
		GameObject notice = Panel("AdsNotWorking");
		notice.AddComponent<AdsNotworking>().self = notice;
		// Hidden objects are left out of Active, so their scripts do not Start, update or appear
		// until shown.
		notice.SetActive(false);
		return notice;
	}

	/// <summary>
	/// The spinning source that bubbles leave from, at the centre of the view.
	/// </summary>
	static GameObject Source()
	{
		GameObject source = new GameObject("Source");
		// A Renderer but no collider, so the source never touches the wall.
		source.AddComponent<Renderer>().bounds.extents = new Vector3(0.5f, 0.5f, 0);
		return source;
	}

	static GameObject Bubble(string tag)
	{
		// The tag drives FindGameObjectsWithTag and Show's position line; the 0.6 box matches the
		// 0.3 extents, and as a non-trigger it fires only the wall's triggers.
		GameObject bubble = Engine.Prefab(tag);
		bubble.tag = tag;
		bubble.AddComponent<Renderer>().bounds.extents = new Vector3(0.3f, 0.3f, 0);
		bubble.AddComponent<Rigidbody2D>();
		bubble.AddComponent<Collider2D>().size = new Vector2(0.6f, 0.6f);
		return bubble;
	}

	/// <summary>
	/// One side of the wall: a trigger bar just outside the view.
	/// </summary>
	static void Bar(GameObject wall, float x, float y, float width, float height)
	{
		// Offsets are from the wall's origin; a 0.6 bubble overlaps the top bar once |y - 5.5| * 2
		// < 1.6, e.g. at y 4.8 but not 4.7, and it fires once per entry as Physics tracks pairs
		// already touching.
		Collider2D bar = wall.AddComponent<Collider2D>();
		bar.isTrigger = true;
		bar.offset = new Vector2(x, y);
		bar.size = new Vector2(width, height);
	}
}
