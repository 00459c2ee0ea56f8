/*
 * Start-menu play button and music: music[0] loops by replaying whenever the speaker stops, a
 * click plays music[1] once and loads BaseGame_notimer when that clip ends, and Escape quits the
 * application.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PlayButton2 : MonoBehaviour {
	public AudioClip[] music;
	public AudioSource speaker;
	bool clicked;
	int playingTrack;

	public void ClickPlayButton()
    {
		// Disable clicking while ad is playing.
		if (!AdsController.IsShowing())
		{
	        clicked = true;
		}
	}

	void Start () 
	{
		speaker.PlayOneShot(music[0], 0.5f);
		playingTrack = 0;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(Input.GetKey(KeyCode.Escape))
		{
			Application.Quit();
		}

		if (clicked)
		{
			// playingTrack 2 marks the click clip as started, so it is played only once.
			if (playingTrack != 2)
			{
                Vibration.Vibrate(25);

                speaker.Stop();
				playingTrack = 2;
				speaker.PlayOneShot(music[1], 1);
			}
			
			if (!speaker.isPlaying)
			{
				SceneManager.LoadScene("BaseGame_notimer");
			}

		}


		if (!speaker.isPlaying && !clicked)
		{
			speaker.PlayOneShot(music[0], 0.5f);
			playingTrack = 1;
		}
	}
}
