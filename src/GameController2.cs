/*
 * Runs one round of a bubble-popping game: a rotating source launches bubbles along its current
 * angle, touches pop them for points, and a red bubble or a reported wall hit ends the round.
 * Start loads saved games and hearts, opens the tutorial when no game is saved, and starts the
 * Spawner coroutine. Update handles pause, touch input, the swap between Spawner and PowerSpawner,
 * and the game-over screen. FixedUpdate raises the stage from the score and turns power mode on
 * when the stage reaches a multiple of ten. Continue and ContinueFree both go through
 * ContinueRoutine, which resumes play with speeds rebuilt from the current stage.
 */
using UnityEngine;
using UnityEngine.UI;

using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.Audio;

public class GameController2 : MonoBehaviour
{

	#region definit
	/// <summary>
	/// Set false when a red bubble is popped or TouchWall reports a hit, and set true again only in
	/// Start and ContinueRoutine; the Spawner loop and all touch handling need it true.
	/// </summary>
	public bool playing = true;

	/// <summary>
	/// Spawnable prefabs; Spawner picks index 0 most often and PowerSpawner uses only index 3, so
	/// at least four entries are needed.
	/// </summary>
	public GameObject[] bubbles;
	/// <summary>
	/// Burst sounds indexed by tag in BubbleBurst: 0 blue, 1 double-tap, 2 yellow, 3 red.
	/// </summary>
	public AudioClip[] bubbleNoise;
	public AudioClip powerModeNoise;
	public GameObject blueBubble;
	public GameObject bubbleBurstSpeaker;
	public AudioMixer masterMixer;

	/// <summary>
	/// Points from normal play; yellow bubbles popped in power mode go to powerScore instead, and
	/// every display and saved total uses the sum of the two.
	/// </summary>
	public int score = 0;
	public int powerScore = 0;
	/// <summary>
	/// Current level, raised only in FixedUpdate; its rounded value multiplies bubble points and
	/// sets the PowerSpawner count.
	/// </summary>
	public float stage = 1f;
	/// <summary>
	/// minSpawnTime and spawnTime bound the random wait between spawns; each level-up shortens
	/// them, down to floors of 0.1 and 0.3 seconds.
	/// </summary>
	public float minSpawnTime = 0.5f;
	public float spawnTime = 1f;
	public float bubbleSpeedLow = 1f;
	public float bubbleSpeedHigh = 1.5f;
	/// <summary>
	/// Source angle in radians, refreshed each frame from its z rotation; both spawners place and
	/// aim bubbles along this line.
	/// </summary>
	public float direction;
    public float sourceSpeed = 50f;

    /// <summary>
    /// Attempt number in the current round, starting at 1; it sets the heart cost of continuing,
    /// and the free save button appears only while it is 1.
    /// </summary>
    public int replay = 1;
	float sourceWidth;

	public Camera cam;
	public GameObject source;

	public Text scoreText;
	public Text levelText;
	public Text heartsDisplay;
	public Text continueText;
	/// <summary>
	/// Overwritten for each bubble checked in DestroyBubble with that bubble's horizontal
	/// half-width, so a touch anywhere within that radius counts as a hit.
	/// </summary>
	float distanceTol = 0.2f;
	float level;
	bool isTouch;
	bool saved = false;

	float menuDisplayDelay;

	private bool tutorialIsActive;
	private bool isPaused;
	private bool isPowerMode;
	private bool isPowerSpawnerRunning;
	private bool powerModeLevelChange;

	/// <summary>
	/// timeLapse marks the start of the current touch-rate window, touchCount counts pops in it,
	/// and touchPerSecond holds the rate of the last finished window.
	/// </summary>
	float timeLapse;
	float touchCount;
	float touchPerSecond;
	float maxTouchCount;
	/// <summary>
	/// Mixer volume saved on pause so unpausing can restore it.
	/// </summary>
	float mixerAudioVolume;

	public DestroyBubble TouchWall;

	public GameObject restartButton;
	public GameObject gameOverText;
	public GameObject tutorial;
	public GameObject pauseMenu;
	public GameObject continueButton;
	public GameObject saveMeFreeButton;

