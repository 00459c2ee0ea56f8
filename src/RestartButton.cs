using UnityEngine;
using UnityEngine.SceneManagement;

public class RestartButton : MonoBehaviour {

	public void LoadStartMenu()
	{
        Vibration.Vibrate(25);
        // Hearts are saved every time; the game is saved only with a positive score, before the
        // scene may change.
        SaveLoad.SaveHearts();

        if (GameInstance.current.score > 0)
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
