/*
 * Holds an enemy's hitpoints. Each ApplyDamage call spawns the hit sound and subtracts damage; at
 * zero or below, Death spawns whichever death prefabs are assigned and destroys the object, so 100
 * hitpoints fall to two 50-damage hits.
 */
using UnityEngine;

/// <summary>
/// Base enemy. Tracks hitpoints and supports optional death FX prefab references.
/// </summary>
public class Enemy : MonoBehaviour {
    public GameObject deathExplosion;
    public GameObject deathSound;
    public GameObject hittedSound;
    public float hitpoints = 100f;
    public float speed = 10f;

    private void Start() {
    }

    private void Update() {
    }

    private void UpdateRunner() {
    }

    public void ApplyDamage(float damage) {
        Instantiate(hittedSound, transform.position, Quaternion.identity);
        hitpoints -= damage;
        if (hitpoints <= 0) {
            Death();
        }
    }

    public void Death() {
        if (deathExplosion) {
            Instantiate(deathExplosion, transform.position, Quaternion.identity);
        }
        if (deathSound) {
            Instantiate(deathSound, transform.position, Quaternion.identity);
        }
        Destroy(gameObject);
    }
}
