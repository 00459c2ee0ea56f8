/*
 * Lets the player continue: if no ad is showing and the game allows it, it vibrates briefly,
 * clears all bubbles and resumes play.
 */
using UnityEngine;

public class ContinueButton : MonoBehaviour {
    public GameController2 GameController;
    public DestroyBubble bubbleDestroyer;

    public void ContinueFree ()
    {
        if (!AdsController.IsShowing() && GameController.CanContinue())
        {
            Vibration.Vibrate(25);
            bubbleDestroyer.DestroyAllBubbles();
            GameController.Continue();
        }

        
    }

}
