using UnityEngine;

/// <summary>
/// Smooth lerp-follow camera. Defaults to single target; follows the midpoint between
/// player 1 and player 2 for boss fights. LateUpdate-based; Z and Y axes are preserved.
/// </summary>
public class CameraController : MonoBehaviour {
    public Transform target;
    public Transform player1;
    public Transform player2;
    public float lerpValue = 0.05f;
    private void Start() {
        // Lerp with t = 1 returns the target, so the camera snaps to the target's x on start.
        Vector3 startingPosition = Vector3.Lerp(transform.position, target.transform.position, 1f);
        startingPosition.z = transform.position.z;
        startingPosition.y = transform.position.y;
        transform.position = startingPosition;
    }

    private void LateUpdate() {
        // Single-target mode until player1 is assigned, which the boss cutscene does along with
        // player2.
        if (player1 == null) {
            // Closes 5% of the remaining gap each frame. 10 units away moves 0.5.
            Vector3 targetPosition = Vector3.Lerp(transform.position, target.transform.position, lerpValue);
            // Only x follows; the camera keeps its own y and z.
            targetPosition.z = transform.position.z;
            targetPosition.y = transform.position.y;
            transform.position = targetPosition;
        }
        else {
            // Follows the midpoint of both players; player2 must be set whenever player1 is.
            Vector3 targetPosition = Vector3.Lerp(transform.position, (player2.transform.position + player1.transform.position) * 0.5f, lerpValue);
            targetPosition.z = transform.position.z;
            targetPosition.y = transform.position.y;
            transform.position = targetPosition;
        }
    }
}
