/*
 * Runs the Rogue layer loop as a state machine on LayerStatus, stepped every frame by
 * Cmd_BasicLogic. State 0 plays until the layer score reaches QuestTarget. State 1 sends all
 * guests away and zooms the camera in, then tries the transmitter's draft. A successful draft goes
 * to state 2 to wait for a pick; with nothing to offer it goes straight to state 3. State 3 sets
 * the next target, refreshes upgrade displays, zooms out and returns to 0. Score arrives through
 * Cmd_RogueMode_GetScore, and RogueData is read from the transmitter singleton in Awake.
 */
using UnityEngine;

public class RogueMode_Manager : MonoBehaviour
{
    public static RogueMode_Manager Instance;
    public RogueMode_DataTransmitter RogueData;

    [Header("得分相关————————————————")]
    [Tooltip("目标分数基础值")]
    public int QuestTarget_Base;
    [Tooltip("目标分数每层增加值")]
    public int QuestTarget_LayerRate;
    [Tooltip("目标分数")]
    public int QuestTarget;
    [Tooltip("当前分数")]
    public int NowTarget;
    [Tooltip("当前层数")]
    public int NowLayer;
    [Tooltip("层数通过状态")]
    public int LayerStatus;
    [Tooltip("累计总分")]
    public int TotalScore;

    [Header("抽卡选择表现相关————————————")]
    [Tooltip("场景镜头表想")]
    public Animator SceneAnimator;
    /// <summary>
    /// Seconds spent in state 1 while guests remain. It is reset each second and when the zoom-in
    /// starts.
    /// </summary>
    [Tooltip("触发顾客清场")]
    public float CleanGuest;
    [Tooltip("首次刷新")]
    public bool FirstRrfresh;

    [Header("刷新升级项相关————————————————")]
    [Tooltip("主界面的存储网格")]
    public GameObject MainCanvasGrid;
    [Tooltip("全局升级项的存储网格")]
    public GameObject GlobalLvUpGrid;

    void Awake()
    {
        if (Instance != null)
        {
            // A second copy removes its own component and leaves Instance to the first.
            Destroy(this);
            return;
        }

        Instance = this;
        RogueData = RogueMode_DataTransmitter.Instance;
    }

    void Start()
    {
        // Every counter starts at 0, so a QuestTarget of 0 is met on the first frame. A run
        // therefore opens with a clearing and a draft before the first layer target is computed.
        LayerStatus = 0;
        NowLayer = 0;
        QuestTarget = 0;
        NowTarget = 0;
        TotalScore = 0;
        FirstRrfresh = false;
    }

    void Update()
    {
        Cmd_BasicLogic();
        // Once loading has finished, the target is copied from the current layer score a single
        // time.
        if(!FirstRrfresh && !LoadBar_Manager.Instance.NowLoading)
        {
            QuestTarget = NowTarget;
            FirstRrfresh = true;
        }

    }

