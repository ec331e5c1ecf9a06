using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Debug tool. Pressing the skip key 5 times within the skip time loads the configured next level.
/// </summary>
public class LevelSkipper : MonoBehaviour {
    public string nextLevel;
    public float skippTime = 5f;
    public float _skippTimer;
    public string skippInput;
    public int skippCounter;

    private void Start() {
    }

    private void Update() {
        // The window timer is clamped at 0, which the == 0f check below relies on.
        _skippTimer -= Time.deltaTime;
        if (_skippTimer < 0f) {
            _skippTimer = 0f;
        }

        if (Input.GetButtonDown(skippInput)) {
            // A press with the window closed opens a new skippTime window and restarts the count
            // at 1. Later presses inside it add up.
            if (_skippTimer == 0f) {
                _skippTimer = skippTime;
                skippCounter = 1;
            }
            else {
                skippCounter++;
            }
        }

        // With defaults, five presses within 5 s load nextLevel.
        if (skippCounter >= 5) {
            SceneManager.LoadScene(nextLevel);
        }
    }
}
