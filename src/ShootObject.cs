using UnityEngine;

public class ShootObject : MonoBehaviour
{
    [HideInInspector] public float Damege;
    [HideInInspector] public float destroyTime;

    float Timer;
    // Start is called once before the first execution of Update after the MonoBehaviour is created
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        Timer += Time.deltaTime;
        // The projectile lives for destroyTime seconds.
        if (Timer > destroyTime)
        {
            Destroy(gameObject);
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // The projectile is not removed on hit, so it can damage several enemies while it lives.
        if (collision.tag == "Enemy")
        {
            collision.GetComponent<EnemySet>().TakeDamege(Damege);
        }
    }
}
