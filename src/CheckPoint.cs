using UnityEngine;

/// <summary>
/// Checkpoint trigger. Marks the current position as the respawn start vector for the next death.
/// </summary>
public class CheckPoint : MonoBehaviour {
    private void OnTriggerEnter(Collider other) {
        Debug.Log("Trigger");
        // Static fields outlive the scene reload on death, which is how the respawn reads them.
        Game.useCheckpoint = true;
        Game.startVector = transform.position;
    }
}
