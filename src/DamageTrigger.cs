using UnityEngine;

/// <summary>
/// Hazard trigger. Deals damage and applies knockback in the direction away from this object.
/// </summary>
public class DamageTrigger : MonoBehaviour {
    public float damage = 30f;
    public float knockBackForce = 10f;

    private void OnTriggerEnter(Collider other) {
        Debug.Log(other);
        PlayerController player = other.GetComponent<PlayerController>();
        if (player) {
            player.ApplyDamage(damage);
            // Pushes away from the hazard: a player left of it gets -knockBackForce. Mathf.Sign(0)
            // is 1, so equal x pushes right.
            float knockBack = Mathf.Sign(player.transform.position.x - transform.position.x) * knockBackForce;
            player.GetStunned(knockBack);
        }
    }
}