    public SaveMeFreeButton saveForFree;

	public GameObject NewHighScoreText;
	public GameObject HighScoreDisplay;
    #endregion


    void Start()
	{
		Time.timeScale = 1f;
        replay = 1;

        restartButton.SetActive(false);
		gameOverText.SetActive(false);

		NewHighScoreText.SetActive(false);
		HighScoreDisplay.SetActive(false);

		continueButton.SetActive(false);
		saveMeFreeButton.SetActive(false);

		pauseMenu.SetActive(false);
		isPaused = false;

		tutorial.SetActive(false);
		tutorialIsActive = false;

		menuDisplayDelay = 1f;

		// With the defaults 0.5 and 1 the average spawn gap is 0.75 s, giving 0.3 / 0.75 = 0.4,
		// well below the floor of 4 applied in Update.
		maxTouchCount = 0.3f / ((minSpawnTime + spawnTime) / 2f);

		if (cam == null)
		{
			cam = Camera.main;
		}

		// Horizontal half-width of the source, used by both spawners to start bubbles just outside
		// it.
		sourceWidth = source.GetComponent<Renderer>().bounds.extents.x;

		UpdateScore();

        saved = false;

        SaveLoad.Load();
        SaveLoad.LoadHearts();

        // A saved heart record replaces the default of 10 held by Hearts.current.
        if (SaveLoad.savedHearts.Count > 0)
        {
            Hearts.current.numHearts = SaveLoad.savedHearts[0].numHearts;
        }

        // No saved game is taken as a first run: the tutorial opens and time stops until it is
        // dismissed.
        if (SaveLoad.savedGames.Count == 0)
		{
			SwitchTutorial();
		}

        UpdateHeartsDisplay();

        isPowerMode = false;
		isPowerSpawnerRunning = false;
		powerModeLevelChange = false;

        StartCoroutine("Spawner");

		playing = true;
	}

	void SwitchTutorial()
	{

		// Toggles the tutorial; timeScale 0 halts physics and the scaled WaitForSeconds in Spawner
		// while it is shown.
		if (!tutorialIsActive)
		{
			Time.timeScale = 0f;
			tutorial.SetActive(true);
			tutorialIsActive = true;
		}
		else
		{
			Time.timeScale = 1f;
			tutorial.SetActive(false);
			tutorialIsActive = false;
		}
	}

