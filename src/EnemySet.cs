/*
 * Holds an enemy's HP and its contact attack. Each frame it destroys the enemy once HP reaches
 * zero. It also deals AttackSet damage and knockback to a Player-tagged layer 3 collider inside
 * its attack box, unless that player's PlayerTimer reports invincibility. A hit with knockback
 * starts a stun that EnemyMove reads through IsTakeDamege. Collisions with the player and with
 * other enemies are switched off.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemySet : MonoBehaviour
{
    public float HP;
    [SerializeField] bool IsAtttack = true;
    [ReadOnly]
    [SerializeField] public bool IsTakeDamege = false;
    [SerializeField] float DisableMoveTime;
    public Attack AttackSet;

    Rigidbody2D EnemyRig;

    private void Awake()
    {
        GameObject Player = GameObject.Find("Player");
        if(Player == null)
        {
            return;
        }
        else if (Player != null)
        {
            // Stops the player and this enemy from blocking each other, provided an object named
            // Player exists at Awake.
            Physics2D.IgnoreCollision(Player.GetComponent<Collider2D>(), GetComponent<Collider2D>(), true);
        }
    }
    void Start()
    {
        EnemyRig = GetComponent<Rigidbody2D>();
    }

    void Update()
    {
        if (HP <= 0)
        {
            // Destroy takes effect at the end of the frame, so the attack check below still runs
            // this frame.
            Destroy(gameObject);
        }
        Collider2D OverlapObj = Physics2D.OverlapBox((Vector2)transform.position + AttackSet.AttackPos, AttackSet.AttackSize, 0, 1 << 3);

        if (OverlapObj != null
            && OverlapObj.CompareTag("Player")
            && IsAtttack
            && OverlapObj.GetComponent<PlayerTimer>().InvincibleState == false)
        {
            OverlapObj.transform.GetComponent<PlayerTimer>().TakeDamege(AttackSet.Damege, AttackSet.knockbackPower);
        }

    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.transform.tag == "Enemy")
        {
            Physics2D.IgnoreCollision(GetComponent<Collider2D>(), collision.gameObject.GetComponent<Collider2D>(), true);
        }
    }

    /// <summary>
    /// Lowers HP only, with no stun or knockback; ShootObject projectiles use this overload.
    /// </summary>
    public void TakeDamege(float Damege)
    {
        HP -= Damege;
    }
    public void TakeDamege(float Damege, Vector2 knockbackPower)
    {
        HP -= Damege;
        // Stopping earlier coroutines restarts the stun window, so an older timer cannot end the
        // new stun early.
        StopAllCoroutines();
        StartCoroutine(DisAbleMove());
        EnemyRig.AddForce(knockbackPower, ForceMode2D.Impulse);
    }

    IEnumerator DisAbleMove()
    {
        // The flag rises one frame after the hit, and the wait uses unscaled time, so
        // Time.timeScale does not change the stun length.
        yield return null;
        IsTakeDamege = true;
        yield return new WaitForSecondsRealtime(DisableMoveTime);
        IsTakeDamege = false;
    }

    void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawWireCube((Vector2)transform.position + AttackSet.AttackPos, AttackSet.AttackSize);
    }
}
