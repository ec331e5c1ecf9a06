/*
 * Runs an enemy that, once triggered, jumps toward its target's x side every jumpDelay seconds.
 * Each frame it checks the ground, adds gravity while airborne, and moves its controller.
 * Horizontal movement happens only in the air.
 */
using UnityEngine;

/// <summary>
/// Enemy that jumps toward its target at a fixed interval and falls with applied gravity.
/// </summary>
public class EnemyJumpBehaviour : EnemyBehaviour {
    private float _timer;
    public float jumpDelay = 3f;
    public bool triggered;
    public float jumpForce = 100f;
    private bool _grounded;
    public Transform groundedCheckStart;
    public Transform groundedCheckEnd;
    public LayerMask groundedLayer;
    public float verticalAcceleration;
    public float gravity;
    public float moveSpeed = 3f;
    public CharacterController controler;
    public Transform target;
    public GameObject jumpImpactSound;
    private float signum;

    public override void OnUpdate() {
    }

    public override void Trigger() {
        triggered = true;
    }

    public void Update() {
        if (!triggered) {
            return;
        }

        // _timer starts at 0, so the first jump comes on the first triggered frame.
        _timer -= Time.deltaTime;
        if (_timer <= 0) {
            Jump();
            // Adding rather than assigning keeps the overshoot: a timer at -0.02 becomes 2.98 with
            // jumpDelay 3.
            _timer += jumpDelay;
        }

        GroundedQuerey();
        AddGravity();
        Move();
    }

    private void GroundedQuerey() {
        if (Physics.Linecast(groundedCheckStart.position, groundedCheckEnd.position, groundedLayer)) {
            // The impact sound plays only on the frame the enemy changes from airborne to
            // grounded.
            if (!_grounded) {
                Instantiate(jumpImpactSound, transform.position, Quaternion.identity);
            }
            _grounded = true;
        }
        else {
            _grounded = false;
        }
    }

    private void AddGravity() {
        if (_grounded) {
            verticalAcceleration = Mathf.Clamp(verticalAcceleration, 0, 1000);
        }
        else {
            verticalAcceleration += gravity;
        }
    }

    private void Move() {
        Vector3 moveVector = Vector3.zero;
        if (!_grounded) {
            // Between jumps the enemy stands still horizontally, because x is set only while it is
            // not grounded.
            moveVector.x = signum * moveSpeed * Time.deltaTime;
        }
        moveVector.y = verticalAcceleration * Time.deltaTime;
        controler.Move(moveVector);
    }

    public void Jump() {
        // Direction is fixed at take-off as +1 or -1; Mathf.Sign returns 1 when both x values are
        // equal.
        signum = Mathf.Sign(target.transform.position.x - transform.position.x);
        verticalAcceleration = jumpForce;
    }
}
