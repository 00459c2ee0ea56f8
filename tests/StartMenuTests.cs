/*
 * Drives the start menu through a Session and checks its music, vibration, mute, ad and
 * hall-of-fame behaviour from the screen text and the output.
 */
using UnityEngine;
using Xunit;

public class StartMenuTests
{
	[Fact]
	public void MenuTrackRepeatsAndPlayOpensTheGame()
	{
		using Session s = new Session().Start();
		// The menu track lasts 20 s; it has started again.
		Assert.Contains("Music plays menu track", s.Run("wait 20.5"));

		// Play vibrates for 25 ms and plays the start clip. The game scene loads between 1.4 s and
		// 1.6 s later.
		string screen = s.Run("click Play");

		Assert.Contains("[vibrate 25 ms]", s.output.ToString());
		Assert.Contains("Music plays start clip\n", screen);
		Assert.Contains("== StartMenu", s.Run("wait 1.4"));
		Assert.Contains("== BaseGame_notimer", s.Run("wait 0.2"));
	}

	[Fact]
	public void EscapeQuits()
	{
		using Session s = new Session().Start();

		// Run returns false when the command quits the player.
		Assert.False(s.player.Run("escape"));
	}

	[Fact]
	public void MuteTogglesTheMixerAndOutlivesSceneLoads()
	{
		using Session s = new Session().Start();

		string screen = s.Run("click Mute");
		Assert.Contains("Mute [muted]", screen);
		// Muting sets the mixer to -80, and unmuting sets it back to 12.
		Assert.Contains("mixer volume: -80", screen);

		// The mute state survives a trip to the hall of fame and back.
		Assert.Contains("Mute [muted]", s.Run("click HallOfFame", "escape"));

		screen = s.Run("click Mute");
		Assert.Contains("Mute [sound on]", screen);
		Assert.Contains("mixer volume: 12", screen);
	}

	[Fact]
	public void PlayAndMuteAreRefusedWhileAnAdShows()
	{
		using Session s = new Session().Start();
		// The first AddHeart finds no ad ready. After 1.1 s the second one starts an ad.
		s.Run("click AddHeart", "wait 1.1", "click AddHeart");

		// While that ad shows, both Mute and Play are refused. One second later Play works again.
		string screen = s.Run("click Mute", "click Play", "wait 2");

		Assert.Contains("an ad is showing", screen);
		Assert.Contains("Mute [sound on]", screen);
		Assert.Contains("== StartMenu", screen);
		Assert.Contains("== BaseGame_notimer", s.Run("wait 1", "click Play", "wait 2"));
	}

	[Fact]
	public void RewardedVideoAddsASavedHeartAndNoAdShowsTheNotice()
	{
		using Session s = new Session().Start();
		Assert.Contains("Hearts: :10", s.Run());

		// The ad service has only just started: no ad is ready yet.
		string screen = s.Run("click AddHeart");
		Assert.Contains("shown: AdsNotWorking", screen);
		Assert.Contains("Hearts: :10", screen);
		Assert.True(s.Shows("AdsNotWorking"));
		s.Run("wait 0.9");
		Assert.True(s.Shows("AdsNotWorking"));
		s.Run("wait 0.2");
		Assert.False(s.Shows("AdsNotWorking"));

		screen = s.Run("click AddHeart");
		Assert.Contains("[ad] rewardedVideo shows", s.output.ToString());
		Assert.Contains("Hearts: :11", screen);

		// The player is restarted with hearts reset to 10, so the 11 shown afterwards must have
		// been loaded from the save.
		Hearts.current.numHearts = 10;
		s.Start();
		Assert.Contains("Hearts: :11", s.Run());
	}

	[Fact]
	public void HallOfFameListsTheSavedGamesBestFirst()
	{
		using Session s = new Session();
		foreach (int score in new[] { 4, 9 })
		{
			SaveLoad.Load();
			GameInstance.current.score = score;
			GameInstance.current.level = 2;
			GameInstance.current.maxHitPerSec = 1.5f;
			SaveLoad.Save();
		}
		s.Start();

		Assert.Contains("== HighScore", s.Run("click HallOfFame"));

		Assert.Contains("[vibrate 25 ms]", s.output.ToString());
		// The lines are ordered by score, 9 before 4, each showing its level and a hits-per-second
		// value with two decimals.
		Assert.Equal(" 1. lvl 2....9....1.50 hits/sec\n 2. lvl 2....4....1.50 hits/sec\n", s.Text("HighScores"));
		Assert.Contains("== StartMenu", s.Run("escape"));
	}

	[Fact]
	public void SourceSpinsAtItsSpeed()
	{
		using Session s = new Session().Start();
		SourceController source = s.Find<SourceController>();
		float before = source.transform.eulerAngles.z;

		s.Run("wait 2");

		// The angle grows by 2 × speed over 2 s.
		Assert.Equal(before + 2 * source.speed, source.transform.eulerAngles.z, 2);
	}
}
