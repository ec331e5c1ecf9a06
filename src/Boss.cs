/*
 * Runs one boss that is driven either by input or by a simple AI, and shows its health on a slider
 * and its three cooldowns as image fill amounts. Each frame while alive, Update counts the bullet
 * and two minion timers down toward zero, then hands control to AIBehavoiur or reads axes and
 * buttons itself; an action fires only when its timer is exactly zero, and firing resets that
 * timer to its cooldown. ApplyDamage lowers hitpoints, and at zero or below Death freezes the
 * boss, deactivates Enemy-tagged objects and chains two three-second coroutines: explosion and
 * model hidden, then treasure shown.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Boss enemy, either AI or input controlled.
/// Fires bullets and spawns minions, each with a cooldown shown in the UI.
/// </summary>

public class Boss : MonoBehaviour {
    public Slider slider;
    public float maxHitpoints = 1000f;
    public float currentHitpoints = 1000f;

    public Vector3 moveVector;
    public Rigidbody rigi;
    public float moveSpeed = 10f;

    public string horizontalAxis;
    public string verticalAxis;
    public string horizontalAxis_alt;
    public string verticalAxis_alt;
    public string shootInput;
    public string spawnMinon1;
    public string spawnMinon2;

    public float bulletCollDown = 2f;
    public GameObject bullet;
    public GameObject minion1;
    public GameObject minion2;
    private float _bulletTimer;
    private float _minion1Timer;
    private float _minion2Timer;
    public Transform bulletStartPoint;
    public Transform foreWardTransform;
    public Image bulletImage;
    public Image minion1Image;
    public Image minion2Image;
    public float minion1Cooldown = 3f;
    public float minion2Cooldown = 5f;

    public Animator animator;
    public bool isDead;
    public GameObject bossExplosion;
    public GameObject model;
    public GameObject trasure;

    public bool aiControlled;
    public List<Transform> flyPoints;
    public Transform currentTransform;
    private float _durationTimer;
    public float patrollDuration = 2f;
    public GameObject deathSound;
    public GameObject hittedSound;
    public GameObject shotSound;

    private void OnEnable() {
        slider.maxValue = maxHitpoints;
        slider.value = currentHitpoints;
    }

    private void Update() {
        if (isDead) {
            moveVector = Vector3.zero;
            rigi.velocity = moveVector;
            return;
        }

        // Update cooldown UI regardless of control mode.
        slider.value = currentHitpoints;

        // Clamping at 0 makes the timers land on exactly 0, which the == 0f checks below depend
        // on.
        _bulletTimer = Mathf.Clamp(_bulletTimer - Time.deltaTime, 0f, 1000f);
        // Fill rises from 0 to 1 as the timer drains; with bulletCollDown 2 and 0.5 s left, fill
        // is 1 - 0.25 = 0.75.
        bulletImage.fillAmount = 1f - (_bulletTimer / bulletCollDown);
        _minion1Timer = Mathf.Clamp(_minion1Timer - Time.deltaTime, 0f, 1000f);
        minion1Image.fillAmount = 1f - (_minion1Timer / minion1Cooldown);
        _minion2Timer = Mathf.Clamp(_minion2Timer - Time.deltaTime, 0f, 1000f);
        minion2Image.fillAmount = 1f - (_minion2Timer / minion2Cooldown);

        // Cleared before both branches so the AI and input paths each start from zero movement.
        moveVector = Vector3.zero;

        if (aiControlled) {
            AIBehavoiur();
            return;
        }

        moveVector.x = Input.GetAxis(horizontalAxis) + Input.GetAxis(horizontalAxis_alt);
        // The two vertical axes are combined with opposite signs, so the primary axis is inverted
        // relative to the alternate one.
        moveVector.y = -Input.GetAxis(verticalAxis) + Input.GetAxis(verticalAxis_alt);

        // Facing changes only with horizontal input, so the boss keeps its last facing while idle
        // or moving purely vertically; the look point keeps the current height so it turns only
        // around the up axis.
        if (moveVector.x != 0) {
            Vector3 lookAt = transform.position + moveVector;
            lookAt.y = transform.position.y;
            transform.LookAt(lookAt, Vector3.up);
        }

        // Normalizing keeps diagonal speed equal to moveSpeed: (1,1) becomes length 1, giving 10
        // rather than about 14.1; a zero vector stays zero.
        moveVector.Normalize();
        moveVector *= moveSpeed;
        rigi.velocity = moveVector;

        // GetButtonDown fires once per press, and the zero check drops presses made during the
        // cooldown.
        if (Input.GetButtonDown(shootInput) && _bulletTimer == 0f) {
            Shoot();
            _bulletTimer = bulletCollDown;
        }
        if (Input.GetButtonDown(spawnMinon1) && _minion1Timer == 0f) {
            SpawnMinion1();
            _minion1Timer = minion1Cooldown;
        }
        if (Input.GetButtonDown(spawnMinon2) && _minion2Timer == 0f) {
            SpawnMinion2();
            _minion2Timer = minion2Cooldown;
        }
    }

    /// <summary>
    /// Damage is subtracted even after death, so hitpoints can go below zero; Death's own guard
    /// stops the sequence from restarting.
    /// </summary>
    public void ApplyDamage(float damage) {
        currentHitpoints -= damage;
        slider.value = currentHitpoints;
        Instantiate(hittedSound, transform.position, Quaternion.identity);
        if (currentHitpoints <= 0f) {
            Death();
        }
    }

    private void Death() {
        if (isDead) {
            return;
        }
        animator.SetBool("Death", true);
        isDead = true;
        // Only active objects are found, so minions that are already inactive are untouched.
        GameObject[] minions = GameObject.FindGameObjectsWithTag("Enemy");
        foreach (GameObject minion in minions) {
            minion.SetActive(false);
        }
        StartCoroutine(BossExplosion());
    }

    private void Shoot() {
        Instantiate(shotSound, bulletStartPoint.position, bulletStartPoint.rotation);
        Instantiate(bullet, bulletStartPoint.position, bulletStartPoint.rotation);
    }

    private void SpawnMinion1() {
        animator.SetTrigger("Attack");
        Instantiate(minion1, bulletStartPoint.position, bulletStartPoint.rotation);
    }

    private void SpawnMinion2() {
        animator.SetTrigger("Attack");
        Instantiate(minion2, bulletStartPoint.position, foreWardTransform.rotation);
    }

    /// <summary>
    /// The treasure appears six seconds after death: three here, then three more in ShowTreasure.
    /// </summary>
    private IEnumerator BossExplosion() {
        yield return new WaitForSeconds(3f);
        Instantiate(bossExplosion, transform.position, Quaternion.identity);
        Instantiate(deathSound, transform.position, Quaternion.identity);
        model.SetActive(false);
        StartCoroutine(ShowTreasure());
    }

    private IEnumerator ShowTreasure() {
        yield return new WaitForSeconds(3f);
        trasure.SetActive(true);
    }

    private void AIBehavoiur() {
        if (isDead) {
            return;
        }

        // Update has already decremented the timers this frame, so the AI attacks as soon as each
        // cooldown runs out.
        if (_bulletTimer == 0f) {
            Shoot();
            _bulletTimer = bulletCollDown;
        }
        if (_minion1Timer == 0f) {
            SpawnMinion1();
            _minion1Timer = minion1Cooldown;
        }
        if (_minion2Timer == 0f) {
            SpawnMinion2();
            _minion2Timer = minion2Cooldown;
        }

        // Update state
        _durationTimer = Mathf.Clamp(_durationTimer - Time.deltaTime, 0f, patrollDuration);
        // _durationTimer starts at 0, so the first AI frame picks a fly point before the distance
        // check reads currentTransform.
        if (_durationTimer <= 0f) {
            SetTargetPoint();
        }

        // Move state
        if (Vector3.Distance(currentTransform.position, transform.position) > 0.1f) {
            // While farther than 0.1 units, the boss flies straight at the point at moveSpeed;
            // once inside that radius it holds still until the next point is chosen.
            moveVector = currentTransform.position - transform.position;
            moveVector.Normalize();
            moveVector *= moveSpeed;
        }
        else {
            moveVector = Vector3.zero;
        }

        rigi.velocity = moveVector;

        if (moveVector.x != 0) {
            Vector3 lookAt = transform.position + moveVector;
            lookAt.y = transform.position.y;
            transform.LookAt(lookAt, Vector3.up);
        }
    }

    private void SetTargetPoint() {
        // The int overload of Random.Range excludes the upper bound, giving an index from 0 to
        // Count - 1; the same point can be picked twice in a row.
        int randomPoint = Random.Range(0, flyPoints.Count);
        currentTransform = flyPoints[randomPoint];
        _durationTimer = patrollDuration;
    }
}