	void Update()
	{
        if (playing)
        {
			if (!tutorialIsActive )
			{
				// GetKey with anyKeyDown is true only on the frame a key goes down while Escape is
				// held, so holding Escape toggles pause once.
				if(Input.GetKey(KeyCode.Escape) && Input.anyKeyDown)
				{
					if(!isPaused)
					{
						// The current volume is stored before muting to -80 dB so the else branch
						// can put it back.
						masterMixer.GetFloat("MasterMixerVolume",out mixerAudioVolume);

						Time.timeScale = 0f;
						pauseMenu.SetActive(true);
						masterMixer.SetFloat("MasterMixerVolume",-80);
						isPaused = true;
					}
					else
					{
						Time.timeScale = 1f;
						masterMixer.SetFloat("MasterMixerVolume",mixerAudioVolume);
						pauseMenu.SetActive(false);
						isPaused = false;
					}
				}

			}
			else
			{
				if(Input.GetKey(KeyCode.Escape) && Input.anyKeyDown)
				{
					SwitchTutorial();
				}
				else if(Input.touchCount > 0)
				{
					SwitchTutorial();
				}
			}
        }

        if (playing)
		{
			// Touch rate is measured in windows: once more than max(4, maxTouchCount) pops are
			// counted and over 0.3 s has passed, rate = count / elapsed and the window restarts; 6
			// pops in 1.5 s gives 4 per second.
			float time = Time.time - timeLapse;
			if (touchCount > Mathf.Max(4, maxTouchCount) && time > 0.3f)
			{
				touchPerSecond = touchCount / time;
				timeLapse = Time.time;
				touchCount = 0;
			}
		}

        if (playing)
        {
            if (isPowerMode)
            {
                // Power mode spawns in quick bursts, so the window threshold rises to 5 while it
                // lasts.
                maxTouchCount = 5;
            }
            else
            {
                maxTouchCount = 0.3f / ((minSpawnTime + spawnTime) / 2f);
            }
        }

        if (playing)
		{
			if (!isPowerMode)
			{
				// The spawner flag still set while power mode is off means PowerSpawner has just
				// finished; the else branch swaps back to Spawner.
				if (!isPowerSpawnerRunning)
				{
					// Spins the source at sourceSpeed degrees per second of scaled time.
					source.GetComponent<Transform>().Rotate(new Vector3(0,0,1) * Time.deltaTime * sourceSpeed, Space.Self);


					direction = source.GetComponent<Transform>().eulerAngles.z * Mathf.Deg2Rad;

					if (Input.touchCount > 0 && !isPaused)
					{
						isTouch = true;
	
						for (int i = 0; i < Input.touchCount; i++)
						{
		    
							// Only touches that began this frame count, so a held finger pops
							// nothing more; each DestroyBubble call pops at most one bubble of its
							// tag, so one touch can pop up to one bubble per tag.
							if (Input.GetTouch(i).phase == TouchPhase.Began)
							{
			
								Vector3 v3 = cam.ScreenToWorldPoint(Input.GetTouch(i).position);
			
								Vector2 touchPos = new Vector2(v3.x, v3.y);
			
								DestroyBubble("BlueBubble", touchPos);
		
								DestroyBubble("RedBubble", touchPos);
		
								DestroyBubble("YellowBubble", touchPos);
                                DestroyBubble("DoubleTapBubble", touchPos);

                                UpdateScore();
							}

						}

					}
					else
					{
						isTouch = false;
					}

					// A wall hit ends the round; the game-over branch below runs from the next
					// frame.
					if (TouchWall.IsTouchWall())
					{
						playing = false;
					}
				}
				else
				{
					StopCoroutine("PowerSpawner");
					StartCoroutine("Spawner");
					isPowerSpawnerRunning = false;
				}
			}
			else
			{

				if(isPowerSpawnerRunning)
				{
					// In power mode the source spins at a fixed 200 degrees per second, whatever
					// the level.
					source.GetComponent<Transform>().Rotate(new Vector3(0,0,1) * Time.deltaTime * 200, Space.Self);

					direction = source.GetComponent<Transform>().eulerAngles.z * Mathf.Deg2Rad;

					if (Input.touchCount > 0 && !isPaused)
					{
						isTouch = true;
	
						for (int i = 0; i < Input.touchCount; i++)
						{
		    
							if (Input.GetTouch(i).phase == TouchPhase.Began)
							{
			
								Vector3 v3 = cam.ScreenToWorldPoint(Input.GetTouch(i).position);
			
								Vector2 touchPos = new Vector2(v3.x, v3.y);
		
								// Only yellow-tagged bubbles can be popped in power mode.
								DestroyBubble("YellowBubble", touchPos);
		
								UpdateScore();
							}	

						}

					}
					else
					{
						isTouch = false;
					}
				}
				else
				{
					// Entering power mode: the board is cleared before PowerSpawner replaces
					// Spawner.
					TouchWall.DestroyAllBubbles();

					StopCoroutine("Spawner");
					StartCoroutine("PowerSpawner");
					isPowerSpawnerRunning = true;
				}


			}
		}
		else
		{
			// Runs every frame while the round is over; stopping a coroutine that is not running
			// does nothing.
			StopCoroutine("Spawner");
			StopCoroutine("PowerSpawner");
			UpdateScore();

			TouchWall.FreezeGame();
			// Counts down the 1 s delay in scaled time before the game-over buttons appear.
			menuDisplayDelay -= Time.deltaTime;
			if (menuDisplayDelay <= 0) 
			{
				HighScoreDisplay.SetActive (true);
				continueButton.SetActive(true);

                // if this is their first try, provide a "save for free" button to watch
                // an ad to "save themselves."
                if (replay == 1)
                {
                    saveMeFreeButton.SetActive(true);
                }

				UpdateContinueText();

				// A positive total is a new best when it beats the first saved game's totalScore
				// or when no game is saved; 40 against a saved 35 is new, 35 against 35 is not.
				bool newBest = false;
				if (score + powerScore > 0) {
					if (SaveLoad.savedGames.Count > 0) {
						if (score + powerScore > SaveLoad.savedGames[0].totalScore) {
							newBest = true;
						}
					} else {
						newBest = true;
					}
				}
				restartButton.SetActive (true);
				HighScoreDisplay.SetActive (true);

				UpdateHighScoreDisplay ();
				gameOverText.SetActive (true);

                // The round result is copied into GameInstance.current every frame after the
                // delay, so the score checks here and in RestartButton see this round's values.
                GameInstance.current.score = score;
                GameInstance.current.powerScore = powerScore;
                GameInstance.current.UpdateScore();
				GameInstance.current.level = Mathf.RoundToInt (stage);

				if (newBest) 
				{
					NewHighScoreText.SetActive (true);
				}
				if(Input.GetKey(KeyCode.Escape) && Input.anyKeyDown)
				{
					// Saving needs a positive score, and both saving and leaving wait while
					// AdsController.IsShowing() is true.
					if (GameInstance.current.score > 0 && !AdsController.IsShowing())
					{
						SaveLoad.Save();
					}

					// don't allow escape to go back to menu screen while ad is still playing
					if (!AdsController.IsShowing())
					{
						SceneManager.LoadScene("StartMenu");
					}			
				}
			}
		}
	}

