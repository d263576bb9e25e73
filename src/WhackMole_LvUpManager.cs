/*
 * Runs the upgrade-selection round as a four-phase state machine, driven each frame while the game
 * manager's state is 5. It draws random offers into a carousel of buttons and waits on panel and
 * camera animations. It then lets the player rotate, pick, replace or skip, and writes the chosen
 * list to the icon slots before returning the game to state 2. NowSelectLvUp holds the chosen
 * upgrades. The slot scripts read SelectButton, RoguePhase, SelectChange and MaxLvUpSelectionCount
 * from this instance to decide how to draw. Selection collects this round's draws so one round
 * never offers an item twice.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class WhackMole_LvUpManager : MonoBehaviour
{
    [Tooltip("单例化管理器")]
    public static WhackMole_LvUpManager Instance;

    public WhackMole_Manager Manager;

    [Header("升级项参数———————————————————")]

    [Tooltip("选择升级项的阶段状态")]
    public int RoguePhase;

    [Tooltip("升级项列表")]
    public List<Mole_LvUpInfo> LvUpList;

    /// <summary>
    /// Filled in Awake from child components, replacing any inspector value.
    /// </summary>
    [Tooltip("升级项脚本列表")]
    public LvUpLogic[] LvUpLogicList;

    [Tooltip("首次刷新")]
    public bool FirstFresh;

    [Header("面板显隐相关变量————————————————")]

    [Tooltip("升级面板")]
    public GameObject LvUpPanel;

    [Tooltip("面板当前所处的状态")]
    public int PanelStatus;

    [Header("面板显隐相关变量————————————————")]

    [Tooltip("升级面板动画状态机")]
    public Animator LvUpPanelAnimator;

    [Tooltip("跳过按钮动画状态机")]
    public Animator SkipButtonAnimator;

    [Tooltip("场景镜头动画状态机")]
    public Animator SceneAnimator;

    [Tooltip("桌面动画")]
    public Animator TableAnimator;

    [Tooltip("选取音效")]
    public AudioClip SelectAudio;

    [Tooltip("选取音效")]
    public AudioClip SkipAudio;

    [Header("随机升级相关变量————————————————")]

    [Tooltip("最大的升级项数量")]
    public int MaxLvUpSelectionCount;

    [Tooltip("现在选取了的升级项")]
    public List<Mole_LvUpInfo> NowSelectLvUp;

    [Header("升级项生成相关变量————————————————")]

    [Tooltip("生成的点位。0左，1中，2右")]
    public Vector2[] CreatPoints;

    [Tooltip("图标移动时间")]
    public float IconMoveTime;

    [Tooltip("图标列表")]
    public List<WhackMole_LvUpButton> LvUpIcon;

    [Tooltip("图标元件列表")]
    public List<GameObject> LvUpIconUnits;

    /// <summary>
    /// True while buttons move after a rotation; it blocks further rotations and keeps the detail
    /// panel hidden.
    /// </summary>
    public bool ChangingSelection;

    [Tooltip("当前随机到的升级项")]
    public List<Mole_LvUpInfo> Selection;

    [Tooltip("选中的按钮")]
    public WhackMole_LvUpButton SelectButton;

    [Header("升级项选取相关变量————————————————")]

    [Tooltip("进入选取状态")]
    public bool Selecting;

    [Header("升级项替换相关变量————————————————")]

    [Tooltip("进入选取替换状态")]
    public bool SelectChange;

    [Header("升级项详情相关变量————————————————")]

    [Tooltip("选中按钮详情显示的阶段")]
    public int IconInfoPhase;

    [Tooltip("升级项详情动画状态机")]
    public Animator InfoShowAnimator;

    [Tooltip("升级项名称")]
    public Text LvUpInfo_Name_Show;

    [Tooltip("升级项描述")]
    public Text LvUpInfo_Describe_Show;

    [Header("已选升级项相关变量————————————————")]

    [Tooltip("当前已选升级项的列表")]
    public List<WhackMole_SelectLvUp> SelectLvUpIcons;

    [Tooltip("当前已选升级项的列表")]
    public List<WhackMole_LvUpActive> ActiveLvUpIcons;

    private void Awake()
    {
        if (Instance != null)
        {
            // Removes only this component; the GameObject and the existing instance stay.
            Destroy(this);
            return;
        }

        //单例化
        Instance = this;

        // Needed before Start, which confirms these logic scripts during the reset.
        LvUpLogicList = GetComponentsInChildren<LvUpLogic>();
    }

    // Start is called before the first frame update
    void Start()
    {
        // Reset runs before the panel is hidden so icons start blank and locked as required.
        Cmd_ResetLvUpInfo();
        LvUpPanel.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        //游戏升级阶段
        if (Manager.GameState == 5)
        {
            //升级激活逻辑
            Cmd_LvUpActionLogic();
        }
    }

    /// <summary>
    /// Restores one unlocked slot, empties the chosen list and zeroes every item's level. The logic
    /// scripts confirm only after levels are zeroed, and then both icon lists are cleared and
    /// redrawn.
    /// </summary>
    public void Cmd_ResetLvUpInfo()
    {
        MaxLvUpSelectionCount = 1;
        NowSelectLvUp = new List<Mole_LvUpInfo>();
        foreach (Mole_LvUpInfo item in LvUpList)
        {
            item.NowLv = 0;
        }

        //确定存储信息
        foreach (var item in LvUpLogicList)
        {
            item.Cmd_LvUpInfoConfirm();
        }

        //信息刷新
        foreach (var item in SelectLvUpIcons)
        {
            item.CurrectLvUpInfo = null;
            item.Cmd_RefreshIconStatus();
        }

        //信息刷新
        foreach (var item in ActiveLvUpIcons)
        {
            item.CurrectLvUpInfo = null;
            item.Cmd_RefreshIconStatus();
        }
    }

    /// <summary>
    /// Lets each logic script confirm, then pushes NowSelectLvUp into the active slots in order.
    /// For example, with 2 chosen items and 4 slots, slots 0 and 1 get items and slots 2 and 3 get
    /// null.
    /// </summary>
    public void Cmd_LvUpInfoConfirm()
    {
        foreach (var item in LvUpLogicList)
        {
            item.Cmd_LvUpInfoConfirm();
        }

        //图标刷新
        for (int i = 0; i < ActiveLvUpIcons.Count; i++)
        {
            if (NowSelectLvUp.Count > 0 && NowSelectLvUp.Count >= i + 1)
            {
                ActiveLvUpIcons[i].CurrectLvUpInfo = NowSelectLvUp[i];
            }
            else
            {
                ActiveLvUpIcons[i].CurrectLvUpInfo = null;
            }

            ActiveLvUpIcons[i].Cmd_RefreshIconStatus();
        }
    }

    //升级阶段行为逻辑
    public void Cmd_LvUpActionLogic()
    {
        switch (RoguePhase)
        {
            // Runs for a single frame: draws offers, shows the panel and its clips, then moves
            // straight to phase 1.
            case 0:

                {

                    //随机选择升级项
                    Cmd_CreatRandomSelection();
                    LvUpPanel.SetActive(true);
                    //动画指示

                    LvUpPanelAnimator.Play("升级面板_出现");
                    SkipButtonAnimator.Play("跳过按钮_默认");

                    RoguePhase = 1;
                    IconInfoPhase = 0;
                    break;
                }

            case 1:

                {
                    //等待出现动画结束
                    if (LvUpPanelAnimator.GetCurrentAnimatorStateInfo(0).IsName("升级面板_出现"))
                    {
                        // normalizedTime reaches 1 when the panel clip has played through once;
                        // only then is the camera told to leave its upgrade state.
                        if (LvUpPanelAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1)
                        {
                            
                            if(SceneAnimator.GetCurrentAnimatorStateInfo(0).IsName("场景_升级"))
                            {
                                SceneAnimator.Play("场景_结束升级");
                            }
                        }
                    }

                    // Phase 2 starts once the scene animator reaches its waiting state, checked
                    // apart from the panel test above.
                    if(SceneAnimator.GetCurrentAnimatorStateInfo(0).IsName("场景_等待"))
                    {
                        RoguePhase = 2;
                        IconInfoPhase = 1;
                    }

                    break;
                }
            // While any button reports Moving, the detail panel is held hidden; once none move, it
            // is shown again and rotation is unlocked.
            case 2:

                //改变选择判定
                if (ChangingSelection)
                {
                    
                    IconInfoPhase = 2;
                    bool Move = false;
                    foreach (var item in LvUpIcon)
                    {
                        if (item.Moving)
                        {
                            Move = true;
                            break;
                        }
                    }

                    if (!Move)
                    {
                        ChangingSelection = false;
                        IconInfoPhase = 1;
                    }
                }

                // Called every frame in phase 2 so the detail text follows the currently selected
                // button.
                Cmd_LvUpInfoShow();

                break;
            // Starts the hide clip, and once it finishes resets and deactivates the panel and
            // starts the camera's return. Play keeps running while the panel is inactive, so the
            // game resumes only when the camera reaches its closing state.
            case 3:

                //等待隐藏动画结束
                if (!LvUpPanelAnimator.GetCurrentAnimatorStateInfo(0).IsName("升级面板_隐藏"))
                {
                    //隐藏指示
                    LvUpPanelAnimator.Play("升级面板_隐藏");
                }
                else
                {
                    if (LvUpPanelAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1)
                    {
                        LvUpPanelAnimator.Play("升级面板_默认");
                        LvUpPanel.SetActive(false);
                        SceneAnimator.Play("场景_返回游戏");
                    }
                }

                if (SceneAnimator.GetCurrentAnimatorStateInfo(0).IsName("场景_放大"))
                {
                    // Reset to 0 so the next upgrade round draws fresh offers.
                    RoguePhase = 0;
                    Manager.GameState = 2;
                }
                break;
        }
    }

    //随机生成选项
    public void Cmd_CreatRandomSelection()
    {
        //刷新
        Selection = new List<Mole_LvUpInfo>();

        foreach (var item in LvUpIcon)
        {
            // Buttons draw in list order, and each draw is added to Selection so no two buttons
            // share an item. A button gets null once the pool is empty.
            item.Info = Cmd_GetRandomInfo();
        }

        // The centre button starts selected before each button is set up from its drawn item.
        SelectButton = LvUpIcon[1].GetComponent<WhackMole_LvUpButton>();
        foreach (var item in LvUpIcon)
        {
            item.Cmd_ButtonInfoConfirm();
        }

        //图标刷新
        Cmd_RefreshSelection();
    }

    //检查选择是否被改变
    public void Cmd_ChangeSelection(int ChangeWay)
    {

        // Ignored while a previous rotation is still animating.
        if (ChangingSelection)
        {
            return;
        }
        SelectChange = false;
        Selecting = false;

        switch (ChangeWay)
        {
            // Rotates left: buttons A B C become B C A, so C moves to index 1 and becomes
            // selected.
            case 4:
                {
                    WhackMole_LvUpButton Unit = LvUpIcon[0];
                    LvUpIcon.Remove(Unit);
                    LvUpIcon.Add(Unit);

                    GameObject IconUnit = LvUpIconUnits[0];
                    LvUpIconUnits.Remove(IconUnit);
                    LvUpIconUnits.Add(IconUnit);
                    // The new first goes last, the new last goes first, then index 1 goes last.
                    // For three icons that leaves siblings in carousel order with the centre drawn
                    // on top.
                    LvUpIconUnits[0].transform.SetAsLastSibling();
                    LvUpIconUnits[LvUpIconUnits.Count - 1].transform.SetAsFirstSibling();
                    LvUpIconUnits[1].transform.SetAsLastSibling();

                    break;
                }
            // Rotates right: A B C becomes C A B, so A moves to index 1; the sibling calls below
            // again put the centre icon last.
            case 6:
                {
                    WhackMole_LvUpButton Unit = LvUpIcon[LvUpIcon.Count - 1];
                    LvUpIcon.Remove(Unit);
                    LvUpIcon.Insert(0, Unit);

                    GameObject IconUnit = LvUpIconUnits[LvUpIconUnits.Count - 1];
                    LvUpIconUnits.Remove(IconUnit);
                    LvUpIconUnits.Insert(0, IconUnit);
                    LvUpIconUnits[0].transform.SetAsFirstSibling();
                    LvUpIconUnits[LvUpIconUnits.Count - 1].transform.SetAsLastSibling();
                    LvUpIconUnits[1].transform.SetAsLastSibling();
                    break;
                }
        }

        //设置选中按钮
        SelectButton = LvUpIcon[1].GetComponent<WhackMole_LvUpButton>();

        //刷新移动
        foreach (var item in LvUpIcon)
        {
            item.Cmd_RefreshPosition();
        }

        //刷新选取
        foreach (var item in SelectLvUpIcons)
        {

            item.Cmd_RefreshIconStatus();
        }

        //开始移动
        ChangingSelection = true;
    }

    public void Cmd_ChangeLvUpInfo(Mole_LvUpInfo ChangeSelection)
    {
        SelectChange = false;
        // Replaces the item in place: the index is read before removal so the offer takes the same
        // slot. For example, replacing index 1 of X Y Z gives X, offer, Z. An item not in the list
        // gives -1, which Insert rejects with an exception.
        int Unit = NowSelectLvUp.IndexOf(ChangeSelection);
        NowSelectLvUp.Remove(ChangeSelection);
        NowSelectLvUp.Insert(Unit, SelectButton.Info);
        SelectButton.IconAnimator.Play("升级图标_触发");

        Sound_Manager.SeUnit.PlayOneShot(SelectAudio);
        TableAnimator.Play("桌面_震动");

        // Confirming moves to phase 3, so a replacement also ends the round.
        Cmd_SelectLvUpInfo();
        Cmd_RefreshSelection();
    }

    /// <summary>
    /// Same slot filling as the active icons: item i goes to slot i, and slots past the list's end
    /// are set to null.
    /// </summary>
    public void Cmd_RefreshSelection()
    {
        //图标刷新
        for (int i = 0; i < SelectLvUpIcons.Count; i++)
        {
            if (NowSelectLvUp.Count > 0 && NowSelectLvUp.Count >= i + 1)
            {
                SelectLvUpIcons[i].CurrectLvUpInfo = NowSelectLvUp[i];
            }
            else
            {
                SelectLvUpIcons[i].CurrectLvUpInfo = null;
            }

            SelectLvUpIcons[i].Cmd_RefreshIconStatus();
        }
    }

    /// <summary>
    /// Leaves both pick and replace modes, then redraws the selected button and the chosen icons.
    /// </summary>
    public void Cmd_ResetSelectMode()
    {
        SelectChange = false;
        Selecting = false;
        SelectButton.Cmd_ButtonInfoConfirm();

        foreach (var item in SelectLvUpIcons)
        {
            item.Cmd_RefreshIconStatus();
        }
    }

    /// <summary>
    /// Adds nothing itself; NowSelectLvUp must already hold the choices when this is called.
    /// </summary>
    public void Cmd_SelectLvUpInfo()
    {
        //应用当前选择
        Cmd_LvUpInfoConfirm();
        RoguePhase = 3;
    }

    /// <summary>
    /// Skipping confirms the existing choices unchanged and closes the round.
    /// </summary>
    public void Cmd_SkipSelection()
    {
        SkipButtonAnimator.Play("跳过按钮_选择");
        Sound_Manager.SeUnit.PlayOneShot(SkipAudio);
        Cmd_SelectLvUpInfo();
    }

    /// <summary>
    /// Each case plays its clip only if the animator is not already in it, so calling this every
    /// frame does not restart the clip.
    /// </summary>
    public void Cmd_LvUpInfoShow()
    {
        switch (IconInfoPhase)
        {
            case 0:
                if(!InfoShowAnimator.GetCurrentAnimatorStateInfo(0).IsName("升级详情_默认"))
                {
                    InfoShowAnimator.Play("升级详情_默认");
                }
                break;
            case 1:
                if (!InfoShowAnimator.GetCurrentAnimatorStateInfo(0).IsName("升级详情_出现"))
                {
                    LvUpInfo_Name_Show.text = SelectButton.Info.Name;
                    
                    string S = SelectButton.Info.Describe;

                    // A per-level entry whose Lv equals NowLv overrides the default name and
                    // description.
                    foreach(var item in SelectButton.Info.NameLvInfo)
                    {
                        if(item.Lv== SelectButton.Info.NowLv)
                        {
                            LvUpInfo_Name_Show.text = item.Name;
                            S = item.Describe;
                            break;
                        }
                    }

                    LvUpInfo_Describe_Show.text = S;
                    // Placeholders are filled from the current level: at NowLv 1, 【X】 becomes 3
                    // and 【Y】 becomes 28.
                    LvUpInfo_Describe_Show.text = LvUpInfo_Describe_Show.text.Replace("【X】",(SelectButton.Info.NowLv+2).ToString());
                    LvUpInfo_Describe_Show.text = LvUpInfo_Describe_Show.text.Replace("【Y】", (29 - (SelectButton.Info.NowLv)).ToString());
                    InfoShowAnimator.Play("升级详情_出现");
                }
                break;
            case 2:
                if (!InfoShowAnimator.GetCurrentAnimatorStateInfo(0).IsName("升级详情_隐藏"))
                {
                    InfoShowAnimator.Play("升级详情_隐藏");
                }
                break;
        }
            
    }

    /// <summary>
    /// Linear search by IDNum that returns the first match, or null when none matches.
    /// </summary>
    public Mole_LvUpInfo Cmd_GetCurrectInfo(int ID)
    {
        Mole_LvUpInfo Reslut = null;

        foreach (var item in LvUpList)
        {
            if(item.IDNum == ID)
            {
                Reslut = item;
                break;
            }

        }

        return Reslut;
    }


    //获取一个随机项
    public Mole_LvUpInfo Cmd_GetRandomInfo()
    {
        //创建可选集
        List<Mole_LvUpInfo> Unit = new List<Mole_LvUpInfo>();

        //确定是否被解锁
        foreach (var item in LvUpList)
        {
            //主动类型可以叠合,or 未选择
            if (item.Type != 0 || !NowSelectLvUp.Contains(item))
            {
                //不是当前未选择
                if(!Selection.Contains(item))
                {
                    //被动类型或者可以拓展
                    if(item.Type==0 || item.NowLv< item.MaxLv || item.MaxLv==-1)
                    {
                        //判定符合要求
                        if(item.Type!=0 && item.Type != 3)
                        {
                            //前置存在
                            bool P = false;
                            // An item reaches this point if it is type 0 and not yet chosen, or
                            // any other type below its cap or uncapped, and not drawn this round.
                            // Types other than 0 and 3 also need a chosen upgrade whose IDNum
                            // equals their PremireLvUp.
                            foreach (var Lv in NowSelectLvUp)
                            {
                                if (Lv.IDNum == item.PremireLvUp)
                                {
                                    P = true;
                                    break;
                                }
                            }
                            //没有就直接continue
                            if (!P)
                            {
                                continue;
                            }
                        }

                        // Every candidate is added once, so each has equal odds in the Range pick
                        // below.
                        Unit.Add(item);
                    }
                }
            }
        }

        //info如果为空就返回空
        Mole_LvUpInfo info = null;

        //判断可选集范围
        if(Unit.Count>0)
        {
            //确定信息
            info = Unit[UnityEngine.Random.Range(0, Unit.Count)];
            // Recorded so later draws this round skip it; with an empty pool nothing is recorded
            // and null is returned.
            Selection.Add(info);
        }

        return info;
    }
}
