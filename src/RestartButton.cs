using UnityEngine;
using UnityEngine.SceneManagement;

public class RestartButton : MonoBehaviour {

	public void LoadStartMenu()
	{
        Vibration.Vibrate(25);
        // Hearts are saved every time; the game is saved only with a positive score, and only when
        // the scene changes.
        SaveLoad.SaveHearts();

        if (GameInstance.current.score > 0 && !AdsController.IsShowing())
        {
            SaveLoad.Save();
        }

        // Disable clicking while ad is playing.
        if (!AdsController.IsShowing())
        {
            SceneManager.LoadScene("StartMenu");
        }
	}

}
