/*
 * Runs a ground enemy that does nothing until Trigger is called, then each frame probes for ground
 * below and an obstacle ahead, reverses when blocked, and moves its CharacterController forward
 * with accumulated vertical speed. Update drives OnUpdate itself.
 */
using UnityEngine;

/// <summary>
/// Ground-bound enemy that runs forward and turns around when it hits an obstacle ahead.
/// </summary>
public class EnemeyRunnerBehaviour : EnemyBehaviour {
    public bool triggerd;
    public Transform groundedCheckStart;
    public Transform groundedCheckEnd;
    public Transform obstacleCheckStart;
    public Transform obstacleCheckEnd;
    public LayerMask groundedLayer;
    public CharacterController controler;
    public float gravity = -1f;
    private bool _grounded;
    public float verticalAcceleration;
    public float moveSpeed = 500f;

    public void Start() {
        // With detectCollisions off, other rigidbodies and controllers do not collide with this
        // controller.
        controler.detectCollisions = false;
    }

    public void Update() {
        OnUpdate();
    }

    public override void OnUpdate() {
        if (!triggerd) {
            return;
        }
        GroundedQuerey();
        CheckForObstacle();
        AddGravity();
        Move();
    }

    public override void Trigger() {
        triggerd = true;
    }

    private void GroundedQuerey() {
        if (Physics.Linecast(groundedCheckStart.position, groundedCheckEnd.position, groundedLayer)) {
            _grounded = true;
        }
        else {
            _grounded = false;
        }
    }

    private void CheckForObstacle() {
        if (Physics.Linecast(obstacleCheckStart.position, obstacleCheckEnd.position, groundedLayer)) {
            Turn();
        }
    }

    private void AddGravity() {
        if (_grounded) {
            // Landing drops any downward speed to 0 but keeps an upward value.
            verticalAcceleration = Mathf.Clamp(verticalAcceleration, 0, 1000);
        }
        else {
            // Gravity is added once per frame, not per second: with gravity -1, ten airborne
            // frames give -10, a fall of 10 units per second.
            verticalAcceleration += gravity;
        }
    }

    private void Move() {
        Vector3 moveVector = Vector3.zero;
        moveVector = transform.forward * Time.deltaTime * moveSpeed;
        moveVector.y = verticalAcceleration * Time.deltaTime;
        controler.Move(moveVector);
    }

    private void Turn() {
        // Looking at a point behind the object turns it 180 degrees, so it runs back the way it
        // came.
        transform.LookAt(transform.position - transform.forward);
    }
}
