using UnityEngine;

/// <summary>
/// Self-destroying explosion FX. Stops emitting after a set time, then finally destroys itself.
/// Boss explosions skip the particle-lifetime destruction on start.
/// </summary>
public class Explosion : MonoBehaviour {
    public bool boosExplosion;
    public float emissionTime = 1.6f;
    public float lifeTime = 10f;

    private void Start() {
        // Non-boss explosions are destroyed after the particle start lifetime, constant mode only.
        // Boss explosions rely on lifeTime alone.
        if (!boosExplosion) {
            ParticleSystem particelSystem = GetComponent<ParticleSystem>();
            Destroy(gameObject, particelSystem.main.startLifetime.constant);
        }
    }

    private void Update() {
        emissionTime -= Time.deltaTime;
        lifeTime -= Time.deltaTime;

        // Stops new particles; ones already emitted keep playing until they expire.
        if (emissionTime <= 0) {
            ParticleSystem particelSystem = GetComponent<ParticleSystem>();
            particelSystem.enableEmission = false;
        }

        // A hard cap on lifetime that applies to both kinds.
        if (lifeTime <= 0) {
            Destroy(gameObject);
        }
    }
}
