/*
 * Stops the player's countdown by clearing PlayerTimer.IsGoTime when a Player-tagged collider
 * enters this trigger.
 */
using UnityEngine;

public class GoalGate : MonoBehaviour
{
    void Start()
    {
        
    }

    
    void Update()
    {
        
    }

    
    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Player")
        {
            collision.GetComponent<PlayerTimer>().IsGoTime = false;
        }
    }
}
