/*
 * Plays whole rounds through a Session and checks the screen text, the controller's fields and the
 * save files that result. Each test opens a fresh Session, usually through Game, which clicks Play
 * and closes the tutorial. It then places bubbles with Spawn and hits them with Tap, which turns a
 * world position into a screen tap. Time moves only through "wait" commands, so every timing check
 * is a wait of a chosen length followed by a look at the screen or at Engine.Active.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class RoundTests
{
	[Fact]
	public void ARoundOpensWithTheTutorialThenTapsPopBubblesFromTheSource()
	{
		using Session s = new Session().Start();
		// With no saved games the tutorial opens, and time stays stopped while it shows.
		string screen = s.Run("click Play", "wait 1.6");
		Assert.Contains("shown: Tutorial", screen);
		Assert.Contains("(stopped)", screen);

		screen = s.Run("escape", "wait 1.5");
		Assert.DoesNotContain("Tutorial", screen);
		// Once the tutorial is closed, 1.5 s is enough for the source to have turned and for
		// exactly one blue bubble to exist.
		Assert.NotEqual(0f, s.game.source.transform.eulerAngles.z);
		GameObject bubble = GameObject.FindGameObjectsWithTag("BlueBubble").Single();

		screen = s.Tap(bubble);

		Assert.Contains("ScoreText: Score: 1", screen);
		Assert.Contains("LevelText: Level: 1", screen);
		Assert.Empty(GameObject.FindGameObjectsWithTag("BlueBubble"));
	}

	[Fact]
	public void TapsScoreByTagAndRedEndsTheRound()
	{
		using Session s = new Session().Game();
		GameController2 game = s.game;
		// Setting stage 2 by hand doubles the gains: blue gives 2, yellow 4 more (total 6), and
		// double-tap 4 more (total 10).
		game.stage = 2;

		s.Tap(s.Spawn(0, 1, 3));
		Assert.Equal(2, game.score);
		s.Tap(s.Spawn(3, 1, 3));
		Assert.Equal(6, game.score);
		// A double-tap bubble is not removed by one tap: the test expects a blue bubble in its
		// place, keeping its position and its 0.5, 1 velocity.
		GameObject doubleTap = s.Spawn(2, -1, 3, 0.5f, 1);
		s.Tap(doubleTap);
		Assert.Equal(10, game.score);
		GameObject blue = GameObject.FindGameObjectsWithTag("BlueBubble").Single();
		Assert.Equal(doubleTap.transform.position, blue.transform.position);
		Assert.Equal(new Vector2(0.5f, 1), blue.GetComponent<Rigidbody2D>().velocity);
		Assert.True(game.IsPlaying());

		// A red tap adds nothing and ends the round.
		s.Tap(s.Spawn(1, 1, -3));

		Assert.Equal(10, game.score);
		Assert.False(game.IsPlaying());
	}

	[Theory]
	[InlineData(0, true)]
	[InlineData(2, true)]
	[InlineData(1, false)]
	[InlineData(3, false)]
	public void BlueAndDoubleTapBubblesReachingTheWallEndTheRound(int kind, bool ends)
	{
		using Session s = new Session().Game();
		// Starting at x 2.3 with a velocity of 3 along x, the bubble reaches the wall within 0.3 s
		// and is deactivated whatever its kind. Only the blue and double-tap kinds end the round
		// there.
		GameObject bubble = s.Spawn(kind, 2.3f, 1, 3, 0);

		s.Run("wait 0.3");

		Assert.DoesNotContain(bubble, Engine.Active());
		Assert.Equal(ends, !s.game.IsPlaying());
	}

	[Fact]
	public void LevelsRiseWithScoreOverThreeTimesTheStageAndSpeedUpSpinAndSpawning()
	{
		using Session s = new Session().Game();
		GameController2 game = s.game;

		game.score = 3;
		// One 0.1 s wait is enough for the stage to react to the new score.
		s.Run("wait 0.1");
		Assert.Equal(2f, game.stage);
		// After one level-up the expected values are 52.5 for the spin, 0.48 for the minimum spawn
		// time and 0.96 for the spawn time.
		Assert.Equal(52.5f, game.sourceSpeed, 3);
		Assert.Equal(0.48f, game.minSpawnTime, 5);
		Assert.Equal(0.96f, game.spawnTime, 5);

		game.score = 11;
		s.Run("wait 0.1");
		// A score of 11 still leaves stage 2. The next check shows that 12 is the first score that
		// gives stage 3.
		Assert.Equal(2f, game.stage);

		// These times sit just above 0.1 and 0.3, so the level-up is expected to bring them down
		// to those values and no lower.
		game.minSpawnTime = 0.11f;
		game.spawnTime = 0.32f;
		game.score = 12;
		s.Run("wait 0.1");
		Assert.Equal(3f, game.stage);
		Assert.Equal(0.1f, game.minSpawnTime);
		Assert.Equal(0.3f, game.spawnTime);
		Assert.Contains("LevelText: Level: 3", s.Tap(s.Spawn(0, 1, 3)));
	}

	[Fact]
	public void PowerModeComesOnEveryTenthLevelAndThenTheSpawnerReturns()
	{
		using Session s = new Session().Game();
		GameController2 game = s.game;
		game.score = 21;
		s.Run("wait 0.1");
		Assert.Equal(8f, game.stage);
		// Counts how often the PowerModeComing object appears or disappears over 60 frames of 0.02
		// s (1.2 s) at stage 8. A steady blink gives 4 or 5 changes.
		int blinks = 0;
		for (int frame = 0; frame < 60; frame++)
		{
			bool shown = s.Shows("PowerModeComing");
			s.Run("wait 0.02");
			blinks += shown != s.Shows("PowerModeComing") ? 1 : 0;
		}
		Assert.InRange(blinks, 4, 5);

		GameObject before = s.Spawn(0, 1, 3);
		// At score 216 the stage reaches 10 and power mode starts. The bubble placed just before
		// it is removed.
		game.score = 216;
		s.Run("wait 0.1");
		Assert.Equal(10f, game.stage);
		Assert.DoesNotContain(before, Engine.Active());
		Assert.Contains("shown: PowerMode\n", s.Run());
		GameObject yellow = GameObject.FindGameObjectsWithTag("YellowBubble").First();
		s.Tap(yellow);
		// In power mode a yellow tap adds 20 to powerScore and leaves score unchanged.
		Assert.Equal(20, game.powerScore);
		Assert.Equal(216, game.score);

		HashSet<GameObject> yellows = new HashSet<GameObject> { yellow };
		// Over 90 frames of 0.02 s, 15 distinct yellow bubbles appear in total, and by then power
		// mode has ended.
		for (int frame = 0; frame < 90; frame++)
		{
			yellows.UnionWith(GameObject.FindGameObjectsWithTag("YellowBubble"));
			s.Run("wait 0.02");
		}
		Assert.Equal(15, yellows.Count);
		Assert.False(game.IsPowerMode());
		Assert.False(s.Shows("PowerMode"));

		s.Run("wait 1.5");
		Assert.False(game.IsPowerMode());
		// 1.5 s after power mode ends, the normal spawner has produced at least one bubble with a
		// body that is not one of the yellows.
		Assert.Contains(Engine.Active(), go => go.GetComponent<Rigidbody2D>() != null && !yellows.Contains(go));
	}

	[Fact]
	public void EscapePausesAndMutesThenRestoresTheEarlierLevel()
	{
		using Session s = new Session().Start();
		// Two clicks leave the sound on, so the test starts from the unmuted mixer level of 12.
		s.Run("click Mute", "click Mute");
		s.Game();

		string screen = s.Run("escape");
		Assert.Contains("(stopped)", screen);
		Assert.Contains("shown: PauseMenu", screen);
		Assert.Contains("mixer volume: -80", screen);
		// While paused, a red tap neither ends the round nor removes the bubble.
		GameObject red = s.Spawn(1, 1, 3);
		s.Tap(red);
		Assert.True(s.game.IsPlaying());
		Assert.Contains(red, Engine.Active());

		screen = s.Run("escape");
		Assert.DoesNotContain("(stopped)", screen);
		Assert.DoesNotContain("PauseMenu", screen);
		Assert.Contains("mixer volume: 12", screen);
	}

	[Fact]
	public void GameOverFreezesTheBubblesAndShowsTheMenuASecondLater()
	{
		using Session s = new Session().Game();
		s.Tap(s.Spawn(0, 1, 3));
		// This bubble is still moving when the round ends, which lets the test check that its
		// position freezes.
		GameObject flying = s.Spawn(0, 1, -2, 0, -1);
		s.Tap(s.Spawn(1, -1, 3));
		Vector3 stopped = flying.transform.position;

		// 0.9 s after the red tap no buttons are shown yet. They appear by 1.1 s.
		string screen = s.Run("wait 0.9");
		Assert.Contains("buttons: \n", screen);
		Assert.Equal(stopped, flying.transform.position);

		screen = s.Run("wait 0.2");
		// Score 1 at level 1 is the first saved game, so it also counts as a new high score.
		Assert.Contains("HighScoreDisplay: Level 1 Score 1", screen);
		Assert.Contains("Continue: 1", screen);
		Assert.Contains("shown: GameOver, NewHighScore", screen);
		Assert.Contains("buttons: Continue, SaveMeFree, Restart", screen);

		Assert.Contains("== StartMenu", s.Run("escape"));
		SaveLoad.Load();
		Assert.Equal(1, SaveLoad.savedGames.Single().totalScore);
	}

	[Theory]
	[InlineData(-1, 0, false)]
	[InlineData(-1, 3, true)]
	[InlineData(10, 10, false)]
	[InlineData(10, 11, true)]
	public void ANewBestIsOnlyAboveTheBestSavedAndNeverZero(int best, int score, bool newBest)
	{
		using Session s = new Session();
		// A best of -1 means nothing is saved. A score of 0 then is not a new best, and neither is
		// a score equal to the saved best.
		if (best >= 0)
		{
			GameInstance.current.score = best;
			SaveLoad.Save();
		}
		s.Game();
		s.game.score = score;

		// Ending with a red tap keeps the score as set. 1.1 s later the game-over menu is up.
		s.Tap(s.Spawn(1, -1, 3));
		s.Run("wait 1.1");

		Assert.Equal(newBest, s.Shows("NewHighScore"));
	}

	[Fact]
	public void ContinueSpendsSavedHeartsAndResumesTheRoundOnAClearField()
	{
		using Session s = new Session().Game();
		s.game.stage = 2;
		GameObject other = s.Spawn(0, 1, 3);
		s.Tap(s.Spawn(1, -1, 3));
		s.Run("wait 1.1");

		string screen = s.Run("click Continue");

		// Continue vibrates for 25 ms and takes one heart, 10 to 9. It keeps stage 2 and clears
		// the earlier bubble.
		Assert.Contains("[vibrate 25 ms]", s.output.ToString());
		Assert.Contains("Hearts: :9", screen);
		Assert.True(s.game.IsPlaying());
		Assert.Equal(2f, s.game.stage);
		Assert.DoesNotContain(other, Engine.Active());
		// The list is cleared before loading, so the 9 must come from the saved file.
		SaveLoad.savedHearts.Clear();
		SaveLoad.LoadHearts();
		Assert.Equal(9, SaveLoad.savedHearts.Single().numHearts);
	}

	[Fact]
	public void ContinueCostsOneThenThreeThenFiveAndIsRefusedWithTooFewHearts()
	{
		using Session s = new Session();
		// Start with 4 hearts. Continue costs 1 (3 left), then 3 (0 left), then 5, which 0 hearts
		// cannot pay, so the count stays 0 and the round stays over.
		Hearts.current.numHearts = 4;
		s.Game();
		foreach ((string cost, int left) in new[] { ("1", 3), ("3", 0), ("5", 0) })
		{
			s.Tap(s.Spawn(1, -1, 3));
			s.Run("wait 1.1");
			Assert.Equal(cost, s.Text("Continue"));

			s.Run("click Continue");

			Assert.Equal(left, Hearts.current.numHearts);
		}
		Assert.False(s.game.IsPlaying());
	}

	[Fact]
	public void SaveMeFreeResumesTheRoundAfterTheVideo()
	{
		using Session s = new Session().Game();
		GameObject other = s.Spawn(0, 1, 3);
		s.Tap(s.Spawn(1, -1, 3));
		s.Run("wait 1.1");

		// The ad service has only just started: no ad is ready yet.
		s.Run("click SaveMeFree");
		// The notice closes by itself within 1.1 s.
		Assert.True(s.Shows("AdsNotWorking"));
		s.Run("wait 1.1");
		Assert.False(s.Shows("AdsNotWorking"));

		s.Run("click SaveMeFree");
		Assert.Contains("[ad] video shows", s.output.ToString());
		Assert.DoesNotContain(other, Engine.Active());
		// While the video plays, Continue and Restart do nothing: the scene stays the game and the
		// round stays stopped.
		Assert.Contains("== BaseGame_notimer", s.Run("click Continue", "click Restart"));
		Assert.False(s.game.IsPlaying());

		// 3 s later the round resumes with the hearts untouched at 10 and the menu buttons gone.
		string screen = s.Run("wait 3");
		Assert.True(s.game.IsPlaying());
		Assert.Contains("Hearts: :10", screen);
		Assert.Contains("buttons: \n", screen);
	}

	[Fact]
	public void RestartSavesHeartsAndTheGameThenOpensTheMenu()
	{
		using Session s = new Session().Game();
		s.Tap(s.Spawn(0, 1, 3));
		s.Tap(s.Spawn(1, -1, 3));
		s.Run("wait 1.1");

		// Restart vibrates, saves the finished game with total 1 and the hearts at 10, then loads
		// the menu.
		Assert.Contains("== StartMenu", s.Run("click Restart"));

		Assert.Contains("[vibrate 25 ms]", s.output.ToString());
		SaveLoad.Load();
		SaveLoad.LoadHearts();
		Assert.Equal(1, SaveLoad.savedGames.Single().totalScore);
		Assert.Equal(10, SaveLoad.savedHearts.Single().numHearts);
	}

	[Fact]
	public void HitsPerSecondEarnPraiseAndTheTopSpeedIsKept()
	{
		using Session s = new Session().Game();
		// The first five pops start the count; five more within 0.3 s give 5 / 0.3 hits/sec.
		for (int i = 0; i < 10; i++)
		{
			s.Tap(s.Spawn(0, 1, 3));
		}

		string screen = s.Run("wait 0.3");

		// A rate of 15.79 earns PERFECT.
		Assert.Contains("HitsPerSec: 15.79 hits/sec", screen);
		Assert.Contains("Praise: PERFECT", screen);
		s.Tap(s.Spawn(1, -1, 3));
		// The top speed appears only with the game-over menu, between 0.9 s and 1.1 s after the
		// red tap. The same value is saved with the game.
		Assert.DoesNotContain("TopSpeed", s.Run("wait 0.9"));
		Assert.Contains("TopSpeed: Top Speed 15.79 hits/sec", s.Run("wait 0.2"));
		s.Run("click Restart");
		SaveLoad.Load();
		Assert.Equal(15.79f, SaveLoad.savedGames.Single().maxHitPerSec, 2);
	}

	[Theory]
	[InlineData(1, 0, "")]
	[InlineData(1, 1, "PLAY ON")]
	[InlineData(2, 0, "PLAY ON")]
	[InlineData(2, 1, "BRAVO")]
	[InlineData(11, 1, "GOD LIKE !!!")]
	public void PraiseBandsAreOpenBelowAndClosedAbove(int band, int step, string word)
	{
		using Session s = new Session().Game();
		// Each band's edge is band × 2.1. Step 0 puts the private rate exactly on the edge, and
		// step 1 the next float above it. 2.1 gives "", just above 2.1 gives PLAY ON, 4.2 still
		// gives PLAY ON, and just above 4.2 gives BRAVO. So each edge belongs to the lower word.
		float rate = band * 2.1f;
		FieldInfo sample = typeof(GameController2).GetField("touchPerSecond", BindingFlags.Instance | BindingFlags.NonPublic);
		sample.SetValue(s.game, step == 0 ? rate : System.MathF.BitIncrement(rate));
		s.Run("wait 0.02");
		Assert.Equal(word, s.Text("Praise"));

		// A rate of zero leaves the word as it is.
		sample.SetValue(s.game, 0f);
		s.Run("wait 0.02");
		Assert.Equal(word, s.Text("Praise"));
	}

	[Fact]
	public void MusicFollowsTheState()
	{
		using Session s = new Session().Game();
		// Power mode starts no new track; the game track returns within 2 s. After the red tap the
		// game track plays within 1 s, and the game-over track within a further 30 s.
		Assert.Contains("Speaker plays game track", s.Run());
		s.game.score = 21;
		Assert.Contains("Speaker plays warning track", s.Run("wait 0.1"));
		s.game.score = 216;
		Assert.DoesNotContain("Speaker plays", s.Run("wait 0.1"));
		Assert.Contains("Speaker plays game track", s.Run("wait 2"));

		s.Tap(s.Spawn(1, -1, 3));
		Assert.Contains("Speaker plays game track", s.Run("wait 1"));
		Assert.Contains("Speaker plays game-over track", s.Run("wait 30"));
	}

	[Theory]
	[InlineData(1080, 2400, 0, 0.1f, 1, 0.8f)]
	[InlineData(1200, 1600, 0.125f, 0, 0.75f, 1)]
	[InlineData(1080, 1920, 0, 0, 1, 1)]
	public void TheCameraKeepsNineToSixteenAndTapsFollowIt(int width, int height, float x, float y, float w, float h)
	{
		using Session s = new Session().Game(width, height);
		// The viewport keeps 9:16. At 1080×2400 the height is 1080 / 9 × 16 = 1920 px, so 1920 /
		// 2400 = 0.8 high with a 0.1 band below. At 1200×1600 the width is 1600 × 9 / 16 = 900 px,
		// so 900 / 1200 = 0.75 wide with 0.125 on the left.
		Rect rect = Camera.main.rect;

		Assert.Equal(new[] { x, y, w, h }, new[] { rect.x, rect.y, rect.width, rect.height }, new Close());
		// Tap maps through the camera, so a bubble at 2, 4 is still hit inside the shrunken
		// viewport.
		Assert.Contains("ScoreText: Score: 1", s.Tap(s.Spawn(0, 2, 4)));
	}

	/// <summary>
	/// Compares floats within 1e-5. A constant hash sends every value to one bucket, so Equals
	/// alone decides.
	/// </summary>
	class Close : IEqualityComparer<float>
	{
		public bool Equals(float a, float b) { return System.Math.Abs(a - b) < 1e-5f; }
		public int GetHashCode(float f) { return 0; }
	}
}
