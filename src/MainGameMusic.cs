/*
 * Chooses background music each frame from the game controller's state: music[0] during normal
 * play, music[1] after the round ends, music[2] in the stages just before power mode, and no track
 * during power mode itself. The two flags record which power phase last stopped the speaker, so
 * each phase change stops the current track once, and the normal branches stop it again when play
 * returns to normal.
 */
using UnityEngine;

public class MainGameMusic : MonoBehaviour {
	public AudioClip[] music;
	AudioSource speaker;
	bool powerModeSwitch;
	bool powerModeComingSwitch;
	public GameController2 gameController;

	void Start () 
	{
		speaker = GetComponent<AudioSource>();	
		powerModeSwitch = false;
		powerModeComingSwitch = false;
	}

    void Update () 
	{
        // Clips are played with PlayOneShot and restarted whenever the speaker falls silent, which
        // loops them.
        if (!speaker.isPlaying)
        {
            if (gameController.IsPlaying() && !gameController.IsPowerModeComing() && !gameController.IsPowerMode())
            {
                speaker.PlayOneShot(music[0], 0.5f);
            }
            else if (!gameController.IsPlaying())
            {
                speaker.PlayOneShot(music[1], 0.8f);
            }
        }
        else
        {
            if (gameController.IsPlaying() && !gameController.IsPowerModeComing() && !gameController.IsPowerMode())
            {
                if (powerModeSwitch || powerModeComingSwitch)
                {
                    speaker.Stop();
                    powerModeSwitch = false;
                    powerModeComingSwitch = false;
                }

                // The 0.3 and 0.8 here override the speaker volume while a track is playing.
                speaker.volume = 0.3f;

            }
            else if (!gameController.IsPlaying())
            {
                if (powerModeSwitch || powerModeComingSwitch)
                {
                    speaker.Stop();
                    powerModeSwitch = false;
                    powerModeComingSwitch = false;
                }

                speaker.volume = 0.8f;
            }
        }

		if (gameController.IsPlaying())
		{
			if (gameController.IsPowerModeComing() || gameController.IsPowerMode())
			{	
				if (gameController.IsPowerModeComing())
				{
					if (!powerModeComingSwitch)
					{
						speaker.Stop();
						powerModeComingSwitch = true;
						powerModeSwitch = false;
					}
					if (powerModeComingSwitch && !speaker.isPlaying)
					{
						speaker.PlayOneShot(music[2], 0.3f);
					}
				}
				else if (gameController.IsPowerMode())
				{
					if (!powerModeSwitch)
					{
						speaker.Stop();
						powerModeComingSwitch = false;
						powerModeSwitch = true;
					}
				}
			}
		}
	}
}
