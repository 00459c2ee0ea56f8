/*
 * Holds one game's result (score, power score, total, level, name and best hit rate) as a
 * serializable record; current returns one shared instance, and Copy makes a shallow copy so a
 * finished result can be kept while current goes on changing.
 */
using System;
using UnityEngine;

[Serializable]
public class GameInstance
{
	public int score;
    public int powerScore;
    public int totalScore;
	public int level;
	public string playername;
	public float maxHitPerSec;

	public GameInstance()
	{
		score = 0;
        powerScore = 0;
        totalScore = score + totalScore;
        level = 1;
        maxHitPerSec = 0f;
        playername = "???";
	}

	public static GameInstance current
	{
		get
		{
			return Nested.instance;
		}
	}

    public void UpdateScore()
    {
        totalScore = score + powerScore;
    }

    public GameInstance Copy()
    {
        return (GameInstance)MemberwiseClone();
    }

	class Nested
	{
		internal static readonly GameInstance instance = new GameInstance();
	}
}
