/*
 * Fires a projectile on Fire2 once more than CoolTime has passed. It spawns ShootObject at the Pos
 * offset and passes on damage, lifetime and a Direction velocity, mirrored in sign when the sprite
 * is flipped.
 */
using UnityEngine;

public class ShootAttack : MonoBehaviour
{
    [SerializeField] GameObject ShootObject;
    [SerializeField] float Damege;
    [SerializeField] float CoolTime;
    [SerializeField] float destroyTime;
    [SerializeField] Vector2 Pos;
    [SerializeField] Vector2 Direction;

    float Timer;
    float Facing;

    SpriteRenderer SPR;
    
    void Start()
    {
        SPR = GetComponent<SpriteRenderer>();
        // Starting at CoolTime makes the first shot available as soon as any frame time accrues,
        // since the check is strictly greater.
        Timer = CoolTime;
    }

    // Update is called once per frame
    void Update()
    {
        Facing = SPR.flipX == true ? -1f: 1;
        Timer += Time.deltaTime;
        if (Input.GetButtonDown("Fire2") && Timer > CoolTime)
        {
            GameObject Shot = Instantiate(ShootObject, (Vector2)transform.position + Pos, Quaternion.identity);
            Shot.GetComponent<ShootObject>().Damege = Damege;
            Shot.GetComponent<Rigidbody2D>().linearVelocity = Direction * Facing;
            Shot.GetComponent<ShootObject>().destroyTime = destroyTime;

            Timer = 0;
        }
    }
}
