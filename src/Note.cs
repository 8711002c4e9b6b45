/*
 * Readable note that starts a narration when the player presses Talk inside its trigger. The
 * trigger callbacks set IsReady, which gates the input and fades the key prompt in or out. After
 * the note is read, it sets GameManager.IsClear on every frame. TutorialManager shows its arrow
 * through ActiveArrow.
 */
using UnityEngine;

public class Note : MonoBehaviour
{
    [SerializeField] GameObject Arrow;
    [ReadOnly]private bool IsReady;
    [SerializeField] SpriteRenderer KeySprite;
    float A;
    [SerializeField] private TalkDate NarraitionDate;
    [ReadOnly] private bool IsReading;

    private void Start()
    {
        Arrow.SetActive(false);
    }
    void Update()
    {
        if (IsReady && Input.GetButtonDown("Talk"))
        {
            TalkToNarraition();
            // IsReading is never cleared here, so the clear flag stays raised.
            IsReading = true;
        }

        if (IsReading)
        {
            GameManager.instance.IsClear = true;
        }

        // Alpha steps by 0.05 per frame rather than per second, so a full fade takes 20 frames.
        if (IsReady && A < 1)
        {
            A += 0.05f;
        }
        else if (!IsReady && A > 0)
        {
            A -= 0.05f;
        }

        KeySprite.color = new Color(1, 1, 1, A);
    }
    public void TalkToNarraition()
    {
        Debug.Log("상호작용 진행");
        GameManager.instance.ActiveNarration(NarraitionDate);
        GameManager.instance.playerState = "Talk";
    }
    public void ActiveArrow()
    {
        Arrow.SetActive(true);
    }
    public void DeactiveArrow()
    {
        Arrow.SetActive(false);
    }
    private void OnTriggerStay2D(Collider2D collision)
    {
        Debug.Log("상호작용 가능");
        if (collision.tag == "Player")
        {
            IsReady = true;
        }
    }
    private void OnTriggerExit2D(Collider2D collision)
    {
        Debug.Log("상호작용 불가능");
        if (collision.tag == "Player")
        {
            IsReady = false;
        }
    }
}
