/*
 * Runs a player character through three states (idle, jump and fall), whose enter, update and exit
 * handlers are registered on a StateSystem and handle walking, jumping, double jumping, shooting
 * and state changes. Each frame Update first waits out startDelay. It then runs the current
 * state's update, or zeroes movement while blockInput is set. Next it checks for ground, applies
 * gravity into verticalAcceleration, copies that into _moveVector.y, moves the CharacterController
 * and decays knockback. ApplyDamage and GetStunned take hits from outside; a stun lasts
 * stunnedTime through a coroutine, during which the model flickers and damage is ignored.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerController : MonoBehaviour
{
    public GameObject jumpSound;
    public GameObject shootSound;
    public GameObject deathSound;
    public GameObject hittedSound;
    /// <summary>
    /// Horizontal speed at full axis input, in units per second, since Update scales the whole move
    /// vector by Time.deltaTime.
    /// </summary>
    public float moveSpeed = 1f;
    /// <summary>
    /// Added to verticalAcceleration once per airborne frame without time scaling: at 60 frames per
    /// second the default -0.1 changes it by -6 each second.
    /// </summary>
    public float gravity = -0.1f;
    /// <summary>
    /// AddJumpForce sets vertical speed to this value outright, so a double jump does not add to
    /// any upward speed left over.
    /// </summary>
    public float jumpForce = 10f;
    public float stunnedTime = 0.5f;
    public float maxknockBack = 1f;
    /// <summary>
    /// Set again on entering idle and cleared by the second jump in the air, which allows one extra
    /// jump per airtime.
    /// </summary>
    public bool canDoubleJump = true;
    public float maxHitPoints;
    /// <summary>
    /// Lowered by ApplyDamage and refilled to maxHitPoints by Respawn; reaching zero or less
    /// triggers Death.
    /// </summary>
    public float currentHitPoints;
    private StateSystem _stateSystem;
    private State _idle;
    private State _jump;
    private State _fall;
    //move vector holt die Bewegung des Spielers
    public Vector3 _moveVector;
    //vert acceleration bestimmt z.B. sturzgeschwindigkeit*       
    public float verticalAcceleration;
    //Stunned, beschreibt das der Spieler einen Schaden bekommen hat
    private bool _stunned;
    //Character controller läd sich im "Start"
    private CharacterController _controller;
    //Eingabe
    [Header("Input")]
    public string horizontalAxis;
    public string jumpInput;
    public string shootInput;
    //Bodencheck
    public LayerMask groundedLayer;
    /// <summary>
    /// Recomputed by GroundedQuerey after the state update in each frame, so the states always read
    /// the result of the previous frame.
    /// </summary>
    public bool _grounded;
    public Transform groundedCheckStart;
    public Transform groundedCheckEnd;
    public Transform groundedCheckStart2;
    public Transform groundedCheckEnd2;
    public Transform groundedCheckStart3;
    public Transform groundedCheckEnd3;
    public GameObject model;
    public GameObject projectile;
    public Transform projectileStartPoint;
    //ob der Spiele gerade gesprungen ist
    private bool _jumped;
    public Rigidbody rigi;
    public Renderer modeldRenderer;
    private Color _startColor;
    /// <summary>
    /// Signed horizontal speed used instead of input while stunned; UpdateKnockBack moves it toward
    /// zero by one unit per second.
    /// </summary>
    public float currentKnockBack;
    /// <summary>
    /// Seconds at the start during which Update does nothing at all, not even gravity or movement.
    /// </summary>
    public float startDelay = 0.25f;
    public Animator animator;
    public bool blockInput;
    public GameObject lightObject;

    #region StateMachine

    /// <summary>
    /// Init enters idle right away and calls Enteridle, which already uses the animator, so
    /// animator must be assigned before Start runs.
    /// </summary>
    private void InitStateSystem()
    {
        _stateSystem = new StateSystem();

        _idle = new State();
        _jump = new State();
        _fall = new State();

        _idle.onEnter += Enteridle;
        _idle.onUpdate += UpdateIdle;
        _idle.onExit += ExitIdle;

        _jump.onEnter += EnterJump;
        _jump.onUpdate += UpdateJump;
        _jump.onExit += ExitJump;

        _fall.onEnter += EnterFall;
        _fall.onUpdate += UpdateFall;
        _fall.onExit += ExitFall;


        _stateSystem.Init(_idle);
    }

    #endregion
    private void Start()
    {
        //Charactercontroller wird im programmcode gesucht
        _controller = GetComponent<CharacterController>();
        InitStateSystem();
        _startColor = modeldRenderer.material.color;
    }
    private void Update()
    {
        // Counts down and stops at zero; the frame that reaches zero already goes on with the rest
        // of Update.
        startDelay -= Time.deltaTime;
        if (startDelay < 0f)
        {
            startDelay = 0f;
        }
        if (startDelay > 0f)
        {
            return;
        }

        if (!blockInput)
        {
            _stateSystem.Update();
        }
        else
        {
            // States are skipped while input is blocked, so horizontal motion is cleared here and
            // the idle animation is forced.
            _moveVector = Vector3.zero;
            animator.SetBool("Walk", false);
            animator.SetBool("Idle", true);
        }

        // Order matters: gravity needs the fresh ground result, and _moveVector.y is then
        // overwritten from verticalAcceleration, so any y a state wrote is discarded.
        GroundedQuerey();
        AddGravity();
        _moveVector.y = verticalAcceleration;
        //Bewegungsvector wird dem charactercontroller übergeben
        _controller.Move(_moveVector * Time.deltaTime);
        // Runs after the move, so the knockback just used is reduced only from the next frame on.
        UpdateKnockBack();
    }

    private void FixedUpdate()
    {

    }

    #region StateMethods
    private void Enteridle()
    {
        // Landing or starting in idle restores the double jump.
        canDoubleJump = true;
        UpdateWalkAnimation();
    }
    private void UpdateIdle()
    {
        HorizonalMovement();

        // The jump test comes first, so pressing jump on the frame the ground disappears still
        // counts as a ground jump and keeps the double jump.
        if (Input.GetButtonDown(jumpInput))
        {
            AddJumpForce();
            _stateSystem.ChangeState(_jump);
        }
        else if (!_grounded)
        {
            // Walking off a ledge turns idle into a fall, so only the double jump is left in the air.
            _stateSystem.ChangeState(_fall);
        }

        // Shooting is checked after any state change and still fires in the same frame.
        if (Input.GetButtonDown(shootInput))
        {
            Shoot();
        }
    }
    private void ExitIdle()
    {
        UpdateWalkAnimation();
    }

    private void EnterJump()
    {
        animator.SetBool("Jump", true);
    }
    private void UpdateJump()
    {
        HorizonalMovement();

        if (Input.GetButtonDown(shootInput))
        {
            Shoot();
        }

        // ChangeState to the same state runs ExitJump and then EnterJump, which turns the Jump
        // animator flag off and on again.
        if (Input.GetButtonDown(jumpInput) && canDoubleJump)
        {
            canDoubleJump = false;
            AddJumpForce();
            _stateSystem.ChangeState(_jump);
        }

        // With jumpForce 10 and gravity -0.1, vertical speed first drops below zero on the 101st
        // airborne frame and the state becomes fall.
        if (verticalAcceleration < 0)
        {
            _stateSystem.ChangeState(_fall);
        }
    }
    private void ExitJump()
    {
        animator.SetBool("Jump", false);
    }

    private void EnterFall()
    {
        animator.SetBool("Fall", true);
    }
    private void UpdateFall()
    {
        HorizonalMovement();

        if (Input.GetButtonDown(shootInput))
        {
            Shoot();
        }

        // Only one air jump: canDoubleJump stays false until idle is entered again.
        if (Input.GetButtonDown(jumpInput) && canDoubleJump)
        {
            canDoubleJump = false;
            AddJumpForce();
            _stateSystem.ChangeState(_jump);
        }

        // Tested after the jump input, so if both happen in one frame the state ends in idle while
        // the jump's upward speed remains.
        if (_grounded)
        {
            _stateSystem.ChangeState(_idle);
        }
    }
    private void ExitFall()
    {
        animator.SetBool("Fall", false);
    }
    #endregion

    /// <summary>
    /// Shared by all three states. The walk animation is set from the previous frame's
    /// _moveVector.x before it is recomputed below.
    /// </summary>
    private void HorizonalMovement()
    {
        UpdateWalkAnimation();
        Vector3 movement = Vector3.zero;

        if (_stunned)
        {
            Flicker();
            // While stunned the horizontal speed is the knockback value alone, and the facing stays
            // unchanged.
            _moveVector.x = currentKnockBack;
            return;
        }

        //Bewegung        
        if (!blockInput)
            movement.x = Input.GetAxis(horizontalAxis) * moveSpeed;

        _moveVector.x = movement.x;

        //Richtung
        if (_moveVector.x == 0)
        {
            return;
        }

        // The look target differs from the model only along x, so the model turns to face either
        // +x or -x.
        model.transform.LookAt(model.transform.position + new Vector3(_moveVector.x, 0, 0));
    }

    /// <summary>
    /// The character counts as grounded if any of the three line casts hits groundedLayer; all six
    /// check transforms must be assigned.
    /// </summary>
    private void GroundedQuerey()
    {
        _grounded = false;
        if (Physics.Linecast(groundedCheckStart.position, groundedCheckEnd.position, groundedLayer))
        {
            _grounded = true;
        }
        if (Physics.Linecast(groundedCheckStart2.position, groundedCheckEnd2.position, groundedLayer))
        {
            _grounded = true;
        }
        if (Physics.Linecast(groundedCheckStart3.position, groundedCheckEnd3.position, groundedLayer))
        {
            _grounded = true;
        }
    }

    private void AddGravity()
    {
        if (_grounded)
        {
            // On the ground vertical speed is only raised to Game.groundedFallSpeed when it is
            // lower; upward speed from a jump is kept so the jump frame can leave the ground.
            verticalAcceleration = Mathf.Clamp(verticalAcceleration, Game.groundedFallSpeed, 1000);
        }
        else
        {
            verticalAcceleration += gravity;
        }
        // Game.maxFallSpeed is the lower limit on vertical speed, whether grounded or not.
        verticalAcceleration = Mathf.Clamp(verticalAcceleration, Game.maxFallSpeed, 1000);
    }

    private void AddJumpForce()
    {
        Instantiate(jumpSound, transform.position, Quaternion.identity);
        verticalAcceleration = 0;
        verticalAcceleration += jumpForce;
    }

    private void Shoot()
    {
        Instantiate(shootSound, transform.position, Quaternion.identity);
        // The projectile takes the start point's rotation, and Projectile flies along its own
        // forward axis.
        Instantiate(projectile, projectileStartPoint.transform.position, projectileStartPoint.transform.rotation);
    }
    /// <summary>
    /// Ignored during an active stun or on an inactive object, where StartCoroutine cannot run. The
    /// magnitude of the knockback is also added as upward speed: a projectile hit of 7.5 lifts the
    /// player by 7.5.
    /// </summary>
    public void GetStunned(float knockBack)
    {
        if (_stunned) 
        {
            return;
        }

        if (!gameObject.activeInHierarchy)
        {
            return;
        }

        currentKnockBack = knockBack;
        verticalAcceleration += Mathf.Abs(knockBack);
        _stunned = true;
        StartCoroutine(StunCorroutine());
    }
    public void ApplyDamage(float damage)
    {
        // Hits during a stun deal no damage. Projectile calls this before GetStunned, so one hit
        // deals damage and then opens the stun window.
        if (_stunned)
        {
            return;
        }

        Instantiate(hittedSound, transform.position, Quaternion.identity);
        currentHitPoints -= damage;

        if (currentHitPoints <= 0)
        {
            Death();
        }
    }

    private void Death()
    {
        // The light is unparented first so that deactivating the player does not also deactivate
        // it.
        lightObject.transform.parent = null;
        Instantiate(deathSound, transform.position, Quaternion.identity);
        gameObject.SetActive(false);
        Game.instance.PlayerDeath();
    }

    /// <summary>
    /// Resets only hit points and the stun flag; it neither reactivates the object nor moves it.
    /// </summary>
    public void Respawn()
    {
        currentHitPoints = maxHitPoints;
        _stunned = false;      
    }

    IEnumerator StunCorroutine()
    {
        yield return new WaitForSeconds(stunnedTime);
        _stunned = false;
        // Flicker may have left the renderer off, so it is switched back on when the stun ends.
        modeldRenderer.enabled = true;
    }
    private void Flicker()
    {
        // PingPong rises from 0 to 1 in 0.1 s and falls back in 0.1 s, so the model alternates 0.1
        // s visible and 0.1 s hidden.
        float val = Mathf.PingPong(Time.time * 10, 1);
        if (val < 0.5)
        {
            modeldRenderer.enabled = true;
        }
        else
        {
            modeldRenderer.enabled = false;
        }        

    }
    /// <summary>
    /// The clamps stop the value at zero instead of letting it cross over. A knockback of 7.5 would
    /// take 7.5 s to fade, but it only drives movement while stunned.
    /// </summary>
    private void UpdateKnockBack()
    {
        if (currentKnockBack < 0)
        {
            currentKnockBack = Mathf.Clamp(currentKnockBack + Time.deltaTime, -1000, 0);            
        }

        if (currentKnockBack > 0)
        {
            currentKnockBack = Mathf.Clamp(currentKnockBack - Time.deltaTime, 0, 1000);
        }
    }

    private void UpdateWalkAnimation()
    {
        if (_moveVector.x == 0)
        {
            animator.SetBool("Idle", true);
            animator.SetBool("Walk", false);
        }
        else
        {
            animator.SetBool("Idle", false);
            animator.SetBool("Walk", true);
        }
    }
}
