using UnityEngine;

/// <summary>
/// Spins the transform around a fixed axis (right/up/forward) at a constant angular speed.
/// </summary>
public class Rotator : MonoBehaviour {
    public float angle = 10f;
    public Axis currentAxis = Axis.y;

    private void Start() {
    }

    /// <summary>
    /// Axis.x rotates around Vector3.right and Axis.z around Vector3.forward. Scaling by deltaTime
    /// makes angle a per-second rate.
    /// </summary>
    private void Update() {
        if (currentAxis == Axis.y) {
            transform.RotateAround(Vector3.up, angle * Time.deltaTime);
        }
        if (currentAxis == Axis.z) {
            transform.RotateAround(Vector3.forward, angle * Time.deltaTime);
        }
        if (currentAxis == Axis.x) {
            transform.RotateAround(Vector3.right, angle * Time.deltaTime);
        }
    }

    public enum Axis {
        z, y, x
    }
}
