/*
 * Shows the saved games on the high-score screen: Start loads them through SaveLoad and writes one
 * line per game with rank, level, total score and hit rate to two decimals, and holding Escape
 * returns to StartMenu.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class HighScoreController : MonoBehaviour 
{
	public GameObject hallOfFame;
	public Text highScoreText;

	// Use this for initialization
	void Start () 
	{
		hallOfFame.SetActive(true);
		SaveLoad.Load ();
		UpdateHallofFame ();

	}
	
	// Update is called once per frame
	void Update () 
	{
		if (Input.GetKey(KeyCode.Escape))
		{
			SceneManager.LoadScene("StartMenu");	
		}
	}

	void UpdateHallofFame()
	{
		highScoreText.text = string.Empty;
		if (SaveLoad.savedGames.Count > 0) 
		{		
			for (int i = 0; i < SaveLoad.savedGames.Count;i++)
			{
				int j = i + 1;
				// Ranks 1 to maxSaves - 1 get a leading space; later ranks are written without it.
				if ((j <= (SaveLoad.maxSaves - 1)) && (j >= 1))
				{
					highScoreText.text = highScoreText.text + " " + j + ". lvl " + SaveLoad.savedGames[i].level + "...." + SaveLoad.savedGames[i].totalScore + "...." + SaveLoad.savedGames[i].maxHitPerSec.ToString("F2") + " hits/sec\n";
				}
				else
				{
					highScoreText.text = highScoreText.text + j + ". lvl " + SaveLoad.savedGames[i].level + "...." + SaveLoad.savedGames[i].totalScore + "...." + SaveLoad.savedGames[i].maxHitPerSec.ToString("F2") + " hits/sec\n";
				}
			}
		}

    }
}
