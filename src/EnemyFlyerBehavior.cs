/*
 * Once triggered, moves its CharacterController along its forward direction every frame, with no
 * gravity and no turning.
 */
using UnityEngine;

/// <summary>
/// Simple flyer enemy. Flies forward at fixed speed after being triggered.
/// </summary>
public class EnemyFlyerBehavior : EnemyBehaviour {
    public bool triggerd;
    public float moveSpeed;
    public CharacterController controler;

    public override void Trigger() {
        triggerd = true;
    }

    public void Update() {
        OnUpdate();
    }

    public override void OnUpdate() {
        if (!triggerd) {
            return;
        }
        Move();
    }

    private void Move() {
        Vector3 moveVector = Vector3.zero;
        // Scaling by deltaTime makes moveSpeed a rate in units per second.
        moveVector = transform.forward * Time.deltaTime * moveSpeed;
        controler.Move(moveVector);
    }

    private void Turn() {
        transform.LookAt(transform.position - transform.forward);
    }
}
