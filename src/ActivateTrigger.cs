using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Gameplay trigger that hides a list of GameObjects until a collider enters, then shows them and destroys itself.
/// </summary>
public class ActivateTrigger : MonoBehaviour {
    /// <summary>
    /// Objects that are hidden on enable and revealed when triggered.
    /// </summary>
    public List<GameObject> objects;

    /// <summary>
    /// Runs on every enable, so re-enabling this trigger hides the listed objects again.
    /// </summary>
    private void OnEnable() {
        foreach (GameObject obj in objects) {
            obj.SetActive(false);
        }
    }

    /// <summary>
    /// Any collider fires this. Destroying itself afterwards makes the reveal one-shot.
    /// </summary>
    private void OnTriggerEnter(Collider other) {
        foreach (GameObject obj in objects) {
            obj.SetActive(true);
        }
        Destroy(gameObject);
    }
}
