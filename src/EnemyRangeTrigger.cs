using UnityEngine;

/// <summary>
/// One-shot trigger that activates the host enemy's behaviour when a collider enters range.
/// </summary>
public class EnemyRangeTrigger : MonoBehaviour {
    public EnemyBehaviour enemyBehavior;

    private void Start() {
    }

    private void Update() {
    }

    private void OnTriggerEnter(Collider other) {
        // The target is assigned right after Trigger in the same call, so it is set before the
        // behaviour's next Update.
        enemyBehavior.Trigger();

        System.Type enemyType = enemyBehavior.GetType();
        // Exact type comparison: subclasses of these behaviours do not receive a target.
        if (enemyType == typeof(EnemyShooterBehaviour)) {
            ((EnemyShooterBehaviour)enemyBehavior).target = other.transform;
        }
        if (enemyType == typeof(EnemyJumpBehaviour)) {
            ((EnemyJumpBehaviour)enemyBehavior).target = other.transform;
        }

        // Deactivating the range trigger makes it one-shot.
        gameObject.SetActive(false);
    }
}
