using UnityEngine;

/// <summary>
/// Reveals the linked door when a collider enters the trigger.
/// </summary>
public class DoorTrigger : MonoBehaviour {
    public GameObject door;

    /// <summary>
    /// Any collider reveals the door. The trigger stays, so it fires again on every entry.
    /// </summary>
    private void OnTriggerEnter(Collider other) {
        door.SetActive(true);
    }
}
