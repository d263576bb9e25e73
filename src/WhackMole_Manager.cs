/*
 * Runs a whack-a-mole round. Cmd_GameStart charges coins and resets the level values. Update
 * advances GameState, and while playing it calls Cmd_TimeActionConfirm, which levels up when the
 * score reaches the target or ends the round when the timer runs out. Holes report points through
 * Cmd_GetScore, which scales them, keeps the total at zero or above and shows a popup. The
 * end-of-round states wait until every hole in EventManager.HoleList is hidden.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Round flow. GameState: 0 idle, 1 entering, 2 playing, 3 round over waiting for holes, 4
/// level-up waiting for holes, 5 upgrade choice. The timer and level checks pause in 4 and 5.
/// </summary>
public class WhackMole_Manager : MonoBehaviour
{
    [Header("弹出事件相关——————————————————")]
    [Tooltip("引用触发事件管理器")]
    public WhackMole_EventManager EventManager;
    [Tooltip("触发事件的基础时间周期")]
    public float EventTime_Base;
    [Tooltip("触发事件的最小时间周期")]
    public float EventTime_Min;
    [Tooltip("缩短速度的倍率")]
    public float EventTime_Rate;
    [Tooltip("触发事件的时间周期")]
    public float EventTime;
    [Tooltip("触发事件的计时器")]
    public float EventTimer;
    [Tooltip("每次触发的数量的基础值")]
    public int CreatCount_Base;
    [Tooltip("当前每次触发的数量")]
    public int CreatCount;
    [Tooltip("关卡的等级")]
    public int QuestLv;

    [Header("关卡时间相关——————————————————")]
    [Tooltip("关卡时间")]
    public float QuestTime;
    [Tooltip("关卡计时器")]
    public float QuestTimer;
    [Tooltip("触发时间")]
    public float ActiveTime;
    [Tooltip("最短触发时间")]
    public float ActiveTime_Min;
    [Tooltip("每级触发时间减值")]
    public float ActiveTime_Miuns;

    [Header("开始游戏相关——————————————————")]
    [Tooltip("游戏的状态")]
    public int GameState;
    [Tooltip("基本的目标分")]
    public int TheFinal_Base;
    [Tooltip("每级提升")]
    public int TheFinal_Rate;
    [Tooltip("当前目标分")]
    public int TheFinal;
    [Tooltip("当前得分")]
    public int NowScore;
    [Tooltip("每次得分")]
    public int GetScore;
    [Tooltip("得分倍率")]
    public float ScoreRate;

    [Header("关卡界面动画相关————————————————")]
    [Tooltip("关卡界面动画")]
    public Animator GearAnimator;
    public AudioClip Coin_Audio;
    public AudioClip LvUp_Audio;
    public AudioClip Enter_Audio;
    public bool EnterActive;
    [Tooltip("全局货币消耗动画状态机")]
    public Animator GlobalCoinAnimator;
    public Text GlobalCoin_Word;

    [Header("得分事件相关————————————")]
    [Tooltip("得分动画状态机")]
    public Animator GetScoreAnimator;
    [Tooltip("单次得分显示")]
    public Text GetScore_Show;
    public Vector2 GetScore_OriginalPoint;
    public float MoveDis;

    [Tooltip("得分音效")]
    public AudioClip GetScore_Audio;
    [Tooltip("掉分音效")]
    public AudioClip LostScore_Audio;
    // Use this for initialization
    void Start()
    {
        GameState = 0;
    }

    // Update is called once per frame
    void Update()
    {
        switch (GameState)
        {
            case 0:
                // EnterActive makes the enter sound play only once. It is shared with state 1 and
                // cleared only when the gear reaches its enlarge state.
                if (GearAnimator.GetCurrentAnimatorStateInfo(0).IsName("场景_缩放_普通")&& !EnterActive)
                {
                    EnterActive = true;
                    Sound_Manager.SeUnit.PlayOneShot(Enter_Audio);
                }
                break;
            case 1://进入队列
                if (GearAnimator.GetCurrentAnimatorStateInfo(0).IsName("场景_缩放"))
                {
                    if (GearAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 0.25f && !EnterActive)
                    {
                        EnterActive = true;
                        Sound_Manager.SeUnit.PlayOneShot(Enter_Audio);
                    }
                }
                if (GearAnimator.GetCurrentAnimatorStateInfo(0).IsName("场景_放大"))
                {
                    EnterActive = false;
                    GameState = 2;
                }
                break;
            case 2:
                Cmd_TimeActionConfirm();
                break;
            case 3://回合结束
            case 4://升级
                // The round closes, or the level-up choice (state 5) opens, only after every hole
                // is fully hidden (state 4).
                bool FinalTime = true;
                // An empty hole list counts as all hidden, so the state changes on the next frame.
                foreach (var v in EventManager.HoleList)
                {
                    if (v.Active_Type != 4)
                    {
                        FinalTime = false;
                        break;
                    }
                }
                // State 4 must be tested first, because in state 3 the same all-hidden result
                // closes the gear and returns to idle instead.
                if (FinalTime && GameState == 4)
                {
                    GameState = 5;
                }
                else if (FinalTime)
                {
                    GearAnimator.SetBool("Active", false);
                    GameState = 0;
                }
                break;
            case 5:
                break;
        }
    }

    public void Cmd_GameStart()
    {
        // Only idle accepts a start, so pressing again mid-round does nothing.
        if (GameState > 0)
        {
            return;
        }
        // Without a QuestData_Calculator the round is free. With one, it needs more than 100
        // coins; exactly 100 returns without starting.
        if(QuestData_Calculator.Instance != null)
        {
            if (QuestData_Calculator.Instance.Coin > 100)
            {
                QuestData_Calculator.Instance.Coin -= 100;
                GlobalCoin_Word.text = "-100";
                GlobalCoinAnimator.Play("表现");
            }
            else
            {
                return;
            }
        }
        
        QuestTimer = 0;
        NowScore = 0;
        TheFinal = TheFinal_Base;
        EventTime = EventTime_Base;
        CreatCount = CreatCount_Base;
        QuestLv = 1;
        GameState = 1;
        WhackMole_LvUpManager.Instance.Cmd_ResetLvUpInfo();
        Sound_Manager.SeUnit.PlayOneShot(Coin_Audio);
        EventManager.Cmd_RefreshAllEvent();
        GearAnimator.SetBool("Active", true);
    }

    /// <summary>
    /// Runs every playing frame. The level-up check comes first and zeroes QuestTimer, so the
    /// timeout below cannot fire in that same frame unless QuestTime is zero or less.
    /// </summary>
    public void Cmd_TimeActionConfirm()
    {
        QuestTimer += Time.deltaTime;
        if (NowScore >= TheFinal)
        {
            QuestLv++;
            if(QuestData_Calculator.Instance != null)
            {
                // Every tenth level (10, 20, ...) refunds 100 coins, and only when the calculator
                // exists.
                if (QuestLv % 10 == 0)
                {
                    QuestData_Calculator.Instance.Coin += 100;
                    GlobalCoin_Word.text = "100";
                    GlobalCoinAnimator.Play("表现");
                }
            }
            NowScore = 0;
            // Example: TheFinal_Base 10, TheFinal_Rate 5, QuestLv 3 gives 10 + 2 × 5 = 20, and the
            // score restarts from 0.
            TheFinal = TheFinal_Base + (QuestLv-1) * TheFinal_Rate;
            // Example: EventTime_Base 2, EventTime_Rate 0.1, QuestLv 3 gives 2 × 0.7 = 1.4. Once
            // the result falls below EventTime_Min it is clamped there, and each such level adds
            // one to CreatCount, up to 9.
            EventTime = EventTime_Base * (1 - QuestLv * EventTime_Rate);
            if (EventTime < EventTime_Min)
            {
                EventTime = EventTime_Min;
                CreatCount++;
                if (CreatCount > 9)
                {
                    CreatCount = 9;
                }           
            }
            QuestTimer = 0;
            EventManager.Cmd_ActiveTimeConfirm();
            GameState = 4;
            Sound_Manager.SeUnit.PlayOneShot(LvUp_Audio);
        }
        if (QuestTimer >= QuestTime)
        {
            QuestTimer = 0;
            EventManager.Cmd_ActiveTimeConfirm();
            WhackMole_LvUpManager.Instance.Cmd_ResetLvUpInfo();
            GameState = 3;
        }
    }

    /// <summary>
    /// Scales the points by 1 + ScoreRate. Mathf.RoundToInt sends halves to the even integer:
    /// ExtraScore 1 with ScoreRate 1.5 gives 2.5, which rounds to 2.
    /// </summary>
    public void Cmd_GetScore(int ExtraScore)
    {
        int x = Mathf.RoundToInt(ExtraScore * (1 + ScoreRate));
        NowScore += x;
        if(NowScore < 0)
        {
            NowScore = 0;
        }
        // The popup moves right by one MoveDis per digit of the new total, so a total of 120
        // shifts it by 3 × MoveDis.
        int y = NowScore.ToString().Length;
        Vector2 v = GetScore_OriginalPoint;
        v.x += MoveDis * y;
        GetScore_Show.transform.GetComponent<RectTransform>().anchoredPosition = v;
        // A result of 0 leaves the previous popup text and plays no sound, but the popup animation
        // still runs.
        if(x > 0)
        {
            GetScore_Show.text = "+" + x.ToString() + "!";
            Sound_Manager.SeUnit.PlayOneShot(GetScore_Audio);
        }
        else if(x < 0)
        {
            GetScore_Show.text = x.ToString() + "!";
            Sound_Manager.SeUnit.PlayOneShot(LostScore_Audio);
        }

        GetScoreAnimator.Play("得分_触发");
    }
}
