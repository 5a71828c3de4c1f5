/*
 * After the other updates each frame, moves the camera part of the way toward the player's
 * position plus offset, and stops it at x 20.
 */
using UnityEngine;

public class CameraController : MonoBehaviour {

    public Transform player;

    public Vector3 offset;
    public float smoothSpeed = 0.125f;

    void LateUpdate()
    {
        Vector3 desiredPos = player.position + offset;
        // With smoothSpeed at 0.125, each frame closes one eighth of the remaining gap.
        Vector3 smoothedPos = Vector3.Lerp(transform.position, desiredPos, smoothSpeed);

        transform.position = smoothedPos;
        if (transform.position.x >= 20)
        {
            // At the limit, z is also set to -47, whatever the offset is.
            transform.position = new Vector3(20, transform.position.y, -47);
        }
    }
}
