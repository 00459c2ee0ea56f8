/*
 * Spins the object about its local Z axis by speed degrees per second.
 */
using UnityEngine;

public class SourceController : MonoBehaviour {
    public float speed;

    void Start() {
    }

    void Update() {
        transform.Rotate(new Vector3(0, 0, 1) * Time.deltaTime * speed, Space.Self);
    }
}
