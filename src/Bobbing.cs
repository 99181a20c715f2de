/*
 * Moves the object up and down in a sine wave around its starting height, with random jitter added
 * to elapsed time so copies drift out of phase.
 */
using UnityEngine;

public class Bobbing : MonoBehaviour {
    public float bob = 0.1f;
    public float bobFrequency = 0.2f;
    float elapsed;
    float seaLevel;
    Vector3 position;
    
    void Start() {
        seaLevel = transform.position.y;
    }

    void Update() {
        elapsed += Time.deltaTime + Random.Range(0f, 0.009f);
        position = transform.position;
        position.y = seaLevel + bob * Mathf.Sin(elapsed * bobFrequency * 2 * Mathf.PI);
        transform.position = position;
    }
}