	void FixedUpdate()
	{
		DestroyBurstingNoise();
		// Level from score: at stage 1, score 3 gives floor(3 / 3 / 1) + 1 = 2; at stage 2 the
		// next level needs floor(score / 6) + 1 > 2, which is score 12.
		level = Mathf.Floor(score / 3f / stage) + 1;

		if (level > stage)
		{
			stage = level;
			powerModeLevelChange = true;
			Debug.Log("Level = " + stage);


            // Applied once per stage increase and compounding by 5 percent: 50, 52.5, 55.1 and so
            // on.
            sourceSpeed = sourceSpeed * 1.05f;

            minSpawnTime -= 0.02f;
			minSpawnTime = Mathf.Max(minSpawnTime, 0.1f);

			spawnTime -= 0.04f;
			spawnTime = Mathf.Max(spawnTime, 0.3f);
        }

		// Power mode starts when the rounded stage is a multiple of 10; powerModeLevelChange lets
		// it start only once per level-up, not again after PowerSpawner ends at that same stage.
		int modnum = Mathf.RoundToInt(stage) % 10;

        if ((modnum == 0) && (!isPowerMode) && (powerModeLevelChange))
        {
            isPowerMode = true;
            powerModeLevelChange = false;
        }
    }

	/// <summary>
	/// Called every physics step; removes objects tagged BurstingNoise whose AudioSource has
	/// stopped.
	/// </summary>
	void DestroyBurstingNoise()
	{
		GameObject[] burstingNoises;
		
		burstingNoises = GameObject.FindGameObjectsWithTag("BurstingNoise");
		
		for (int i = 0; i < burstingNoises.Length; i++)
		{
			if (!burstingNoises[i].GetComponent<AudioSource>().isPlaying)
			{
				Destroy(burstingNoises[i]);		
			}
		}
	}
	
