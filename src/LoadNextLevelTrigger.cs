using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Loads a named scene when the player enters; clears the checkpoint flag so new levels start fresh.
/// </summary>
public class LoadNextLevelTrigger : MonoBehaviour {
    public string nextLevelName;

    private void OnTriggerEnter(Collider other) {
        // The scene loads on the next frame, so clearing the flag here still takes effect before
        // it.
        SceneManager.LoadScene(nextLevelName);
        Game.useCheckpoint = false;
    }
}
