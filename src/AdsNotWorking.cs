using UnityEngine;

/// <summary>
/// Hides its object one second after it is shown.
/// </summary>
public class AdsNotworking : MonoBehaviour {
    public float timeLapse;
    public GameObject self;
	// Use this for initialization
	void Start () {
        timeLapse = 1f;
	}
	
	// Update is called once per frame
	void Update () {
        if(self.activeSelf)
        {
            timeLapse -= Time.deltaTime;
            if(timeLapse < 0)
            {
                timeLapse = 1f;
                self.SetActive(false);
            }
        }
        else
        {
            // Keeps the countdown full while hidden so each showing lasts a whole second.
            timeLapse = 1f;
        }
        
    }
}
