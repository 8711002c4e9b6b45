/*
 * Moves the player with a 2D rigidbody. Update reads input, keeps a jump buffer and a coyote
 * window as countdown timers, and probes for ground. FixedUpdate turns the gap between target and
 * current x speed into a force, then jumps if both timers are still positive. LateUpdate writes
 * the shared GameManager player state, faces the sprite and sets animator flags and triggers. Jump
 * while holding down drops through a Platform-tagged collider for half a second. AbleAttack and
 * DisableAttack freeze horizontal input.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;


public class PlayerMovement : MonoBehaviour
{
    /// <summary>
    /// Forced to 0 during a talk or an attack, so FixedUpdate decelerates the player toward a stop.
    /// </summary>
    [HideInInspector] float InputX;
    [Header("Movement")]
    [SerializeField] float Speed;
    [SerializeField] float Acceleration;
    [SerializeField] float Decceleration;
    [SerializeField] float velPower;
    [Header("")]
    [SerializeField] float JumpPower;
    [Header("Check")]
    [SerializeField] float JumpCoyoteTime;
    [SerializeField] float JumpBufferTime;
    /// <summary>
    /// LastJumpTimer is the jump buffer: it is set to JumpBufferTime on a press and counts down on
    /// frames without one. LastGoundCheck is the coyote window: it is refilled while grounded and
    /// counts down in the air.
    /// </summary>
    float LastJumpTimer;
    float LastGoundCheck;
    bool IsFly;


    bool IsAttack;

    Rigidbody2D PlayerRigidbody;
    Collider2D PlayerCollider;
    SpriteRenderer PlayerSRT;
    Animator PlayerAni;
    void Start()
    {
        PlayerRigidbody = GetComponent<Rigidbody2D>();
        PlayerCollider = GetComponent<Collider2D>();
        PlayerAni = GetComponent<Animator>();
        PlayerSRT = GetComponent<SpriteRenderer>();
    }

    void Update()
    {
        // In this branch the jump buffer is neither refreshed nor counted down. A press made just
        // before stays positive, and Jump can still use it.
        if (GameManager.instance.IsTalk == true || IsAttack == true)
        {
            InputX = 0;
            
        }
        else
        {
            InputX = Input.GetAxisRaw("Horizontal");

            // Down plus Jump drops through a platform instead of buffering a jump.
            if (Input.GetButtonDown("Jump")
            && Input.GetAxisRaw("Vertical") == -1)
            {
                DropJump();
            }
            else if (Input.GetButtonDown("Jump"))
            {
                LastJumpTimer = JumpBufferTime;
            }
            else
            {
                LastJumpTimer -= Time.deltaTime;
            }
        }
        GroundCheck();
    }

    void FixedUpdate()
    {
        float TargetSpeed = InputX * Speed;
        float speedDif = TargetSpeed - PlayerRigidbody.linearVelocityX;

        // Acceleration applies while a direction is held; Decceleration applies when the target
        // speed is zero.
        float accelRate = Mathf.Abs(TargetSpeed) > 0.01f ? Acceleration : Decceleration;

        // For example, Speed 8, input 1, x velocity 2, Acceleration 5 and velPower 0.9 give a gap
        // of 6. 6×5 is 30, 30^0.9 is about 21.4, so the force is +21.4. Pow works on the absolute
        // value and the sign is reapplied afterwards.
        float movement = Mathf.Pow(Mathf.Abs(speedDif) * accelRate, velPower) * Mathf.Sign(speedDif);
        PlayerRigidbody.AddForce(movement * Vector2.right);

        Jump();
    }

    void LateUpdate()
    {
        // Runs every frame, so the state other scripts write, such as Attack or Talk, is replaced
        // here. Fly outranks Run and Idle.
        if (IsFly == true)
        {
            GameManager.instance.playerState = "Fly";
        }
        else if (InputX != 0 && IsFly == false)
        {
            GameManager.instance.playerState = "Run";
        }
        else if (InputX == 0 && IsFly == false)
        {
            GameManager.instance.playerState = "Idle";
        }


        // With zero input the sprite keeps its last facing.
        if (InputX > 0)
        {
            PlayerSRT.flipX = false;
        }

        if (InputX < 0)
        {
            PlayerSRT.flipX = true;
        }


        // Both checks run, and the off check comes second. With Speed 8, IsRun ends up true only
        // at 7.2 or faster while vertical velocity is exactly 0.
        if (Mathf.Abs(PlayerRigidbody.linearVelocityX) > 0 && PlayerRigidbody.linearVelocityY == 0)
        {
            PlayerAni.SetBool("IsRun", true);
        }
        if (Mathf.Abs(PlayerRigidbody.linearVelocityX) < (Speed * 0.9f) && PlayerRigidbody.linearVelocityY == 0)
        {
            PlayerAni.SetBool("IsRun", false);
        }

        if (IsFly == true)
        {
            PlayerAni.SetBool("IsFly", true);
        }
        else if (IsFly == false)
        {
            PlayerAni.SetBool("IsFly", false);
        }

        {
            // Any downward speed sets IsDrop and fires Drop Part 1; falling faster than 4 also
            // fires Drop Part 2.
            if (PlayerRigidbody.linearVelocityY < 0)
            {
                PlayerAni.SetBool("IsDrop", true);
                if (PlayerRigidbody.linearVelocityY < 0)
                {
                    PlayerAni.SetTrigger("Drop Part 1");
                }
                if (PlayerRigidbody.linearVelocityY < -4)
                {
                    PlayerAni.SetTrigger("Drop Part 2");
                }
            }
            else if (PlayerRigidbody.linearVelocityY >= 0)
            {
                PlayerAni.SetBool("IsDrop", false);
            }

            // Rising slower than 5 fires Jump Part 2, and rising slower than 2 also fires Jump
            // Part 3.
            if (PlayerRigidbody.linearVelocityY > 0)
            {
                if(PlayerRigidbody.linearVelocityY < 5)
                {
                    PlayerAni.SetTrigger("Jump Part 2");
                }
                if(PlayerRigidbody.linearVelocityY < 2 && PlayerRigidbody.linearVelocityY > 0)
                {
                    PlayerAni.SetTrigger("Jump Part 3");
                }
            }
        }
    }

    void DropJump()
    {
        Vector2 OverPos = transform.position;
        // The probe is a 0.1-tall box, 90% of the collider width, centred on the transform and
        // ignoring layer 3. Only the single collider OverlapBox returns is checked.
        Vector2 OverSize = new Vector2(PlayerCollider.bounds.size.x * 0.9f, 0.1f);

        Collider2D Platform = Physics2D.OverlapBox(OverPos, OverSize, 0, ~(1 << 3));

        if (Platform != null
            && Platform.CompareTag("Platform"))
        {
            Physics2D.IgnoreCollision(PlayerCollider, Platform, true);
            // The player collides with that platform again after 0.5 seconds of scaled time.
            StartCoroutine(EnableCollision(Platform, 0.5f));
        }
    }
    IEnumerator EnableCollision(Collider2D platform, float delay)
    {
        yield return new WaitForSeconds(delay);
        Physics2D.IgnoreCollision(PlayerCollider, platform, false);
    }


    void GroundCheck()
    {
        Vector2 OverPos = transform.position;
        Vector2 OverSize = new Vector2(PlayerCollider.bounds.size.x * 0.9f, 0.1f);

        Collider2D[] OverObject = Physics2D.OverlapBoxAll(OverPos, OverSize, 0, ~(1 << 3));
      
        Debug.Log(OverObject);

        bool isGround = false;
         // The player is grounded when the probe touches anything that is neither an NPC nor an
         // Enemy.
         foreach(Collider2D i in OverObject)
        {
            // A single qualifying collider is enough, and later ones cannot clear the flag.
            if (i.tag != "NPC" && i.tag != "Enemy")
            {
                isGround = true;
            }
        }

        if (isGround)
        {
            LastGoundCheck = JumpCoyoteTime;
            IsFly = false;
        }

        else
        {
            LastGoundCheck -= Time.deltaTime;
            IsFly = true;
        }
    }

    void Jump()
    {
        // Clearing both timers makes one press give one jump, an upward impulse of JumpPower.
        if (LastJumpTimer > 0 && LastGoundCheck > 0)
        {
            PlayerRigidbody.AddForceY(JumpPower, ForceMode2D.Impulse);

            LastGoundCheck = 0;
            LastJumpTimer = 0;
        }
    }

    void AbleAttack()
    {
        Debug.Log("Is Attack");
        // While set, Update stops reading movement and jump input.
        IsAttack = true;
    }

    void DisableAttack()
    {
        IsAttack = false;
    }

    private void OnDrawGizmos()
    {
        // Fetches components here because gizmos are also drawn in the editor, where Start has not
        // run.
        PlayerRigidbody = GetComponent<Rigidbody2D>();
        PlayerCollider = GetComponent<Collider2D>();

        Vector2 OverPos = transform.position;
        Vector2 OverSize = new Vector2(PlayerCollider.bounds.size.x * 0.9f, 0.0f);

        Gizmos.color = Color.red;
        Gizmos.DrawWireCube(OverPos, OverSize);
    }
}
