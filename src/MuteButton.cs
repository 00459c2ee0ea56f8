/*
 * Mutes and unmutes the master mixer from a button, setting MasterMixerVolume to -80 or 12 dB and
 * swapping the button sprite; the static isMuted keeps the state across scenes, so Start shows the
 * matching sprite.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;


public class MuteButton : MonoBehaviour {
	public AudioMixer masterMixer;
	public static bool isMuted;
	public Button muteButton;
	public Sprite muteSprite;
	public Sprite notMuteSprite;
		// Use this for initialization
		void Start () 
		{
			if (isMuted)
		{
			muteButton.GetComponent<Image>().sprite = muteSprite;
		}
		else
		{
			muteButton.GetComponent<Image>().sprite = notMuteSprite;
		}
	}
	
	public void MusicToggle()
	{
		// Mute button can't be used while ad is playing.
		if (!AdsController.IsShowing())
		{
			isMuted = !isMuted;

			if (isMuted)
			{
				masterMixer.SetFloat("MasterMixerVolume",-80);
				muteButton.GetComponent<Image>().sprite = muteSprite;
			}
			else
			{
				masterMixer.SetFloat("MasterMixerVolume", 12);
				muteButton.GetComponent<Image>().sprite = notMuteSprite;
			}
		}
	}
}
