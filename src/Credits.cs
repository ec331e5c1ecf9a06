using UnityEngine;

/// <summary>
/// Credits overlay. Any key press hides it. Brief delay before input is accepted.
/// </summary>
public class Credits : MonoBehaviour {
    private float _delayTimer;
    public float delay = 0.5f;

    private void OnEnable() {
        _delayTimer = delay;
    }

    /// <summary>
    /// The delay stops a key still held when the overlay opens from closing it at once.
    /// </summary>
    private void Update() {
        _delayTimer = Mathf.Clamp(_delayTimer - Time.deltaTime, 0f, delay);
        if (_delayTimer > 0) {
            return;
        }
        if (Input.anyKey) {
            gameObject.SetActive(false);
        }
    }
}
