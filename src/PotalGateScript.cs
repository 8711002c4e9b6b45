/*
 * Portal that loads another scene through GameManager. The player triggers it by pressing Talk
 * while inside the trigger, or just by entering the trigger when TouchIsTeleport is set.
 */
using UnityEngine;

public class PotalGateScript : MonoBehaviour
{
    [SerializeField] private int PotalNumber;

    [SerializeField] private bool TouchIsTeleport;

    private bool IsTalk;
    private bool IsTeleport;

    void Start()
    {
        
    }

    void Update()
    {
        if(IsTalk && Input.GetButtonDown("Talk"))
        {
            IsTeleport = true;
        }

        // IsTeleport stays set once raised. Each frame it requests the fade to black, and once
        // Fade_A reaches 1 it loads scene PotalNumber using LoadScene's numbering.
        if(IsTeleport)
        {
            GameManager.instance.FadeIn();
            if (GameManager.instance.Fade_A >= 1)
            {
                GameManager.instance.LoadScene(PotalNumber);
            }
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.tag == "Player")
        {
            IsTalk = true;
        }

        // With TouchIsTeleport, the player entering the trigger starts the teleport.
        if(TouchIsTeleport && collision.tag == "Player")
        {
            IsTeleport = true;
        }
    }
    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.tag == "Player")
        {
            IsTalk = false;
        }
    }
}
