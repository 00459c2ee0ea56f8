/*
 * Checks that hearts and finished games go to disk and come back through SaveLoad. Each test
 * empties the in-memory lists before loading, so the values checked come from the files.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;

public class SaveTests
{
	[Fact]
	public void HeartsAreSavedAndLoadedBack()
	{
		using Session session = new Session();
		Hearts.current.numHearts = 4;
		SaveLoad.SaveHearts();
		SaveLoad.savedHearts = new List<Hearts>();

		SaveLoad.LoadHearts();

		Assert.Equal(4, SaveLoad.savedHearts.Single().numHearts);
	}

	[Fact]
	public void SaveKeepsTheBestGamesSortedByTotal()
	{
		using Session session = new Session();
		// Each game saves score + 2, giving totals 7, 42, 14, 5, 27, 10, 32, 3, 19, 24. Only the
		// eight best remain after loading, highest first, so 5 and 3 are gone.
		foreach (int score in new[] { 5, 40, 12, 3, 25, 8, 30, 1, 17, 22 })
		{
			// Each round starts from the saved table, as GameController2.Start loads it.
			SaveLoad.Load();
			GameInstance.current.score = score;
			GameInstance.current.powerScore = 2;
			SaveLoad.Save();
		}
		SaveLoad.savedGames = new List<GameInstance>();

		SaveLoad.Load();

		Assert.Equal(new[] { 42, 32, 27, 24, 19, 14, 10, 7 }, SaveLoad.savedGames.Select(g => g.totalScore));
	}

	[Fact]
	public void ASavedGameKeepsItsScoreWhenTheCurrentGameChanges()
	{
		using Session session = new Session();
		GameInstance.current.score = 5;
		SaveLoad.Save();
		GameInstance.current.score = 9;
		SaveLoad.Save();

		// The first entry keeps 5 after the current game moves on to 9.
		Assert.Equal(new[] { 9, 5 }, SaveLoad.savedGames.Select(g => g.totalScore));
	}
}
