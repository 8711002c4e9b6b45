/*
 * Scene-wide singleton that owns the dialogue and narration panels, the screen fade, the saved
 * countdown time and scene loading. Other scripts reach it through the static instance, which
 * Start assigns. Talk and ActiveNarration each advance a TalkDate one line per call and share the
 * IsTalk flag. Update moves the fade alpha toward black or clear every frame; callers use FadeIn
 * and then wait for Fade_A to reach 1. The player's PlayerTimer time is stored in PlayerPrefs
 * under "Time" before a scene loads and is restored one frame after start.
 */
using UnityEngine;
using TMPro;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
    public static GameManager instance;

    [Header("Talk UI")]
    public GameObject TalkUI;
    public Image PlayerImage;
    public Image NPCImage;
    public TextMeshProUGUI TalkText;


    /// <summary>
    /// Index of the next line Talk will show: 0 means no dialogue is open, and it equals
    /// talk.Length once the last line is on screen.
    /// </summary>
    [HideInInspector]public int TalkLine;
    private GameObject ScanObject;

    [Header("Narration UI")]
    [SerializeField] private GameObject NarrationUI;
    [SerializeField] private TextMeshProUGUI NarrationText;
    private bool IsNarration;

    /// <summary>
    /// Same role as TalkLine, for ActiveNarration.
    /// </summary>
    [HideInInspector]public int NarrationTalkLine;

    [HideInInspector]public bool IsTalk;


    public GameObject Player;

    [ReadOnly] public string playerState;

    [SerializeField]private Image FadeImage;
    [Header("Fade")]
    [SerializeField] private bool IsFade = true;
    [SerializeField] private float FadeSpeed = 1f;
    /// <summary>
    /// Alpha of the black FadeImage: 0 is clear, 1 is fully black.
    /// </summary>
    [HideInInspector]public float Fade_A;
    [SerializeField] public bool IsClear;

    [SerializeField] private GameObject[] MoveDirectionArrow;
    [SerializeField] private GameObject OpenCollider;

    public void Start()
    {
        if(instance == null)
        {
            // Only the first manager is kept; any later one destroys its own GameObject.
            instance = this;
        }
        else
        {
            Debug.LogWarning("씬에 두개 이상의 게임 매니저가 존재합니다!");
            Destroy(gameObject);
        }
        StartCoroutine(DeferredLoad());

        // With IsFade off, the scene starts fully black and Update fades it to clear.
        if(!IsFade)
        {
            Fade_A = 1f;
            FadeImage.color = new Color(0f, 0f, 0f, Fade_A);
        }
    }

    System.Collections.IEnumerator DeferredLoad()
    {
        yield return null; // Unity가 씬 초기화/비활성 복구를 마치도록 양보
        if (!Player)
        {
            var found = GameObject.FindWithTag("Player") ?? GameObject.Find("Player");
            if (found) Player = found;
        }
        LoadTime();
    }

    void Update()
    {
        // Alpha changes by 0.01 × FadeSpeed per second, so with FadeSpeed 100 a full fade takes
        // about one second. The bound is checked before the step, so Fade_A can end slightly above
        // 1 or below 0.
        if(IsFade && Fade_A <= 1)
        {
            Fade_A += 0.01f * FadeSpeed * Time.deltaTime;
        }

        if (!IsFade && Fade_A >= 0)
        {
            Fade_A -= 0.01f * FadeSpeed * Time.deltaTime;
        }


        FadeImage.color = new Color(0f, 0f, 0f , Fade_A);


        // While IsClear is set, the blocking collider is turned off and every direction arrow is
        // shown. This repeats on each frame.
        if(IsClear)
        {
            OpenCollider.SetActive(false);
            for(int i = 0; i < MoveDirectionArrow.Length; i++)
            {
                MoveDirectionArrow[i].SetActive(true);
            }
        }

    }

    public void OnButtonClicked()
    {
        Debug.Log("버튼 클릭");
        DeleteSaveTime();
    }

    public void Talk(GameObject ScanObj, TalkDate talkDate)
    {
        if (!talkDate.IsNPC && !IsTalk) //대화가 비활성화
        {
            Debug.Log("대화 활성화");
            IsTalk = true;
            ScanObject = ScanObj;
            TalkText.text = ScanObject.name;

            TalkUI.SetActive(true);
            TalkLine = talkDate.talk.Length;
            return;
        }
        else if (IsTalk && TalkLine == talkDate.talk.Length)
        {
            Debug.Log("대화 비활성화");

            IsTalk = false;
            TalkUI.SetActive(false);
            TalkLine = 0;
            return;
        }

        

        // TalkLine 0 marks the first line, so the panel is opened and IsTalk is set here.
        if (TalkLine == 0)
        {
            Debug.Log("대화 활성화");
            IsTalk = true;
            TalkText.text = talkDate.talk[TalkLine++];
            TalkUI.SetActive(true);
        }
        else
        {
            TalkText.text = talkDate.talk[TalkLine++];
        }
        
    }

    public void ActiveNarration(TalkDate NarrationTalkDate)
    {
        Debug.Log("나레이션 시작 전 : " + TalkLine);

        if (!IsNarration)
        {
            IsTalk = true;
            IsNarration = true;
            NarrationTalkLine = 0;
            NarrationText.text = NarrationTalkDate.talk[NarrationTalkLine++];
            NarrationUI.SetActive(true);
            return;
        }

        else if(IsNarration && NarrationTalkLine == NarrationTalkDate.talk.Length)
        {
            IsTalk = false;
            IsNarration = false;
            NarrationTalkLine = 0;
            NarrationUI.SetActive(false);
        }


        if (IsNarration)
        {
            NarrationText.text = NarrationTalkDate.talk[NarrationTalkLine++];
        }

        Debug.Log("나레이션 시작 후 : " + TalkLine);

    }
    /// <summary>
    /// Saves the timer before switching scenes. The tens digit picks the chapter and the units
    /// digit the part, so 23 loads "Chapter 2.3" and 0 loads "Test". Any other number loads nothing
    /// but still saves the timer.
    /// </summary>
    public void LoadScene(int SceneNumber)
    {
        SaveTime();
        switch (SceneNumber)
        {
            case 0:
                SceneManager.LoadScene("Test");
                break;
            case 11:
                SceneManager.LoadScene("Chapter 1.1");
                break;
            case 12:
                SceneManager.LoadScene("Chapter 1.2");
                break;
            case 13:
                SceneManager.LoadScene("Chapter 1.3");
                break;
            case 21:
                SceneManager.LoadScene("Chapter 2.1");
                break;
            case 22:
                SceneManager.LoadScene("Chapter 2.2");
                break;
            case 23:
                SceneManager.LoadScene("Chapter 2.3");
                break;

        }
    }
    /// <summary>
    /// SaveTime, LoadTime, DeleteSaveTime and StartChapter all work on the PlayerPrefs key "Time"
    /// and the Player's PlayerTimer.
    /// </summary>
    public void SaveTime()
    {
        float Time = Player.GetComponent<PlayerTimer>().time;
        PlayerPrefs.SetFloat("Time", Time);
        PlayerPrefs.Save();
        Debug.Log("SaveTime : " + Time);
    }
    public void LoadTime()
    {
        if (!Player) Player = GameObject.Find("Player");
        // A missing "Time" key yields the player's full Player_time.
        float Time = PlayerPrefs.GetFloat("Time", Player.GetComponent<PlayerTimer>().Player_time);
        Player.GetComponent<PlayerTimer>().time = Time;
    }
    public void DeleteSaveTime()
    {
        // Resets the countdown to the full Player_time, both in the running timer and in the saved
        // key.
        float Time = Player.GetComponent<PlayerTimer>().Player_time;
        Player.GetComponent<PlayerTimer>().time = Time;
        PlayerPrefs.SetFloat("Time", Time);
        PlayerPrefs.Save();
    }
    public void StartChapter()
    {
        // Writes the full time to the key without calling PlayerPrefs.Save and without changing
        // the running timer.
        PlayerPrefs.SetFloat("Time", Player.GetComponent<PlayerTimer>().Player_time);
    }

    /// <summary>
    /// FadeIn drives Fade_A toward 1 (black) and FadeOut toward 0.
    /// </summary>
    public void FadeIn()
    {
        IsFade = true;
    }
    public void FadeOut()
    {
        IsFade = false;
    }
}

/// <summary>
/// Marker attribute placed on inspector fields in these scripts; it holds no data.
/// </summary>
public class ReadOnlyAttribute : PropertyAttribute { }
