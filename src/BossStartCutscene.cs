using UnityEngine;

/// <summary>
/// Trigger zone for the boss fight intro. On hit, reveals the boss, locks player input,
/// hands camera tracking over, then lerps the boss into position before enabling the fight.
/// </summary>
public class BossStartCutscene : MonoBehaviour {
    public Boss bossScritpt;
    public PlayerController playerScript;
    public Transform bossStartPoint;
    public CameraController camerController;
    public bool triggered;
    public float cutsceneDelay = 5f;
    private Vector3 _startPoint;

    /// <summary>
    /// Any collider starts the cutscene. This only shows the boss object; the Boss script is
    /// enabled in StartBossFight.
    /// </summary>
    private void OnTriggerEnter(Collider other) {
        triggered = true;
        bossScritpt.gameObject.SetActive(true);
        camerController.player1 = playerScript.transform;
        camerController.player2 = bossScritpt.transform;
        // Captured once as the fixed origin of the lerp.
        _startPoint = bossScritpt.transform.position;
        playerScript.blockInput = true;
    }

    private void Update() {
        if (!triggered) {
            return;
        }
        // t = 1 - delay * 0.2. At delay 5 t is 0, at 2.5 it is 0.5, at 0 it is 1. Lerp clamps t.
        bossScritpt.transform.position = Vector3.Lerp(_startPoint, bossStartPoint.position, 1f - cutsceneDelay * 0.2f);
        cutsceneDelay -= Time.deltaTime;
        if (cutsceneDelay < 0f) {
            StartBossFight();
        }
    }

    private void StartBossFight() {
        playerScript.blockInput = false;
        bossScritpt.enabled = true;
        Destroy(gameObject);
    }
}
