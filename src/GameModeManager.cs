/*
 * Sets up the quest scene's UI and mode components once, in Awake, from
 * QuestData_Calculator.Instance.PlayMode. It first applies the standard layout: the income display
 * and the standard finish module are on, every like, rogue and tip component is off, and all mode
 * flags on the countdown and event manager are cleared. At most one branch, for PlayMode 1, 2 or
 * 3, then overrides parts of that layout. Any other PlayMode value keeps the standard layout.
 */
using UnityEngine;

/// <summary>
/// 游戏模式管理器
/// 主要用于对不同游戏模式下的相关UI隐藏显示等设置而创建的管理器
/// </summary>
public class GameModeManager : MonoBehaviour
{
    /// <summary>
    /// Premise event that gates giving food. It is loaded and switched on in every mode, and only
    /// the PlayMode 1 branch switches it off again.
    /// </summary>
    [Tooltip("可以给予食物的事件")]
    public PremiseEventInfo AbleOrderEvent;
 
    [Tooltip("收入模块")]
    public GameObject IncomingUnit;
    [Tooltip("点赞模块")]
    public GameObject LikeUnit;
    [Tooltip("计时模块")]
    public UI_CountDownShow CountDownShowUnit;
    [Tooltip("连击模块")]
    public ComboManager comboManager;
    public QuestEventManager EventManager;
    [Tooltip("标准模式结束模块")]
    public QuestData_GameFinishInfo NormalFinishUnit;
    [Tooltip("标准模式结算UI")]
    public GameObject NormalFinishUI;

    [Header("集赞模式相关模块——————————————————————")]
    [Tooltip("集赞模式结束模块")]
    public QuestData_GameFinishInfo_Like LikeFinishUnit;
    [Tooltip("集赞模式结算UI")]
    public GameObject LikeFinishUI;
    [Tooltip("集赞模式管理器")]
    public LikeMode_Manager LikeManager;

    [Header("爬塔模式相关模块——————————————————————")]
    [Tooltip("爬塔模式结束模块")]
    public QuestData_GameFinishInfo_Rogue RogueFinishUnit;
    [Tooltip("爬塔模式结算UI")]
    public GameObject RogueFinishUI;
    [Tooltip("爬塔模式管理器")]
    public RogueMode_Manager RogueManager;

    [Header("小费挑战模式相关模块————————————————————")]
    [Tooltip("小费模式进度条")]
    public GameObject TipModeIncomingUnit;
    [Tooltip("小费模式结束模块")]
    public QuestData_GameFinishInfo_Tip TipFinishUnit;
    [Tooltip("小费模式结算UI")]
    public GameObject TipFinishUI;

    private void Awake()
    {
        //根据当前的游戏模式，来调整游戏界面上显示的UI信息
        AbleOrderEvent.Cmd_LoadEvent();
        AbleOrderEvent.PremiseEvent.Active = true;

        // Standard layout: show the income display and hide the like and tip progress displays.
        // The mode branches below override these.
        IncomingUnit.SetActive(true);
        LikeUnit.SetActive(false);
        TipModeIncomingUnit.SetActive(false);

        CountDownShowUnit.RogueMode = false;

        // All three flags are cleared before any branch runs, so at most one of them ends up true.
        EventManager.RogueMode = false;
        EventManager.LikeMode = false;
        EventManager.TipMode = false;


        // Only the standard finish module and its result UI start enabled. Each special mode
        // disables this pair and enables its own.
        NormalFinishUnit.enabled = true;
        NormalFinishUI.SetActive(true);

        LikeFinishUnit.enabled = false;
        LikeFinishUI.SetActive(false);
        LikeManager.enabled = false;

        RogueFinishUnit.enabled = false;
        RogueFinishUI.SetActive(false);
        RogueManager.enabled = false;

        TipFinishUnit.enabled = false;
        TipFinishUI.SetActive(false);

        //爬塔模式
        if (QuestData_Calculator.Instance.PlayMode == 1)
        {
            // Rogue mode (PlayMode 1) is the only mode that disables the food-giving premise event
            // and switches the countdown to rogue behaviour.
            AbleOrderEvent.PremiseEvent.Active = false;
            IncomingUnit.SetActive(false);
            LikeUnit.SetActive(true);

            CountDownShowUnit.RogueMode = true;
            
            EventManager.RogueMode = true;

            // comboManager.Active is set to true only here and in the like branch. Nothing above
            // resets it, so in other modes it keeps whatever value it already had.
            comboManager.Active = true;

            NormalFinishUnit.enabled = false;
            NormalFinishUI.SetActive(false);

            RogueFinishUnit.enabled = true;
            RogueFinishUI.SetActive(true);
            RogueManager.enabled = true;
        }
        //集赞模式
        if (QuestData_Calculator.Instance.PlayMode == 2)
        {
            // Like mode (PlayMode 2) shares the like display and combo activation with rogue mode,
            // but keeps the premise event and the normal countdown.
            IncomingUnit.SetActive(false);
            LikeUnit.SetActive(true);

            EventManager.LikeMode = true;

            comboManager.Active = true;

            NormalFinishUnit.enabled = false;
            NormalFinishUI.SetActive(false);

            LikeFinishUnit.enabled = true;
            LikeFinishUI.SetActive(true);
            LikeManager.enabled = true;
        }

        //小费模式
        if (QuestData_Calculator.Instance.PlayMode == 3)
        {
            // Tip mode (PlayMode 3) replaces the income display with its own progress bar and
            // leaves the combo manager untouched. It has no separate manager component to enable.
            EventManager.TipMode = true;

            IncomingUnit.SetActive(false);
            TipModeIncomingUnit.SetActive(true);


            NormalFinishUnit.enabled = false;
            NormalFinishUI.SetActive(false);

            TipFinishUnit.enabled = true;
            TipFinishUI.SetActive(true);
        }
    }

}
