/*
 * Destroys anything entering its trigger and sets a flag when a blue or double tap bubble gets
 * there; the flag stays set until ClearTouchWall. It can also remove or stop all bubbles in the
 * scene by tag.
 */
using UnityEngine;

public class DestroyBubble : MonoBehaviour
{
    private bool touchWall;

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.CompareTag("BlueBubble") || other.gameObject.CompareTag("DoubleTapBubble"))
        {
            touchWall = true;
        }

        // Every entering object is destroyed, whatever its tag.
        Destroy(other.gameObject);
    }

    public void DestroyAllBubbles()
    {
        // Scans all active objects on each call, so the cost grows with the scene.
        GameObject[] gos = FindObjectsOfType(typeof(GameObject)) as GameObject[];

        for (int i = 0; i < gos.Length; i++)
        {
            if (gos[i].CompareTag("BlueBubble") || gos[i].CompareTag("YellowBubble") || gos[i].CompareTag("RedBubble") || gos[i].CompareTag("DoubleTapBubble"))
            {
                Destroy(gos[i].gameObject);
            }

        }
    }

    public void FreezeGame()
    {
        GameObject[] gos = FindObjectsOfType(typeof(GameObject)) as GameObject[];

        for (int i = 0; i < gos.Length; i++)
        {
            if (gos[i].CompareTag("BlueBubble") || gos[i].CompareTag("YellowBubble") || gos[i].CompareTag("RedBubble") || gos[i].CompareTag("DoubleTapBubble"))
            {
                // Assumes every tagged bubble has a Rigidbody2D; only its velocity is set to zero.
                gos[i].GetComponent<Rigidbody2D>().velocity = new Vector3(0, 0, 0);
            }
        }
    }

    public bool IsTouchWall()
    {
        return touchWall;
    }

    public void ClearTouchWall()
    {
        touchWall = false;
    }

    void Start()
    {
        touchWall = false;
    }

    // Update is called once per frame
    void Update()
    {

    }
}