    //层数状态逻辑
    public void Cmd_BasicLogic()
    {
        switch (LayerStatus)
        {
            default: break;
            case 0:
                //当当前目标越过当前目标的时候
                if (NowTarget >= QuestTarget)
                {
                    //时间停止，表格尝试刷新
                    QuestEventManager.Instance.RogueMode_Refresh = true;
                    //本层全部顾客自动离开
                    Cmd_AllGuestLeave();
                    //进入清场环节
                    LayerStatus = 1;
                }
                break;
            //场景在环节，会判断诗句
            case 1:
                if(PlayerDataManager.Instance.Guest_Grid.transform.childCount > 0)
                {
                    // While guests remain, every second the NaN check runs and the leave order is
                    // sent again, so guests that missed the first order still go.
                    CleanGuest += Time.deltaTime;
                    if (CleanGuest > 1)
                    {
                        CleanGuest = 0;
                        //每过1s强制消除误差，防止卡住
                        PlayerDataManager.Instance.Cmd_NaNGuestConfirm();

                        //防止有游戏活动的顾客跑出去
                        Cmd_AllGuestLeave();
                    }
                }

                if (PlayerDataManager.Instance.Guest_Grid.transform.childCount <= 0)
                {
                    // The zoom-in starts only once; later frames find that state already playing.
                    if (!SceneAnimator.GetCurrentAnimatorStateInfo(0).IsName("场景_镜头拉近"))
                    {
                        CleanGuest = 0;

                        SceneAnimator.Play("场景_镜头拉近");
                    }
                }

                //等待场景在环节结束，进入下一个状态
                if (SceneAnimator.GetCurrentAnimatorStateInfo(0).IsName("场景_镜头拉近"))
                {
                    // A normalizedTime of 1 or more means the zoom-in clip has played through.
                    if (SceneAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1)
                    {
                        //尝试刷新升级项，把切换状态拆分到这里来是为了避免闪屏的问题
                        if (RogueData.Cmd_SetLvUpInfoData_Random())
                        {
                            LayerStatus = 2;
                        }
                        else
                        {
                            // With nothing to draft, the wait state is skipped.
                            LayerStatus = 3;
                        }
                    }
                }
                break;
            case 2:
                // Waits for the panel to close and for time to run again; deltaTime stays 0 while
                // timeScale is 0.
                if(!RogueData.SelectionPanel.activeSelf && Time.deltaTime > 0)
                {
                    LayerStatus = 3;
                }
                break;
            //场景退出环节，直接判断
            case 3:
                if (SceneAnimator.GetCurrentAnimatorStateInfo(0).IsName("场景_镜头拉近"))
                {
                    //更换当前层数
                    QuestTarget = QuestTarget_Base + QuestTarget_LayerRate * NowLayer;
                    //强制重置当前分数
                    Cmd_RefreshLvUpInfo();
                    NowTarget = 0;
                    NowLayer += 1;

                    //强制打断当前顾客表格刷新倒计时
                    QuestEventManager.Instance.QuestTimer = 0;
                    //让顾客表格生成恢复正常
                    QuestEventManager.Instance.RogueMode_Refresh = false;

                    // Playing the zoom-out moves the animator off the zoom-in state, so the block
                    // above runs once per layer.
                    SceneAnimator.Play("场景_镜头拉远");
                }

                if (SceneAnimator.GetCurrentAnimatorStateInfo(0).IsName("场景_默认"))
                {
                    // Return to state 0 only once the camera is back in the default state; the meal
                    // manager then applies the level-start effects again (MealEffectInfo_Manager.Update).
                    //回归默认态
                    LayerStatus = 0;
                }
                break;
        }
    }
    
    //获得分数
    public void Cmd_RogueMode_GetScore(int GetScore)
    {
        // NowTarget is the per-layer score compared with QuestTarget and zeroed in state 3;
        // TotalScore keeps the whole run.
        NowTarget += GetScore;
        TotalScore += GetScore;
    }

    //关卡内全部顾客强制离开
    public void Cmd_AllGuestLeave()
    {
        foreach (Transform child in PlayerDataManager.Instance.Guest_Grid.transform)
        {
            if (child.GetComponent<GuestAction>() != null)
            {
                // Guests in the grid leave at four times their speed; only children that carry
                // GuestAction are affected.
                child.GetComponent<GuestAction>().MoveSpeedRate = 4;
            }
        }

        //顾客线离开
        foreach(GuestLine GuestLine in PlayerDataManager.Instance.GuestLineList)
        {
            for(int Cont = GuestLine.GuestList.Count -1;Cont >= 0;Cont--)
            {
                // Every guest still queued in each line hides its order and is set to phase 2.
                GuestLine.GuestList[Cont].HideOrder = true;
                GuestLine.GuestList[Cont].GuestPhase = 2;
            }
        }
    }

    //用于刷新升级项的具体数值
    public void Cmd_RefreshLvUpInfo()
    {
        //全局升级项先更新
        foreach (LvUpUnit LvUpUnit in GlobalLvUpGrid.GetComponentsInChildren<LvUpUnit>())
        {
            LvUpUnit.Cmd_RefreshLvUpInfo();
        }

        //主界面升级项后更新（GetComponentsInChildren 已包含 MainCanvasGrid 自身）
        foreach (LvUpUnit LvUpUnit in MainCanvasGrid.GetComponentsInChildren<LvUpUnit>())
        {
            LvUpUnit.Cmd_RefreshLvUpInfo();
        }
    }
}