	/// <summary>
	/// Pops the first bubble with this tag whose centre lies within its own horizontal half-width
	/// of the touch point, applies its effect and returns; a miss changes nothing.
	/// </summary>
	void DestroyBubble(string tag, Vector2 touch)
		{
			GameObject[] taggedBubbles;
			
			taggedBubbles = GameObject.FindGameObjectsWithTag(tag);
			
			for (int i = 0; i < taggedBubbles.Length; i++)
			{
				distanceTol = taggedBubbles[i].GetComponent<Renderer>().bounds.extents.x;
				
				float distance = Mathf.Sqrt(Mathf.Pow((touch.x - taggedBubbles[i].GetComponent<Transform>().position.x),2) + Mathf.Pow((touch.y - taggedBubbles[i].GetComponent<Transform>().position.y),2));			
				
				if (distance <= distanceTol)
				{
					if ((taggedBubbles[i].CompareTag("BlueBubble")))
					{
						// Blue scores the rounded stage, e.g. 3 points at stage 3; yellow and
						// double-tap score twice that.
						score = score + Mathf.RoundToInt(stage);
												
						Vibration.Vibrate(25);
						touchCount++;
						BubbleBurst(taggedBubbles[i]);
						return;
					}
					
					else if ((taggedBubbles[i].CompareTag("RedBubble")))
					{
						Vibration.Vibrate(25);
						BubbleBurst(taggedBubbles[i]);
						// Popping red ends the round at once.
						playing = false;
						return;
					}

                    else if ((taggedBubbles[i].CompareTag("YellowBubble")))
                    {
						// In power mode yellow points go to powerScore, keeping them out of score,
						// which drives levelling in FixedUpdate.
						if (!isPowerMode)
						{
							score = score + 2 * Mathf.RoundToInt(stage);
						}
						else
						{
							powerScore = powerScore + 2 * Mathf.RoundToInt(stage);
						}
                        
                        Vibration.Vibrate(25);
                        touchCount++;
                        BubbleBurst(taggedBubbles[i]);
                        return;
                    }
                    else if ((taggedBubbles[i].CompareTag("DoubleTapBubble")))
					{
						score = score + 2 * Mathf.RoundToInt(stage);

						Vibration.Vibrate(25);
                        touchCount++;
                        // The double-tap bubble is replaced by a blue one with the same position,
                        // rotation and velocity, so it needs a second tap.
                        Vector3 pos = taggedBubbles[i].GetComponent<Transform>().position;
                        Quaternion rot = taggedBubbles[i].GetComponent<Transform>().rotation;
                        Vector2 vel = taggedBubbles[i].GetComponent<Rigidbody2D>().velocity;
                        BubbleBurst(taggedBubbles[i]);
                        GameObject spawnedBubble = Instantiate(blueBubble, pos, rot) as GameObject;
                        spawnedBubble.GetComponent<Rigidbody2D>().velocity = vel;
                        return;
                    }

				}
			}
		}


	/// <summary>
	/// Plays a burst sound at the bubble's position through a new bubbleBurstSpeaker instance, then
	/// destroys the bubble.
	/// </summary>
	void BubbleBurst(GameObject bubble)
		{
			Vector3 pos = bubble.GetComponent<Transform>().position;
			Quaternion rot = bubble.GetComponent<Transform>().rotation;

			GameObject burstSpeaker = Instantiate(bubbleBurstSpeaker, pos, rot) as GameObject;
			
			float _vol = Random.Range(0.5f, 1f);

			// The random pick stands only for tags other than the four handled below.
			int _index = Random.Range(0, bubbleNoise.Length);
			
			if (bubble.tag == "BlueBubble")
			{
				_index = 0;
				// Blue bursts are louder: a volume of 0.5 to 1 times 1.4 gives 0.7 to 1.4.
				_vol *= 1.4f;
			}
			if (bubble.tag == "DoubleTapBubble")
			{
				_index = 1;
			}
			if (bubble.tag == "YellowBubble")
			{
				_index = 2;
			}
			if (bubble.tag == "RedBubble")
			{
				_index = 3;
			}

			burstSpeaker.GetComponent<AudioSource>().PlayOneShot(bubbleNoise[_index], _vol);

			Destroy(bubble.gameObject);
		}

