/*
 * Makes an enemy wander. After a random wait it picks a direction of −1, 0 or 1 and walks at
 * MoveSpeed, and it turns away from whatever its wall box touches. Update works out the needed
 * velocity change each frame, FixedUpdate applies it as an impulse, and LateUpdate flips the
 * sprite to match. EnemySet's IsTakeDamege flag stops both the calculation and the push while the
 * enemy is stunned.
 */
using UnityEngine;

/// <summary>
/// Inclusive bounds for a random float, used here for the wait between direction choices.
/// </summary>
[System.Serializable]
public class MinMaxFloat
{
    public float Min;
    public float Max;
}
public class EnemyMove : MonoBehaviour
{
    [SerializeField] Vector2 PlayerRangePos;
    [SerializeField] Vector2 PlayerRangeSize;

    [SerializeField] Vector2 WallRangePos;
    [SerializeField] Vector2 WallRangeSize;

    [SerializeField] float MoveSpeed;
    /// <summary>
    /// Walking direction: 1 moves right and flips the sprite, −1 moves left and unflips it, and 0
    /// stands still and leaves the sprite as it was.
    /// </summary>
    int XHender;
    float Xspeed;

    [SerializeField] MinMaxFloat MoveDelayTime;
    float DelayTime;
    float MoveSelectTimer;


    Rigidbody2D rb;
    SpriteRenderer SPR;
    /// <summary>
    /// Starts true, so the first Move draws a delay and a direction before any timer expires.
    /// </summary>
    bool IsNewSelect = true;

    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        SPR = GetComponent<SpriteRenderer>();
    }

    void Update()
    {
        IsPlayerInRange();

        MoveSelectTimer += Time.deltaTime;
        // DetectWall runs before Move, so on a frame that picks a new direction, the random pick
        // replaces any turn DetectWall made.
        if (MoveSelectTimer > DelayTime)
        {
            IsNewSelect = true;
            MoveSelectTimer = 0;
        }

        DetectWall();
        Move();
    }

    void FixedUpdate()
    {
        if (GetComponent<EnemySet>().IsTakeDamege == true)
        {
            return;
        }
        else
        {
            // Xspeed is the target speed minus the current velocity. Applied as an impulse, it
            // cancels the difference in one step for a unit-mass body, so it is used once until
            // Update works it out again. Nothing is pushed while the damage stun is active.
            rb.AddForce(Vector2.right * Xspeed, ForceMode2D.Impulse);
            Xspeed = 0;
        }
    }
    void LateUpdate()
    {
        if (XHender == 1)
        {
            SPR.flipX = true;
        }
        if (XHender == -1)
        {
            SPR.flipX = false;
        }
    }
    void DetectWall()
    {
        Collider2D OverlapWall = Physics2D.OverlapBox(
            (Vector2)transform.position + WallRangePos,
            WallRangeSize,
            0,
            ~(1 << 6));

        // The probe ignores layer 6 and returns a single collider. A Player hit causes no turn.
        // Otherwise the enemy heads away from the hit: a collider to its left sets direction 1,
        // one to its right sets −1, and one at the same x changes nothing.
        if (OverlapWall)
        {
            if (OverlapWall.transform.tag == "Player")
            {
                return;
            }

            if (OverlapWall.transform.position.x < transform.position.x)
            {
                SPR.flipX = true;
                XHender = 1;
            }

            if (OverlapWall.transform.position.x > transform.position.x)
            {
                SPR.flipX = false;
                XHender = -1;
            }
        }
    }

    void Move()
    {
        if (IsNewSelect)
        {
            // The float Random.Range includes its maximum, so the wait runs from Min to Max.
            DelayTime = UnityEngine.Random.Range(MoveDelayTime.Min, MoveDelayTime.Max);
            XHender = UnityEngine.Random.Range(-1, 2);


            IsNewSelect = false;
        }

        if (GetComponent<EnemySet>().IsTakeDamege == false)
        {
            // For example, direction 1, MoveSpeed 3 and a current x velocity of 1 give an Xspeed
            // of 2.
            Xspeed = (XHender * MoveSpeed) - rb.linearVelocityX;
        }
    }

    void IsPlayerInRange()
    {
        // Only writes a log line when a Player-tagged collider is in the range box. Movement does
        // not read this.
        Collider2D[] RangeObjects = Physics2D.OverlapBoxAll((Vector2)transform.position + PlayerRangePos, PlayerRangeSize, 0);

        foreach (Collider2D Obj in RangeObjects)
        {
            if (Obj.CompareTag("Player"))
            {
                Debug.Log("Player 발견");
            }
        }
    }

    void OnDrawGizmos()
    {
        Gizmos.color = Color.blue;
        Gizmos.DrawWireCube((Vector2)transform.position + WallRangePos, WallRangeSize);
    }
}
