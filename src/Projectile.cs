/*
 * Moves a projectile along its forward axis through its Rigidbody, removes it when lifeTime runs
 * out, and on any trigger contact damages an Enemy, Boss or PlayerController it finds. A hit
 * player is also knocked away from the projectile. The particle trail is detached and left to
 * fade, and explosion and sound objects are spawned.
 */
using UnityEngine;

public class Projectile : MonoBehaviour
{
    public float lifeTime = 5;
    public Rigidbody rigi;
    public float speed;
    public float damage = 40f;
    /// <summary>
    /// Knockback size; its sign is chosen from the relative x positions of player and projectile.
    /// </summary>
    private float knockBackForce = 7.5f;
    public ParticleSystem particles;
    public GameObject explosion;
    public GameObject impactSound;
    private void Start()
    {
        // Velocity is set once, so the Rigidbody's settings decide whether the projectile later
        // slows or drops.
        rigi.velocity = transform.forward * speed;
    }
    private void Update()
    {
        lifeTime -= Time.deltaTime;
        if (lifeTime < 0)
        {
            if (particles)
            {
                // Detaching the trail and stopping its emission lets existing particles live out
                // startLifetime before their object is destroyed; only the constant lifetime value
                // is read.
                particles.transform.parent = null;
                var em = particles.emission;
                em.enabled = false;
                var main = particles.main;
                float time = main.startLifetime.constant;               
                Destroy(particles.gameObject, time);
            }
            Destroy(gameObject);
        }
    }
    private void OnTriggerEnter(Collider other)
    {        
        Enemy enemy = other.GetComponent<Enemy>();
        PlayerController player = other.GetComponent<PlayerController>();
        Boss boss = other.GetComponent<Boss>();
        if (enemy)
        {
            enemy.ApplyDamage(damage);
        }

        if (boss)
        {
            boss.ApplyDamage(damage);
        }

        if (player)
        {
            player.ApplyDamage(damage);
            // Player at x=3 and projectile at x=1 gives sign +1 and a knockback of +7.5, pushing
            // the player toward +x.
            float knockBack = Mathf.Sign(player.transform.position.x - transform.position.x) * knockBackForce;
            player.GetStunned(knockBack);
        }

        if (particles)
        {
            particles.transform.parent = null;
            var em = particles.emission;
            em.enabled = false;
            var main = particles.main;
            float time = main.startLifetime.constant;
            Destroy(particles.gameObject, time);
        }

        if (explosion)
        {
            Instantiate(explosion, transform.position, Quaternion.identity);
        }

        if (impactSound)
        {
            Instantiate(impactSound, transform.position, Quaternion.identity);
        }

        // The projectile is destroyed on every trigger contact, including colliders that carry
        // none of the three components.
        Destroy(gameObject);
    }
}
