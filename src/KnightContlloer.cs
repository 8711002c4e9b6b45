/*
 * Drives a four-hit attack combo on an Animator. Each Fire1 press fires the next Attack_n trigger.
 * The combo returns to the start if no press comes within the current animation state's length.
 */
using UnityEngine;

public class KnightContlloer : MonoBehaviour
{
    private Animator Ani;
    public float AniResetTime;
    private float Timer;
    private int AniNumber;

    public Attack[] AttackSet;

    void Start()
    {
        Ani= GetComponent<Animator>();
    }
    void Update()
    {
        if(Input.GetButtonDown("Fire1"))
        {
            Attack();
        }
        float length = Ani.GetCurrentAnimatorStateInfo(0).length;

        Debug.Log(length);

        // Each press resets Timer, so the combo drops only after a full state length passes with
        // no press.
        if (AniNumber > 0)
        {
            Timer += Time.deltaTime;
            if (Timer > length)
            {
                AniNumber = 0;
                Timer = 0f;
            }
        }
    }

    void Attack()
    {
        // After Attack_4 the count wraps: 4 > 3 resets it to 0, and the increment makes it 1.
        if (AniNumber > 3)
        {
            AniNumber = 0;
        }
        AniNumber++;
        Timer = 0f;
        Ani.SetTrigger("Attack_" + AniNumber);

    }
    private void OnDrawGizmos()
    {
        Gizmos.color = Color.red;
        if(AniNumber > 0)
        {
            // AniNumber runs 1 to 4, so Attack_n's box is AttackSet[n - 1].
            Gizmos.DrawWireCube(AttackSet[AniNumber - 1].AttackPos, AttackSet[AniNumber - 1].AttackSize);
        }
    }
}
