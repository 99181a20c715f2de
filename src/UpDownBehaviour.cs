/*
 * Moves the object up and down around its start height, advancing an angle in degrees per second
 * from a random start so objects move out of step.
 */
using UnityEngine;

public class UpDownBehaviour : MonoBehaviour {
    public float speed = 100;
    public float height = 1;
    float angle;
    float posY;

    void Start() {
        posY = transform.position.y;
        angle = Random.Range(0, 360);
    }

    void LateUpdate() {
        angle += speed * Time.deltaTime;
        // Wrapping keeps the angle small.
        if (angle > 360)
            angle -= 360;

        float y = posY + height * Mathf.Sin(angle * Mathf.Deg2Rad);
        transform.position = new Vector3(transform.position.x, y, transform.position.z);
    }
}
