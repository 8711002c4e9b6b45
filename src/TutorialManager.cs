/*
 * Runs a four-step tutorial: run both ways, jump, hit a training dummy and talk to the NPC. Each
 * step plays the NPC's lines through YongLady.TalkToMe, then a narration through
 * GameManager.ActiveNarration, then waits for the action. Clearing each of the first three steps
 * advances TutorialStep. Per-step Start, TextEnd and NarrationEnd flags keep these phases in order
 * across frames, and ActionTimer is shared by the run, jump and ending checks. When all four steps
 * are done, the NPC's closing lines play, the screen fades to black, the NPC is swapped for the
 * note, and the player is moved. After a short hold, the note's arrow appears.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class TutorialManager : MonoBehaviour
{
    /// <summary>
    /// Step one does not begin until this inspector flag is on.
    /// </summary>
    [SerializeField] private bool PlayerWakeup;

    [Header("Clear Conditions")]
    [SerializeField]public bool IsClear;
    [SerializeField] private TalkDate TutorialClearTalkDete;
    bool ClearTalkStart;
    bool ClearSwapEnd;
    public Transform PlayerPoint;
    bool ClearHoldEnd;



    [Header("")]
    [SerializeField] public bool IsRun;
    private bool StepOneStart;
    private bool StepOneTextEnd;
    public TalkDate StepOneNPCTalkDate;
    [SerializeField] public TalkDate StepOneNarration;
    private bool StepOneNarrationEnd;
    [SerializeField] private TextMeshProUGUI RunClearText;

    /// <summary>
    /// Each direction must be run for more than RunnigTime seconds.
    /// </summary>
    [SerializeField, ReadOnly]private bool IsRunToRight;
    [SerializeField, ReadOnly]private bool IsRunToLeft;
    [SerializeField] private float RunnigTime;

    [Header("")]
    [SerializeField] public bool IsJump;
    private bool StepTwoStart;
    private bool StepTwoTextEnd;
    public TalkDate StepTwoNPCTalkDate;
    [SerializeField] public TalkDate StepTwoNarration;
    private bool StepTwoNarrationEnd;
    [SerializeField] private TextMeshProUGUI JumpClearText;

    [Header("")]
    [SerializeField] public bool IsAttack;
    private bool StepThreeStart;
    private bool StepThreeTextEnd;
    public TalkDate StepThreeNPCTalkDate;
    [SerializeField] public TalkDate StepThreeNarration;
    private bool StepThreeNarrationEnd;
    [SerializeField] private TextMeshProUGUI AttackClearText;
    [SerializeField] private GameObject TrainingDall;
    [SerializeField] private GameObject TrainingDallArrow;

    [Header("")]
    [SerializeField] public bool IsTalk;
    private bool StepFourStart;
    private bool StepFourTextEnd;
    public TalkDate StepFourNPCTalkDate;
    [SerializeField] public TalkDate StepFourNarration;
    private bool StepFourNarrationEnd;
    [SerializeField] private TextMeshProUGUI TalkClearText;

    [SerializeField, ReadOnly] private int TutorialStep;

    [Header("Tutorial NPC")]
    [SerializeField] private GameObject YoungLady;
    [SerializeField] private GameObject FlyNote;

    [Header("Player")]
    [SerializeField] private GameObject Player;

    private Rigidbody2D PlayerRigidbody;
    /// <summary>
    /// Used for run duration, jump detection, the two-second wait in black and the two-second hold
    /// at the end.
    /// </summary>
    private float ActionTimer;
    
    void Start()
    {
        TutorialStep = 1;
        PlayerRigidbody = Player.GetComponent<Rigidbody2D>();
        // Lets the player pass through the training dummy.
        Physics2D.IgnoreCollision(TrainingDall.GetComponent<Collider2D>(), Player.GetComponent<Collider2D>(), true);

        ClearTalkStart = false;
        // Talking to the NPC stays off until step four's narration ends.
        YoungLady.GetComponent<YongLady>().ableTalk = false;
    }
    void Update()
    {

        #region 이벤트 함수 정의
        // Local clear routines: each sets its step flag and destroys that step's instruction text.
        // JumpClear and AttackClear also advance TutorialStep, while the run check sets step 2
        // itself.
        void RunClear()
        {
            IsRun = true;
            Destroy(RunClearText);
        }
        void JumpClear()
        {
            IsJump = true;
            Destroy(JumpClearText);
            TutorialStep = 3;
            Debug.Log("Jump Clear");
        }

        void AttackClear()
        {
            IsAttack = true;
            Destroy(AttackClearText);
            TutorialStep = 4;
            Debug.Log("Attack Clear");
            TrainingDallArrow.SetActive(false);
        }
        void TalkClear()
        {
            IsTalk = true;
            Destroy(TalkClearText);
        }
        #endregion

        #region 1단계
        // Step one's dialogue: the first frame after PlayerWakeup starts the NPC's lines without a
        // key press, and later Talk presses advance them. The dialogue counts as finished when
        // GameManager.TalkLine reads 0 right after a press, which is the value GameManager.Talk
        // leaves after closing a dialogue.
        if(TutorialStep == 1 && PlayerWakeup && !StepOneTextEnd)
        {
            if (StepOneStart && Input.GetButtonDown("Talk"))
            {
                YoungLady.GetComponent<YongLady>().TalkToMe();
                if (GameManager.instance.TalkLine == 0)
                {
                    StepOneTextEnd = true;
                }
            }
            else if (!StepOneStart)
            {
                YoungLady.GetComponent<YongLady>().talkDate = StepOneNPCTalkDate;
                YoungLady.GetComponent<YongLady>().TalkToMe();
                StepOneStart = true;
            }
        }

        if(StepOneTextEnd && !StepOneNarrationEnd)
        {
            if(GameManager.instance.NarrationTalkLine == 0)
            {
                GameManager.instance.ActiveNarration(StepOneNarration);
            }
            else if(Input.GetButtonDown("Talk") && GameManager.instance.NarrationTalkLine == StepOneNarration.talk.Length)
            {
                GameManager.instance.ActiveNarration(StepOneNarration);
                StepOneNarrationEnd = true;
            }
            else if(Input.GetButtonDown("Talk"))
            {
                GameManager.instance.ActiveNarration(StepOneNarration);
            }
        }

        // The run check applies only while playerState is "Run". Moving right adds time until it
        // passes RunnigTime, so a value of 1.5 needs more than 1.5 seconds of running right; then
        // that direction is done and the timer resets. Until step two's dialogue ends, a frame
        // with zero horizontal velocity resets the timer, so each run must be unbroken. A change
        // of direction without such a frame carries the time over.
        if(StepOneNarrationEnd && GameManager.instance.playerState == "Run")
        {
            if(PlayerRigidbody.linearVelocityX > 0)
            {
                if (!IsRunToRight)
                {
                    ActionTimer += Time.deltaTime;
                }

                if (ActionTimer > RunnigTime)
                {
                    IsRunToRight = true;
                    ActionTimer = 0f;
                }

            }
            else if (PlayerRigidbody.linearVelocityX < 0)
            {
                if (!IsRunToLeft)
                {
                    ActionTimer += Time.deltaTime;
                }

                if (ActionTimer > RunnigTime)
                {
                    IsRunToLeft = true;
                    ActionTimer = 0f;
                }


            }
            else if (!StepTwoTextEnd)
            {
                ActionTimer = 0;
            }

            // Once both directions are done, the step clears; the StepTwoStart test stops this
            // from repeating after step two's dialogue begins.
            if (IsRunToRight && IsRunToLeft && !StepTwoStart)
            {
                RunClear();
                TutorialStep = 2;
            }
        }
        #endregion
        
        #region 2단계
        // Steps two to four repeat step one's dialogue-then-narration pattern with their own
        // TalkDate assets, and each starts as soon as TutorialStep reaches it.
        if (TutorialStep == 2 && !StepTwoTextEnd)
        {
            if (StepTwoStart && Input.GetButtonDown("Talk"))
            {
                YoungLady.GetComponent<YongLady>().TalkToMe();
                if (GameManager.instance.TalkLine == 0)
                {
                    StepTwoTextEnd = true;
                }
            }
            else if (!StepTwoStart)
            {
                YoungLady.GetComponent<YongLady>().talkDate = StepTwoNPCTalkDate;
                YoungLady.GetComponent<YongLady>().TalkToMe();
                StepTwoStart = true;
            }
        }

        if (StepTwoTextEnd && !StepTwoNarrationEnd)
        {
            if (GameManager.instance.NarrationTalkLine == 0)
            {
                GameManager.instance.ActiveNarration(StepTwoNarration);
            }
            else if (Input.GetButtonDown("Talk") && GameManager.instance.NarrationTalkLine == StepTwoNarration.talk.Length)
            {
                GameManager.instance.ActiveNarration(StepTwoNarration);
                StepTwoNarrationEnd = true;
            }
            else if (Input.GetButtonDown("Talk"))
            {
                GameManager.instance.ActiveNarration(StepTwoNarration);
            }
        }
        // The jump check is active from the run clear until step three's dialogue ends, and it
        // does not wait for step two's dialogue or narration. Any frame in the "Fly" state leaves
        // ActionTimer positive, and the first later frame in another state calls JumpClear, so a
        // jump counts on landing. Before step three, each non-Fly frame resets the timer, so only
        // a flight followed by a landing triggers the clear.
        if(IsRun && !StepThreeTextEnd)
        {
            if(GameManager.instance.playerState == "Fly")
            {
                ActionTimer = Time.deltaTime;
            }

            if(GameManager.instance.playerState != "Fly")
            {
                if(ActionTimer  > 0)
                {
                    JumpClear();
                }

                if (TutorialStep < 3)
                {
                    ActionTimer = 0;
                }
            }
        }
        #endregion

        #region 3단계
        if (TutorialStep == 3 && !StepThreeTextEnd)
        {
            if (StepThreeStart && Input.GetButtonDown("Talk"))
            {
                YoungLady.GetComponent<YongLady>().TalkToMe();
                if (GameManager.instance.TalkLine == 0)
                {
                    StepThreeTextEnd = true;
                }
            }
            else if (!StepThreeStart)
            {
                YoungLady.GetComponent<YongLady>().talkDate = StepThreeNPCTalkDate;
                YoungLady.GetComponent<YongLady>().TalkToMe();
                StepThreeStart = true;
            }
        }

        // At the end of step three's narration, the training dummy and its arrow appear.
        if (StepThreeTextEnd && !StepThreeNarrationEnd)
        {
            if (GameManager.instance.NarrationTalkLine == 0)
            {
                GameManager.instance.ActiveNarration(StepThreeNarration);
            }
            else if (Input.GetButtonDown("Talk") && GameManager.instance.NarrationTalkLine == StepThreeNarration.talk.Length)
            {
                GameManager.instance.ActiveNarration(StepThreeNarration);
                StepThreeNarrationEnd = true;
                TrainingDall.SetActive(true);
                TrainingDallArrow.SetActive(true);
            }
            else if (Input.GetButtonDown("Talk"))
            {
                GameManager.instance.ActiveNarration(StepThreeNarration);
            }
        }
        // The attack counts once the dummy's EnemySet HP is at or below 100 after the narration.
        // StepFourStart keeps this from repeating once step four's dialogue begins.
        if (IsJump && StepThreeNarrationEnd && !StepFourStart && TrainingDall.GetComponent<EnemySet>().HP <= 100)
        {
            AttackClear();
        }
        #endregion

        #region 4단계
        if (TutorialStep == 4 && !StepFourTextEnd)
        {
            if (StepFourStart && Input.GetButtonDown("Talk"))
            {
                YoungLady.GetComponent<YongLady>().TalkToMe();
                if (GameManager.instance.TalkLine == 0)
                {
                    StepFourTextEnd = true;
                }
            }
            else if (!StepFourStart)
            {
                YoungLady.GetComponent<YongLady>().talkDate = StepFourNPCTalkDate;
                YoungLady.GetComponent<YongLady>().TalkToMe();
                StepFourStart = true;
            }
        }

        if (StepFourTextEnd && !StepFourNarrationEnd)
        {
            if (GameManager.instance.NarrationTalkLine == 0)
            {
                GameManager.instance.ActiveNarration(StepFourNarration);
            }
            else if (Input.GetButtonDown("Talk") && GameManager.instance.NarrationTalkLine == StepFourNarration.talk.Length)
            {
                GameManager.instance.ActiveNarration(StepFourNarration);
                StepFourNarrationEnd = true;
                // Talking to the NPC becomes possible only after this narration.
                YoungLady.GetComponent<YongLady>().ableTalk = true;
            }
            else if (Input.GetButtonDown("Talk"))
            {
                GameManager.instance.ActiveNarration(StepFourNarration);
            }
        }

        // Step four clears on a Talk press while YongLady.IsTalk is true. TalkClear sets IsTalk
        // first, so this runs only once, and then TalkToMe is called.
        if (StepFourNarrationEnd && !IsTalk && Input.GetButtonDown("Talk") && YoungLady.GetComponent<YongLady>().IsTalk)
        {
            TalkClear();
            YoungLady.GetComponent<YongLady>().TalkToMe();
        }
        #endregion

        #region 종료단계
        // IsClear can also be set directly in the inspector, which skips the steps.
        if(IsJump && IsRun && IsAttack && IsTalk)
        {
            IsClear = true;
        }

        // Ending: the first frame plays the closing TalkDate. From the next frame on, once
        // GameManager.TalkLine is back to 0, the fade to black starts and talking to the NPC is
        // turned off.
        if(IsClear && !ClearTalkStart)
        {
            ClearTalkStart = true;
            YoungLady.GetComponent<YongLady>().talkDate = TutorialClearTalkDete;
            YoungLady.GetComponent<YongLady>().TalkToMe();
        }
        else if (ClearTalkStart)
        {
            if (GameManager.instance.TalkLine == 0 && !ClearSwapEnd)
            {
                GameManager.instance.FadeIn();
                YoungLady.GetComponent<YongLady>().ableTalk = false;
            }

            // After the screen is fully black, two more seconds pass. Then the player moves to
            // PlayerPoint, the note takes the NPC's place and position, and the screen fades back.
            if (GameManager.instance.Fade_A >= 1f && !ClearSwapEnd)
            {
                ActionTimer += Time.deltaTime;
                if(ActionTimer >= 2f)
                {
                    ClearSwapEnd = true;
                    Player.transform.position = PlayerPoint.position;
                    FlyNote.transform.position = YoungLady.transform.position;
                    YoungLady.SetActive(false);
                    FlyNote.SetActive(true);
                    GameManager.instance.FadeOut();
                    ActionTimer = 0;
                }
            }

            // For two seconds after the swap, GameManager.IsTalk is forced on each frame. After
            // that it is forced off and the note's arrow is shown, repeated on every frame.
            if (ClearSwapEnd)
            {
                if(!ClearHoldEnd)
                {
                    GameManager.instance.IsTalk = true;
                    ActionTimer += Time.deltaTime;
                    if(ActionTimer > 2f)
                    {
                        ClearHoldEnd = true;
                    }
                }
                else if(ClearHoldEnd)
                {
                    GameManager.instance.IsTalk = false;
                    FlyNote.GetComponent<Note>().ActiveArrow();
                }
            }
        }
        #endregion
    }
}
