/*
 * Runs the player's melee combo. A Fire1 press advances AttackStep and fires the matching animator
 * trigger, unless GameManager reports a talk or combo input is closed. Attack hit-tests the
 * current step's box and damages enemies. ableNextMotion and disableNextMotion open and close
 * combo input, and AttackReady resets the combo. Each step reads its own Attack entry for box,
 * damage and knockback, with the box mirrored when the sprite faces left.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One attack's settings: damage, a box offset and size relative to the attacker, and knockback.
/// PlayerAttack and EnemySet both use this type.
/// </summary>
[System.Serializable]
public class Attack
{
    [Header("Attack")]
    public float Damege;
    public Vector2 AttackPos;
    public Vector2 AttackSize;
    public Vector2 knockbackPower;

    

}
public class PlayerAttack : MonoBehaviour
{

    /// <summary>
    /// Closed on every press, so another step needs ableNextMotion or AttackReady first.
    /// </summary>
    bool ableInputNextMotion = true;
    /// <summary>
    /// 0 means no combo is running; a value of n selects AttackSetup[n-1].
    /// </summary>
    int AttackStep = 0;
    float AttackTimer;
    [HideInInspector]public bool IsAttack = false;

    [SerializeField] Attack[] AttackSetup;

    Animator PlayerAnimator;
    SpriteRenderer PlayerSprite;
    void Start()
    {
        PlayerAnimator = GetComponent<Animator>();
        PlayerSprite = GetComponent<SpriteRenderer>();
    }

    void Update()
    {
        if (GameManager.instance.IsTalk == false && Input.GetButtonDown("Fire1") && ableInputNextMotion == true)
        {
            InputAttack();
        }

        if (AttackStep > 0)
        {
            // Counts only while a combo is running, and AttackReady sets it back to 0.
            AttackTimer += Time.deltaTime;
        }
    }
    void InputAttack()
    {
        AttackStep+=1;

        ableInputNextMotion = false;

        // Past the last configured step, the counter still grows but no trigger fires. For
        // example, with 3 entries a fourth press makes AttackStep 4 and returns here.
        if (AttackStep > AttackSetup.Length)
        {
            return;
        }
        // Trigger names are built from the step, so step 2 fires Attack_2.
        PlayerAnimator.SetTrigger("Attack_" + AttackStep);

        GameManager.instance.playerState = "Attack";
    }

    void Attack()
    {
        Vector2 CheckPos;

        int index = AttackStep-1;
        // Facing left mirrors only the x offset. For example, AttackPos (1, 0.5) with the player
        // at x 5 checks x 4 when flipped and x 6 otherwise.
        if (PlayerSprite.flipX == true)
        {
            CheckPos = new Vector2(
           transform.position.x - AttackSetup[index].AttackPos.x,
          transform.position.y + AttackSetup[index].AttackPos.y);
        }
        else if (PlayerSprite.flipX == false)
        {
            CheckPos = new Vector2(
          transform.position.x+ AttackSetup[index].AttackPos.x,
         transform.position.y + AttackSetup[index].AttackPos.y);
        }
        else
        {
            return;
        }

        // Only layer 6 colliders are hit, and each one is expected to carry an EnemySet.
        Collider2D[] HitArray = Physics2D.OverlapBoxAll(
            CheckPos,
            AttackSetup[index].AttackSize,
            0,
            1<<6);

        Debug.Log("Enmies : " + HitArray.Length);
        for (int i = 0; i < HitArray.Length; ++i)
        {
            // An enemy left of the player gets the knockback x negated, so both sides are pushed
            // away. An enemy at exactly the player's x matches neither branch and takes no damage.
            if (HitArray[i].transform.position.x < transform.position.x)
            {
                HitArray[i].GetComponent<EnemySet>().TakeDamege(
                  AttackSetup[index].Damege, 
                  new Vector2(-AttackSetup[index].knockbackPower.x,
                  AttackSetup[index].knockbackPower.y));
            }

            if (HitArray[i].transform.position.x > transform.position.x)
            {
                HitArray[i].GetComponent<EnemySet>().TakeDamege(
                  AttackSetup[index].Damege,
                  AttackSetup[index].knockbackPower);
            }
        }

        IsAttack = true;
    }

    /// <summary>
    /// Ends the combo: clears the step and timer, reopens input, clears the hit flag and sets the
    /// shared player state back to Idle.
    /// </summary>
    void AttackReady()
    {
        AttackStep = 0;
        AttackTimer = 0;
        ableInputNextMotion = true;
        IsAttack = false;

        GameManager.instance.playerState = "Idle";
    }

    void ableNextMotion()
    {
        ableInputNextMotion = true;
    }
    void disableNextMotion()
    {
        ableInputNextMotion = false;
    }

    void OnDrawGizmos()
    {
        // Draws the current step's box only while a combo runs, red once Attack has hit-tested and
        // blue before that.
        if (AttackStep > 0)
        {
            int index = AttackStep-1;
            Vector2 CheckPos;
            if (PlayerSprite.flipX == true)
            {
               CheckPos = new Vector2(
               transform.position.x - AttackSetup[index].AttackPos.x, 
               transform.position.y + AttackSetup[index].AttackPos.y);
            }
            else if (PlayerSprite.flipX == false)
            {
               CheckPos = new Vector2(
               transform.position.x + AttackSetup[index].AttackPos.x,
               transform.position.y + AttackSetup[index].AttackPos.y);
            }
            else
            {
                return;
            }
            if (IsAttack == true)
            {
                Gizmos.color = Color.red;
            }
            else if (IsAttack == false)
            {
                Gizmos.color = Color.blue;
            }
           
            Gizmos.DrawWireCube(CheckPos, AttackSetup[index].AttackSize);

        }
    }
}