	/// <summary>
	/// Waits one second, then spawns one bubble per loop until playing is false.
	/// </summary>
	IEnumerator Spawner()
	{
		yield return new WaitForSeconds(1);
		
		while (playing)
		{
			// Integer Random.Range excludes 8, giving 0 to 7: five of the eight values map to
			// index 0, while 5, 6 and 7 map to 1, 2 and 3 with one chance in eight each.
			int bubblesindex = Random.Range(0, 8);
			
			if (bubblesindex < 5)
			{
				bubblesindex = 0;
			}
			else if (bubblesindex == 5)
			{
				bubblesindex = 1;
			}
			else if (bubblesindex == 6)
			{
				bubblesindex = 2;
			}
			else if (bubblesindex == 7)
			{
				// Make sure index is within array length (4)
				bubblesindex = 3;
			}

			// Use the bubble at the array specified!
			GameObject spawnedBubble = bubbles[bubblesindex];

			int[] spawnHoles = new[]{-1, 1};
			
			// Picks -1 or 1 to launch from either side of the source along direction.
			int spawnMultiplier = spawnHoles[Random.Range(0, spawnHoles.Length)];

			// Starting offset is 80 percent of source half-width plus bubble half-width, e.g. 0.8
			// × (1 + 0.25) = 1 unit.
			float offset = 0.8f * (sourceWidth + spawnedBubble.GetComponent<Renderer>().bounds.extents.x);		
			
			Vector3 spawnPos = new Vector3(Mathf.Cos(direction) * offset * spawnMultiplier, Mathf.Sin(direction) * offset * spawnMultiplier, 0);
			
			GameObject clone = Instantiate(spawnedBubble, spawnPos, Quaternion.identity) as GameObject;
			
			float speed = Random.Range(bubbleSpeedLow, bubbleSpeedHigh);
			
			// Yellow bubbles move 1.6 times as fast and double-tap bubbles 0.7 times as fast.
			if (clone.CompareTag("YellowBubble"))
			{
				speed = speed * 1.6f;
			}
            else if (clone.CompareTag("DoubleTapBubble"))
            {
                speed = speed * 0.7f;
            }

            Vector2 velocity = new Vector2(Mathf.Cos(direction) * speed * spawnMultiplier, Mathf.Sin(direction) * speed * spawnMultiplier);

			clone.GetComponent<Rigidbody2D>().velocity = velocity;
			
			// The wait is drawn between minSpawnTime and spawnTime, read fresh each loop so
			// level-ups take effect at once.
			yield return new WaitForSeconds(Random.Range(minSpawnTime, spawnTime));
		}
	}
	
	IEnumerator PowerSpawner()
	{
		// Spawns a burst of index-3 bubbles sized by stage, e.g. stage 10 gives 15 bubbles about
		// 0.05 to 0.09 s apart, then ends power mode.
		int counter = Mathf.RoundToInt(stage * 1.5f);
        while (counter > 0)
        {
            GameObject spawnedBubble = bubbles[3];
            
            int[] spawnHoles = new[]{-1, 1};
            
            int spawnMultiplier = spawnHoles[Random.Range(0, spawnHoles.Length)];
            
            float offset = 0.8f * (sourceWidth + spawnedBubble.GetComponent<Renderer>().bounds.extents.x);
            
            Vector3 spawnPos = new Vector3(Mathf.Cos(direction) * offset * spawnMultiplier, Mathf.Sin(direction) * offset * spawnMultiplier, 0);
            
            GameObject clone = Instantiate(spawnedBubble, spawnPos, Quaternion.identity) as GameObject;

            GameObject burstSpeaker = Instantiate(bubbleBurstSpeaker, spawnPos, Quaternion.identity) as GameObject;

            float _vol = Random.Range(0.5f, 1f);
            
            burstSpeaker.GetComponent<AudioSource>().PlayOneShot(powerModeNoise, _vol);
            
            float speed = Random.Range(bubbleSpeedLow, bubbleSpeedHigh);
            
            speed *= 1.07f;
            
            Vector2 velocity = new Vector2(Mathf.Cos(direction) * speed * spawnMultiplier, Mathf.Sin(direction) * speed * spawnMultiplier);

            clone.GetComponent<Rigidbody2D>().velocity = velocity;

            yield return new WaitForSeconds(Random.Range(0.05f, 0.09f));

            counter -= 1;
        }
        // With this flag cleared, Update sees power mode off while the spawner flag is still set,
        // and restarts Spawner.
        isPowerMode = false;
    }

    void UpdateHighScoreDisplay()
    {
        int currentScore = score + powerScore;

        HighScoreDisplay.GetComponent<Text>().text = "Level " + stage + " Score " + currentScore;
    }

    void UpdateScore()
	{
		if (score < 0)
		{
			score = 0;
		}

        int scoreAndPowerScore = score + powerScore;
        scoreText.text = "Score:\n " + scoreAndPowerScore;
		levelText.text = "Level:\n" + stage;
	}

	void UpdateHeartsDisplay()
	{
		heartsDisplay.text = ":" + Hearts.current.numHearts;
	}

