/*
 * Keeps the most recent Game as the static instance and mirrors the player's hitpoints on a slider
 * every frame. The checkpoint flag and vector are static, so they survive the scene reload that
 * PlayerDeath starts after deathTime. OnLevelWasLoaded and Respawn both move the player to the
 * checkpoint and deactivate Enemy-tagged objects to its left; Respawn also reactivates the player,
 * using starPoint when no checkpoint is set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Game singleton. Owns player respawn, checkpoint cleanup, and the player health slider.
/// </summary>
public class Game : MonoBehaviour {
    public static Game instance;
    public static float maxFallSpeed = -20f;
    public static float groundedFallSpeed = -0.1f;
    public PlayerController player;
    public Transform starPoint;
    public Slider slider;

    public float deathTime = 3f;

    public static bool useCheckpoint;
    public static Vector3 startVector;

    private void Start() {
        // A newer Game replaces the previous instance and destroys that instance's GameObject.
        if (instance != this) {
            if (instance != null) {
                Destroy(instance.gameObject);
            }
            instance = this;
        }

        slider.maxValue = player.maxHitPoints;
        slider.value = player.currentHitPoints;
    }

    private void OnLevelWasLoaded(int level) {
        if (useCheckpoint) {
            player.transform.position = startVector;
            GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
            foreach (GameObject enemy in enemies) {
                // With a checkpoint at x = 50, an enemy at x = 30 is deactivated and one at x = 70
                // stays.
                if (enemy.transform.position.x < startVector.x) {
                    enemy.SetActive(false);
                }
            }
        }
    }

    private void Update() {
        slider.value = player.currentHitPoints;
    }

    public void PlayerDeath() {
        StartCoroutine(WaitAndRespawn());
    }

    public void Respawn() {
        if (useCheckpoint) {
            player.transform.position = startVector;
            GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
            foreach (GameObject enemy in enemies) {
                if (enemy.transform.position.x < startVector.x) {
                    enemy.SetActive(false);
                }
            }
        }
        else {
            player.transform.position = starPoint.position;
        }
        // The player is reactivated only after being positioned.
        player.gameObject.SetActive(true);
        player.Respawn();
    }

    private IEnumerator WaitAndRespawn() {
        yield return new WaitForSeconds(deathTime);
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }
}
