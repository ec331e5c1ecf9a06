/*
 * Runs a stationary enemy that, once triggered, faces its target only while the target is within
 * range and fires a projectile each time the cooldown elapses.
 */
using UnityEngine;

/// <summary>
/// Stationary shooter. Tracks its target inside a max range and spawns a projectile every cooldown seconds.
/// </summary>
public class EnemyShooterBehaviour : EnemyBehaviour {
    public bool triggerd;
    public Transform target;
    public Transform projectileStartPoint;
    public float cooldown = 2f;
    public GameObject projectile;
    public float range = 30f;
    private float _timer;
    public GameObject shootSound;

    public override void OnUpdate() {
    }

    public override void Trigger() {
        triggerd = true;
    }

    private void Update() {
        if (!triggerd) {
            return;
        }
        // Out of range, both aiming and the cooldown countdown pause.
        if (Vector3.Distance(target.position, transform.position) > range) {
            return;
        }
        // The muzzle aims straight at the target, while the body below turns using only the
        // target's x, with its own y and z kept.
        projectileStartPoint.LookAt(target);
        Vector3 targetPosition = target.position;
        targetPosition.z = transform.position.z;
        targetPosition.y = transform.position.y;
        transform.LookAt(targetPosition);
        _timer -= Time.deltaTime;
        // Since _timer starts at 0, the first shot fires on the first in-range frame; += cooldown
        // carries over any overshoot.
        if (_timer < 0) {
            Shoot();
            _timer += cooldown;
        }
    }

    private void Shoot() {
        Instantiate(shootSound, transform.position, Quaternion.identity);
        Instantiate(projectile, projectileStartPoint.position, projectileStartPoint.rotation);
    }
}
