/*
 * Treats a countdown as the player's life. time starts at Player_time, drains each frame while
 * IsGoTime is set, and is capped at Player_time. When it drops below zero it is pinned to 0 and
 * the player object is destroyed. Damage subtracts from the same time. The knockback overload also
 * blocks input through GameManager.IsTalk for DisableMoveTime of real time, and makes the player
 * invincible, shown at half alpha, for InvincibleTime.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class PlayerTimer : MonoBehaviour
{
    [Header("Time")]
    public float Player_time;
    [ReadOnly]
    public float time;
    [ReadOnly]
    public bool InvincibleState = false;

    [SerializeField] float InvincibleTime;
    [SerializeField] float DisableMoveTime;
    [SerializeField] public bool IsGoTime = true;
    float Sprite_A;
    SpriteRenderer PlayerSprite;
    Rigidbody2D PlayerRid;
    void Start()
    {
        time = Player_time;
        // This setting caps the frame rate for the whole application, not only for this object.
        Application.targetFrameRate = 60;

        PlayerRid = GetComponent<Rigidbody2D>();
        PlayerSprite = GetComponent<SpriteRenderer>();
    }
    void Update()
    {

        if (IsGoTime == true)
        {
            time -= Time.deltaTime;
        }
        if(time > Player_time)
        {
            time = Player_time;
        }
        if(time < 0)
        {
            time = 0;
            Dead();
        }
    }
    void LateUpdate()
    {
        if (InvincibleState == true)
        {
            Sprite_A = 0.5f;
        }
        if(InvincibleState == false)
        {
            Sprite_A = 1f;
        }
        PlayerSprite.color = new Color(1, 1, 1, Sprite_A);
    }
    void Dead()
    {
        Destroy(gameObject);
    }

    /// <summary>
    /// Skips the invincibility check and grants no invincibility or stun.
    /// </summary>
    public void TakeDamege(float Damege)
    {
        time -= Damege;
    }

    public void TakeDamege(float Damege, Vector2 knockbackPower)
    {
        // Returning here means overlapping contact damage costs time only once per invincibility
        // window.
        if (InvincibleState == true)
        {
            return;
        }
        time -= Damege;

        GameManager.instance.IsTalk = true;
        InvincibleState = true;
        StartCoroutine(AbleMove());
        StartCoroutine(DisableInvincibleState());

        PlayerRid.AddForce(knockbackPower, ForceMode2D.Impulse);
    }

    IEnumerator DisableInvincibleState()
    {
        yield return new WaitForSeconds(InvincibleTime);
        InvincibleState = false;
    }

    IEnumerator AbleMove()
    {
        yield return new WaitForSecondsRealtime(DisableMoveTime);
        GameManager.instance.IsTalk = false;
    }
}
