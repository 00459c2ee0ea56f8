/*
 * While a game runs, each frame reads touches per second from GameController2, shows the rate,
 * tracks the peak and picks a praise word from fixed rate bands. It also blinks a banner while
 * power mode is coming and shows another banner while power mode is on. Once play stops, it hides
 * the praise and writes the peak into GameInstance.current. After a one second delay it swaps the
 * live rate for a top speed line. The peak is not reset in Update, so it spans every run in this
 * object's life.
 */
using UnityEngine;
using UnityEngine.UI;

public class AppreciateController : MonoBehaviour {
    public GameController2 gameController;
    public float touchPerSecond;
    public GameObject appreciate;
    public GameObject powerModeComing;
    public GameObject powerModeActive;
    public GameObject hitsPerSecText;
    public GameObject maxHitsPerSecText;
    /// <summary>
    /// Seconds until the next on/off toggle of the power mode coming banner; reset to 0.2 after
    /// each toggle.
    /// </summary>
    private float bannerFlashTime;
    private float maxHitPerSec;
    /// <summary>
    /// Counts down from 1 after play stops; it must fall below zero before the top speed text
    /// appears.
    /// </summary>
    private float endGameDisplayDelay;
    /// <summary>
    /// Lower edges of the twelve rate bands, filled in Start as 0, 2.1, 4.2 and so on up to 23.1.
    /// </summary>
    private float[] minTouch = new float[12];

    
    // Use this for initialization
    void Start () {
        touchPerSecond = 0f;
        appreciate.SetActive(true);
        appreciate.GetComponent<Text>().text = string.Empty;
        powerModeActive.SetActive(false);
        powerModeComing.SetActive(false);
        maxHitsPerSecText.SetActive(false);
        hitsPerSecText.SetActive(true);
        // touchPerSecond is 0 here, so the text starts as 0.00 hits/sec.
        UpdateHitPerSec();
        maxHitPerSec = 0f;
        endGameDisplayDelay = 1f;

        for (int i = 0; i < minTouch.Length; i++)
        {
            minTouch[i] = i * 2.1f;
        }
        bannerFlashTime = 0.2f;
    }
	
	// Update is called once per frame
	void Update () {
        if(gameController.IsPlaying())
        {
            hitsPerSecText.SetActive(true);
            maxHitsPerSecText.SetActive(false);
            if(endGameDisplayDelay < 1f)
            {
                // Re-arms the end of game delay when play resumes, so next time the top speed text
                // again waits a full second.
                endGameDisplayDelay = 1f;
            }

            touchPerSecond = gameController.TouchPerSecond();
            UpdateHitPerSec();
            if(touchPerSecond > maxHitPerSec)
            {
                maxHitPerSec = touchPerSecond;
            }
            // A rate of exactly 0 changes no text, so the last praise stays on screen.
            if (touchPerSecond > 0)
            {
                // Each band is above one edge and up to the next. For example, 5 hits/sec lies
                // between 4.2 and 6.3 and shows BRAVO, and any rate up to 2.1 clears the text.
                if (touchPerSecond > minTouch[0] && touchPerSecond <= minTouch[1])
                {
                    appreciate.GetComponent<Text>().text = string.Empty;
                }
                else if (touchPerSecond > minTouch[1] && touchPerSecond <= minTouch[2])
                {
                    appreciate.SetActive(true);
                    appreciate.GetComponent<Text>().text = "PLAY ON";
                }
                else if (touchPerSecond > minTouch[2] && touchPerSecond <= minTouch[3])
                {
                    appreciate.SetActive(true);
                    appreciate.GetComponent<Text>().text = "BRAVO";
                }
                else if (touchPerSecond > minTouch[3] && touchPerSecond <= minTouch[4])
                {
                    appreciate.SetActive(true);
                    appreciate.GetComponent<Text>().text = "GOOD JOB";
                }
                else if (touchPerSecond > minTouch[4] && touchPerSecond <= minTouch[5])
                {
                    appreciate.SetActive(true);
                    appreciate.GetComponent<Text>().text = "AWESOME";
                }
                else if (touchPerSecond > minTouch[5] && touchPerSecond <= minTouch[6])
                {
                    appreciate.SetActive(true);
                    appreciate.GetComponent<Text>().text = "SWEET";
                }
                else if (touchPerSecond > minTouch[6] && touchPerSecond <= minTouch[7])
                {
                    appreciate.SetActive(true);
                    appreciate.GetComponent<Text>().text = "EXCELLENT";
                }
                else if (touchPerSecond > minTouch[7] && touchPerSecond <= minTouch[8])
                {
                    appreciate.SetActive(true);
                    appreciate.GetComponent<Text>().text = "PERFECT";
                }
                else if (touchPerSecond > minTouch[8] && touchPerSecond <= minTouch[9])
                {
                    appreciate.SetActive(true);
                    appreciate.GetComponent<Text>().text = "WOW";
                }
                else if (touchPerSecond > minTouch[9] && touchPerSecond <= minTouch[10])
                {
                    appreciate.SetActive(true);
                    appreciate.GetComponent<Text>().text = "BUBBLEBURST\nSPREE";
                }
                else if (touchPerSecond > minTouch[10] && touchPerSecond <= minTouch[11])
                {
                    appreciate.SetActive(true);
                    appreciate.GetComponent<Text>().text = "BUBBLEBURST\nHERO";
                }
                else if (touchPerSecond > minTouch[11])
                {
                    appreciate.SetActive(true);
                    appreciate.GetComponent<Text>().text = "GOD LIKE !!!";
                }
            }
        }
        else
        {
            // This runs every frame while not playing, and the peak no longer changes then, so the
            // stored value is the peak reached when play stopped.
            GameInstance.current.maxHitPerSec = maxHitPerSec;
            appreciate.SetActive(false);
        }

        if (gameController.IsPlaying())
        {
            if(gameController.IsPowerModeComing())
            {
                // Toggling every 0.2 seconds makes the banner blink about 2.5 times a second.
                bannerFlashTime -= Time.deltaTime;
                if(bannerFlashTime < 0)
                {
                    SwitchActive(powerModeComing);
                    bannerFlashTime = 0.2f;
                }
            }
            else if(gameController.IsPowerMode())
            {
                powerModeActive.SetActive(true);
                powerModeComing.SetActive(false);
            }
            else
            {
                powerModeActive.SetActive(false);
                powerModeComing.SetActive(false);
            }
        }
        else
        {
            powerModeActive.SetActive(false);
            powerModeComing.SetActive(false);
        }

        if (!gameController.IsPlaying())
        {
            endGameDisplayDelay -= Time.deltaTime;
            hitsPerSecText.SetActive(false);
            // Shown only after the delay runs out, then refreshed every frame from maxHitPerSec.
            if (endGameDisplayDelay < 0)
            {
                maxHitsPerSecText.SetActive(true);
                UpdateMaxHitsPerSec();
            }
        }

        
    }
    /// <summary>
    /// Flips the object's own active flag; used for the blinking banner.
    /// </summary>
    private void SwitchActive(GameObject other)
    {
        if(other.activeSelf)
        {
            other.SetActive(false);
        }
        else
        {
            other.SetActive(true);
        }
    }

    void UpdateHitPerSec ( )
	{
        // F2 gives two decimals, so 3.456 shows as 3.46 hits/sec.
        hitsPerSecText.GetComponent<Text>().text = touchPerSecond.ToString("F2") + " hits/sec";
    }

    private void UpdateMaxHitsPerSec()
    {
        maxHitsPerSecText.GetComponent<Text>().text = "Top Speed " + maxHitPerSec.ToString("F2") + " hits/sec";
    }
}