	/// <summary>
	/// Shows the heart cost of the next continue, 1 + (replay - 1) × 2: 1, 3 and 5 hearts for
	/// replays 1, 2 and 3.
	/// </summary>
	void UpdateContinueText()
	{
		continueText.text = string.Empty + Mathf.RoundToInt(1 + (replay - 1f) * 2);
    }

	public bool CanContinue()
	{
		// True when the player holds at least the cost shown by UpdateContinueText.
		if (Hearts.current.numHearts >= Mathf.RoundToInt(1 + (replay - 1f) * 2)) 
		{
			return true;
		}
		return false;
	}

	public void Continue()
	{
		// Attempting to continue.
		if (CanContinue ()) 
		{
            // The cost is deducted and saved before play resumes.
            Hearts.current.numHearts -= Mathf.RoundToInt(1 + (replay - 1f) * 2);
			SaveLoad.SaveHearts ();
			UpdateHeartsDisplay();
			ContinueRoutine ();
		}
	}
    public void ContinueFree()
    {
        ContinueRoutine();
    }

    public void ContinueRoutine()
    {
        Time.timeScale = 1f;
        // Stopping first keeps a second Spawner loop from running alongside the one started at the
        // end.
        StopCoroutine("Spawner");
        playing = true;
        // Each continue raises the next heart cost by 2.
        replay += 1;
        touchCount = 0f;
        touchPerSecond = 0f;
        // The touch-rate window restarts here; the speeds below are rebuilt from stage, e.g. stage
        // 3 gives 50 × 1.05³ ≈ 57.9 degrees per second.
        timeLapse = Time.time;
        // Format is: base * (1.05 ^ level) / 1.05
        //  - regular level up is base * 1.05 ^ level
        //  - this next bit is to compensate the extra 
        //          increment in 1 level.
        if (stage > 5)
            sourceSpeed = (50f * Mathf.Pow(1.05f, stage)) / 1.05f;
        else
            sourceSpeed = (50f * Mathf.Pow(1.05f, stage));

        // attempt to save as much speed of bubble spawns as possible while retaining
        // the part of the challenge requiring game progress
        if (stage > 5)
        {
            // At stage 10 this gives (0.5 - 0.2) × 1.05 = 0.315, and spawnTime below gives (1 -
            // 0.2) × 1.05 = 0.84.
            minSpawnTime = (0.5f - 0.02f * stage) * 1.05f;
            minSpawnTime = Mathf.Max(minSpawnTime, 0.1f);
        }
        else
        {
            // At stage 3 this gives 0.44, and spawnTime below gives 0.94.
            minSpawnTime = 0.5f - 0.02f * stage;
            minSpawnTime = Mathf.Max(minSpawnTime, 0.1f);
        }

        if (stage > 5)
        {
            spawnTime = (1f - 0.02f * stage) * 1.05f;
            spawnTime = Mathf.Max(spawnTime, 0.3f);
        }
        else
        {
            spawnTime = 1f - 0.02f * stage;
            spawnTime = Mathf.Max(spawnTime, 0.3f);
        }

        saved = false;
        // TouchWall is reset before play resumes, since a reported wall hit ends the round.
        TouchWall.ClearTouchWall();
        restartButton.SetActive(false);
        gameOverText.SetActive(false);

        NewHighScoreText.SetActive(false);
        HighScoreDisplay.SetActive(false);

        continueButton.SetActive(false);
        saveMeFreeButton.SetActive(false);

        menuDisplayDelay = 1f;
        StartCoroutine("Spawner");
    }

	public bool IsPlaying()
	{
		return playing;
	}

	public float TouchPerSecond()
	{
		return touchPerSecond;
	}

	public bool IsPowerMode()
	{
		return isPowerMode;
	}

	/// <summary>
	/// True on stages ending in 8 or 9 (8, 9, 18, 19 and so on), the stages just before power mode
	/// starts at a multiple of 10.
	/// </summary>
	public bool IsPowerModeComing()
	{
		int modnum = Mathf.RoundToInt(stage) % 10;

		if (modnum > 7)
		{
			return true;
		}
		return false;
	}
}
