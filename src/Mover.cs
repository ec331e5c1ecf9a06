using UnityEngine;

/// <summary>
/// Sets the attached Rigidbody's velocity to transform.forward * speed on Start, so the object moves straight forward.
/// </summary>
public class Mover : MonoBehaviour {
    public float speed = 10f;

    private void Start() {
        // Velocity is set once. Gravity, drag or collisions can change it later. Needs a
        // Rigidbody.
        GetComponent<Rigidbody>().velocity = transform.forward * speed;
    }
}
