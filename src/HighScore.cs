/*
 * Button handler that calls Vibration.Vibrate(25) and then loads the HighScore scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class HighScore : MonoBehaviour 
{
	public void GotoHighScore()
	{
        Vibration.Vibrate(25);
		SceneManager.LoadScene("HighScore");
	}
}
