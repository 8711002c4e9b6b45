/*
 * An NPC that fades its talk prompt in while the player stands in its trigger and out after they
 * leave. It starts a GameManager conversation with its talkDate and portrait. Talking needs the
 * Talk button and the F key both pressed this frame, the player in range, and ableTalk set.
 */
using UnityEngine;

public class YongLady : MonoBehaviour
{
    [SerializeField] private Collider2D PlayerCollider;
    Collider2D YongLadyCollider;
    [SerializeField] private Sprite TalkButtonImage;

    [SerializeField] SpriteRenderer YongLadySprite;
    [SerializeField] public bool ableTalk = true;

    [SerializeField] public TalkDate talkDate;
    [SerializeField] private Sprite NPCSprite;

    float A;
    /// <summary>
    /// Means the player is in range, separate from GameManager.IsTalk.
    /// </summary>
    [HideInInspector]public bool IsTalk = false;
    void Start()
    {
        YongLadyCollider = GetComponent<CapsuleCollider2D>();
        Physics2D.IgnoreCollision(PlayerCollider, YongLadyCollider, true);

        YongLadySprite.sprite = TalkButtonImage;
    }


    void Update()
    {
        if (Input.GetButtonDown("Talk") && IsTalk == true && Input.GetKeyDown(KeyCode.F) && ableTalk == true)
        {
            TalkToMe();
        }

        // Alpha moves 0.05 per frame, so a full fade takes about 20 frames and depends on frame
        // rate, not time.
        if (IsTalk == true && A < 1)
        {
            A += 0.05f;
        }
        else if(IsTalk == false && A > 0)
        {
            A -= 0.05f;
        }

        YongLadySprite.color = new Color(1, 1, 1, A);
    }

    public void TalkToMe()
    {
        Debug.Log("상호작용 진행");
        GameManager.instance.Talk(gameObject, talkDate);
        GameManager.instance.NPCImage.sprite = NPCSprite;
        GameManager.instance.playerState = "Talk";
    }
    void OnTriggerStay2D(Collider2D collision)
    {
        Debug.Log("상호작용 가능");
        if (collision.tag == "Player")
        {
            IsTalk = true;
        }
    }
    void OnTriggerExit2D(Collider2D collision)
    {
        Debug.Log("상호작용 불가능");
        if (collision.tag == "Player")
        {
            IsTalk = false;
        }
    }
}
