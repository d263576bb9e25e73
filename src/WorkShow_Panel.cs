/*
 * Drives the level-editing workshop screen, keeping a single static instance and reading and
 * writing all editing state on WorkShop_Manager. Update waits until the manager reports FirstLoad.
 * It then replays the stored state once through the same Cmd_ methods the buttons call, with
 * UnAbleChange held true so value callbacks do not write back during the replay. The chosen mode
 * and map decide which value sections and lock overlays are shown. Scrollbars feed
 * Cmd_RefreshValueInfo, which keeps paired bars and labels in step. Guest, upgrade and food icon
 * grids are rebuilt from manager lists in rows of three, and export, import and upload report
 * failures through a timed tip text.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.EventSystems;
using Spine.Unity;
using Spine;
using AnimationState = Spine.AnimationState;
using Random = UnityEngine.Random;

public class WorkShow_Panel : MonoBehaviour
{
    /// <summary>
    /// Set in Awake by the first instance. A later duplicate destroys only its own component, so
    /// its GameObject stays alive.
    /// </summary>
    public static WorkShow_Panel Instance;
    #region 数据读取
    /// <summary>
    /// Update replaces this with WorkShop_Manager.Instance during the first replay, so any Cmd_
    /// call made before then uses whatever was assigned in the inspector.
    /// </summary>
    [Tooltip("引用表格管理器")]
    public WorkShop_Manager Manager;
    /// <summary>
    /// Stays false until Update's one-time replay has run, and the replay block is skipped from
    /// then on. Later reloads therefore go through Cmd_LoadValueData instead.
    /// </summary>
    bool FirstRefresh;
    /// <summary>
    /// While true, Cmd_RefreshValueInfo returns at once. Bar values set in code by Update's replay
    /// and by Cmd_LoadValueData are therefore not pushed back into the manager through that method.
    /// </summary>
    [Tooltip("刷新数据，不执行进度条的数据更新")]
    public bool UnAbleChange;
    #endregion
    //---------------------------------------
    #region 工坊模式部分相关
    [Header("工坊界面的开启的隐藏部分————————————————————————————————————————")] 
    [Tooltip("关卡编辑界面元件")]
    public GameObject PanelUnit;
    #endregion
    //---------------------------------------
    #region 工坊模式部分相关
    [Header("工坊界面的编辑部分选取—————————————————————————————————————————")]
    [Tooltip("关卡编辑界面的开启/关闭涉及的元件")]
    public List<GameObject> PanelEditUnitList;
    #endregion
    //---------------------------------------
    #region 编辑部分的是否能编辑判断（能否编辑某一部分是指，该数据与其他数据的冲突情况）
    [Header("工坊界面的编辑部分能否选取判断—————————————————————————————————————")]
    [Tooltip("遮挡元件，用于遮挡现在不能编辑的部分")]
    public List<GameObject> AbleEditPartList;
    /// <summary>
    /// Index-aligned with AbleEditPartList for the first two entries. Cmd_PanelStatusConfirm tints
    /// every icon, then greys indices 0 and 1 when editing is locked.
    /// </summary>
    [Tooltip("图标美术元件")]
    public List<Image> EditPartIcons;
    /// <summary>
    /// Index 0 is the normal tint applied to every icon and index 1 is the greyed tint for locked
    /// parts, so at least two entries are required.
    /// </summary>
    [Tooltip("变灰的颜色")]
    public List<Color> IconColors;
    #endregion
    //---------------------------------------
    #region 详情：基础数值编辑部分
    [Header("详情：基础数值编辑—————————————————————————————————")]
    [Tooltip("在编辑关卡基础数值参数时，需要启动/隐藏的元件的列表")]
    public List<GameObject> EditPartList;
    /// <summary>
    /// Cleared on every value-panel refresh and filled only for modes 0 to 2.
    /// </summary>
    [Tooltip("游玩模式的文本显示")]
    public Text PlayMode_Show;
    [Tooltip("游玩地图的文本显示")]
    public Text PlayMap_Show_1;
    [Tooltip("游玩地图的文本显示_二号位")]
    public Text PlayMap_Show_2;
    /// <summary>
    /// Indices 0 to 14 are used. Pairs 2/3, 4/5, 6/7 and 13/14 each mirror a single stored value,
    /// while 0, 1 and 8 to 12 each hold one value alone.
    /// </summary>
    [Tooltip("编辑关卡数值的滑动条列表")]
    public List<Scrollbar> EditScrollbarList;
    /// <summary>
    /// Parallel to EditScrollbarList, so index n shows the value behind bar n, including both
    /// halves of each mirrored pair.
    /// </summary>
    [Tooltip("编辑关卡数值的数值显示元件列表")]
    public List<Text> EditValueShowList;
    /// <summary>
    /// Sixteen labels forming two identical sets: entries 8 to 15 repeat the eight order-type
    /// values shown in 0 to 7.
    /// </summary>
    [Tooltip("顾客的订单概率显示元件列表")]
    public List<Text> GuestOrderShowList;
    [Tooltip("输出的关卡信息")]
    public InputField OutPutQuestData;
    /// <summary>
    /// Shared by every failure and status message; the most recent message overwrites the text and
    /// restarts the countdown.
    /// </summary>
    [Tooltip("无法输出的提示")]
    public Text UnableTip;
    /// <summary>
    /// Duration in seconds copied into UnableTipTimer each time a tip is raised.
    /// </summary>
    [Tooltip("提示的显示计时器")]
    public float UnableTipTime;
    /// <summary>
    /// Counted down by Update; while it is positive the tip stays enabled.
    /// </summary>
    [Tooltip("提示的显示计时器")]
    public float UnableTipTimer;
    #endregion
    //---------------------------------------
    #region 详情：登场角色部分
    [Header("详情：角色登场信息编辑—————————————————————————————————")]
    public GameObject GuestIcon_Prefab;
    /// <summary>
    /// All children are destroyed and rebuilt by Cmd_CreatEventIcon whenever the map changes.
    /// </summary>
    public GameObject GuestIcon_Grid;
    /// <summary>
    /// Holds only the guest icons created by the most recent rebuild.
    /// </summary>
    public List<WorkShop_Panel_GuestInfo> GuestList;
    /// <summary>
    /// Its numberOfSteps is set to the number of three-icon rows in the guest grid.
    /// </summary>
    public Scrollbar SlideBar_Guest;
    [Tooltip("是否允许相同顾客的勾")]
    public Image SameGuest_Mark;
    #endregion
    //---------------------------------------
    #region 详情：升级项部分
    [Header("详情：升级项信息编辑—————————————————————————————————")]
    public GameObject LvUpIcon_Prefab;
    /// <summary>
    /// Holds the upgrade icons and then three food groups, each group padded with Empty_Prefab
    /// cells so that the next group starts on a fresh row.
    /// </summary>
    public GameObject LvUpIcon_Grid;
    public GameObject FoodIcon_Prefab;
    /// <summary>
    /// Both upgrade types hide index 0 and show index 1.
    /// </summary>
    public List<GameObject> LvUpPanels;
    public GameObject Empty_Prefab;
    /// <summary>
    /// Rebuilt by Cmd_CreatLvUpIcon and walked by Cmd_RefreshLvUpInfo, so a refresh only reaches
    /// buttons from the latest rebuild.
    /// </summary>
    public List<WorkShop_Panel_LvUpInfo> LvUpButtonList;
    public List<WorkShop_Panel_FoodInfo> FoodButtonList;
    [Tooltip("当前选取模式")]
    public List<Sprite> NowLvUpType_Sprite;
    [Tooltip("当前选取模式")]
    public Image NowLvUpType;
    public Scrollbar SlideBar_LvUp;
    [Tooltip("关卡选取图标")]
    public List<Image> SelectCookerIcons;
    #endregion
    //---------------------------------------
    #region 关卡上传部分
    [Header("上传数据相关————————————————————————————")]
    [Tooltip("上传面板")]
    public GameObject UploadPanel;
    /// <summary>
    /// Cleared each time the upload panel is toggled by a successful pack.
    /// </summary>
    [Tooltip("关卡名称输入框")]
    public InputField QuestName_InputZone;
    #endregion
    //------------------------------------------------------------------------------------
    #region 界面初始化设置
    void Awake()
    {
        // Enforces a single instance by keeping the first one to run Awake.
        if (Instance != null)
        {
            Destroy(this);
        }
        else
        {
            Instance = this;
        }
    }
    void Start()
    {
        // Both panels start hidden. Update's replay may reopen PanelUnit, and because Start runs
        // before the first Update, the replay always wins.
        UploadPanel.SetActive(false);
        PanelUnit.SetActive(false);
    }
    void Update()
    {
        //刷新数据
        if (FirstRefresh == false && WorkShop_Manager.Instance.FirstLoad==true)
        {
            //默认读取
            Manager = WorkShop_Manager.Instance;
            //不执行数据更新
            UnAbleChange = true;

            //刷新编辑窗口开启
            Cmd_ChangeEditPanelPart(Manager.NowEditPanel);
            //刷新当前模式显示
            Cmd_ChangeQuestType(Manager.NowSelectMode);
            //刷新当前地图显示
            Cmd_RefreshSelectMap(Manager.NowSelectMap);
            //数值显示信息更新
            Cmd_ReloadValueInfo();
            //更新相同顾客选择信息
            Cmd_SameGueetConfirm();
            //升级动能图标以及当前选择信息初始化
            Cmd_CreatLvUpIcon();
            //文字
            Cmd_LvUpInfoConfirm(Manager.NowSelectLvUpType);
            // Runs after the upgrade grid exists, so its button refresh reaches the new
            // LvUpButtonList and FoodButtonList.
            Cmd_CookerConfirm(Manager.NowSelectCookerType);
            //开启工坊界面
            Cmd_ChangeWorkShopPanel(Manager.NowOpenType);

            //执行数据更新
            UnAbleChange = false;

            //Tip的提示文字关闭
            UnableTip.enabled = false;
            //载入界面默认输出信息
            OutPutQuestData.text = Manager.OutPutDataValue;
            //状态的最终确认
            Cmd_PanelStatusConfirm();

            //执行一次之后停止本方法
            FirstRefresh = true;
        }

        //显示文字计时器刷新
        if (UnableTipTimer > 0)
        {
            // Re-enabled every frame while the timer runs, so a new tip raised mid-countdown just
            // shows the new text for a full UnableTipTime.
            UnableTip.enabled = true;
            UnableTipTimer -= Time.deltaTime;
            if (UnableTipTimer <= 0)
            {
                // Time-based hiding: with UnableTipTime 2 the tip stays visible for about two
                // seconds regardless of frame rate.
                UnableTip.enabled = false;
            }
        }
    }
    #endregion
    //------------------------------------------------------------------------------------

    #region 开关工坊界面的相关操作
    public void Cmd_ChangeWorkShopPanel(int ChangeType)
    {
        // Storing the open type on the manager lets Update's replay restore it; values other than
        // 0 and 1 are stored but leave PanelUnit as it was.
        Manager.NowOpenType = ChangeType;
        switch (Manager.NowOpenType)
        {
            case 0: PanelUnit.SetActive(false); break;
            case 1: PanelUnit.SetActive(true); break;
        }
    }
    #endregion
    //------------------------------------------------------------------------------------
    //
    #region 更改当前编辑界面的开启
    public void Cmd_ChangeEditPanelPart(int NowEditPart)
    {
        //确认当前编辑的界面内容
        Manager.NowEditPanel = NowEditPart;
        //隐藏所有编辑栏目
        PanelEditUnitList[0].SetActive(false);
        // Every edit section is hidden first so that exactly one is shown afterwards.
        PanelEditUnitList[1].SetActive(false);
        PanelEditUnitList[2].SetActive(false);
        PanelEditUnitList[3].SetActive(false);

        //开启对应栏目
        switch (Manager.NowEditPanel)
        {
            // Any value outside 1 to 3, including -1, falls to default and shows section 0, while
            // the manager still keeps the raw value.
            default: PanelEditUnitList[0].SetActive(true); break;
            case 1: PanelEditUnitList[1].SetActive(true); break;
            case 2: PanelEditUnitList[2].SetActive(true); break;
            case 3: PanelEditUnitList[3].SetActive(true); break;
        }
    }
    #endregion
    //-------------------
    //
    #region 编辑部分的按钮判断
    public void Cmd_PanelStatusConfirm()
    {
        // Clears every overlay and restores every icon tint first, so the lock state is recomputed
        // from scratch on each call.
        foreach (GameObject part in AbleEditPartList)
        {
            part.SetActive(false);
        }
        foreach (Image part in EditPartIcons)
        {
            part.color = IconColors[0];
        }

        // Locks parts 0 and 1 whenever mode or map is unset. For example, mode 0 with map -1
        // covers both, and mode 0 with map 2 leaves everything open.
        if (Manager.NowSelectMode == -1 || Manager.NowSelectMap == -1)
        {
            AbleEditPartList[0].SetActive(true);
            EditPartIcons[0].color = IconColors[1];
            AbleEditPartList[1].SetActive(true);
            EditPartIcons[1].color = IconColors[1];
        }
    }
    #endregion
    //------------------------------------------------------------------------------------
    //
    #region 编辑数值之前，游玩模式的选择判定
    // 选择模式判定
    public void Cmd_ChangeQuestType(int TypeID)
    {
        // Mode 3 forces map 0 through Cmd_RefreshSelectMap, which itself refreshes the value
        // panel, the lock state and the guest grid, so the previously stored map is replaced.
        // Other modes keep the current map and refresh only the value panel and lock state.
        Manager.NowSelectMode = TypeID;
        if (Manager.NowSelectMode == 3)
        {
            Cmd_RefreshSelectMap(0);
        }
        else
        {
            Cmd_RefreshValuePanel();
            Cmd_PanelStatusConfirm();
        }
    }
    #endregion 
    //-------------------
    //
    #region 编辑数值之前，地图的选择判定
    // 选择模式判定
    public void Cmd_RefreshSelectMap(int MapID)
    {
        // Map ids 0 to 3 write the same map name to both labels. Any other id, including -1,
        // leaves the labels unchanged but is still stored.
        Manager.NowSelectMap = MapID;
        switch (Manager.NowSelectMap)
        {
            case 0:
                PlayMap_Show_1.text = "蟹堡王";
                PlayMap_Show_2.text = "蟹堡王";
                break;
            case 1:
                PlayMap_Show_1.text = "海滩";
                PlayMap_Show_2.text = "海滩";
                break;
            case 2:
                PlayMap_Show_1.text = "深海餐车";
                PlayMap_Show_2.text = "深海餐车";
                break;
            case 3:
                PlayMap_Show_1.text = "竞技场";
                PlayMap_Show_2.text = "竞技场";
                break;
        }

        // Runs after the map is stored, because the panel choice and the lock state both read
        // NowSelectMap.
        Cmd_RefreshValuePanel();
        Cmd_PanelStatusConfirm();
        // Rebuilt on every map change, since which guests are offered depends on the current map.
        Cmd_CreatEventIcon();
    }
    #endregion
    //-------------------
    //
    #region 刷新数值栏目的开关显示
    public void Cmd_RefreshValuePanel()
    {
        // Cleared first, so mode 3 and the unset states show empty mode text.
        PlayMode_Show.text = "";
        if(Manager.NowSelectMode == -1)
        {
            // Roles of EditPartList: 0 prompts for a mode, 1 prompts for a map, 2 holds the value
            // editor for modes 0 to 2, and 3 holds the one for mode 3. Entries 4 to 6 pick one
            // mode-specific block for modes 0, 1 and 2.
            EditPartList[0].SetActive(true);
            EditPartList[1].SetActive(false);
            EditPartList[2].SetActive(false);
            EditPartList[3].SetActive(false);
        }
        else if(Manager.NowSelectMap == -1)
        {
            EditPartList[0].SetActive(false);
            EditPartList[1].SetActive(true);
            EditPartList[2].SetActive(false);
            EditPartList[3].SetActive(false);
        }
        else
        {
            switch (Manager.NowSelectMode)
            {
                case 0:
                    EditPartList[0].SetActive(false);
                    EditPartList[1].SetActive(false);
                    EditPartList[2].SetActive(true);
                    EditPartList[3].SetActive(false);

                    EditPartList[4].SetActive(true);
                    EditPartList[5].SetActive(false);
                    EditPartList[6].SetActive(false);
                    PlayMode_Show.text = "标准模式";
                    // Choosing a complete mode and map always resets the upgrade type: 0 for modes
                    // 0 to 2 and 1 for mode 3, replacing whatever was stored.
                    Cmd_LvUpInfoConfirm(0);
                    break;
                case 1:
                    EditPartList[0].SetActive(false);
                    EditPartList[1].SetActive(false);
                    EditPartList[2].SetActive(true);
                    EditPartList[3].SetActive(false);

                    EditPartList[4].SetActive(false);
                    EditPartList[5].SetActive(true);
                    EditPartList[6].SetActive(false);
                    PlayMode_Show.text = "小费模式";
                    Cmd_LvUpInfoConfirm(0);
                    break;
                case 2:
                    EditPartList[0].SetActive(false);
                    EditPartList[1].SetActive(false);
                    EditPartList[2].SetActive(true);
                    EditPartList[3].SetActive(false);

                    EditPartList[4].SetActive(false);
                    EditPartList[5].SetActive(false);
                    EditPartList[6].SetActive(true);
                    PlayMode_Show.text = "集赞模式";
                    Cmd_LvUpInfoConfirm(0);
                    break;
                case 3:
                    EditPartList[0].SetActive(false);
                    EditPartList[1].SetActive(false);
                    // Mode 3 leaves EditPartList 4 to 6 in whatever state an earlier mode set,
                    // since only the parent section changes.
                    EditPartList[2].SetActive(false);
                    EditPartList[3].SetActive(true);
                    Cmd_LvUpInfoConfirm(1);
                    break;
            }
        }
    }
    #endregion 
    //-------------------
    //
    #region 刷新数值基础信息
    public void Cmd_RefreshValueInfo(int EditValue)
    {
        //对应不同数值，判断滑动条无效执行刷新新数值
        if (UnAbleChange)
        {
            // Guards against writes while the UI is being filled in code; see UnAbleChange.
            return;
        }
        // Each handled case overwrites this before reading it; an EditValue outside 0 to 10
        // matches no case and nothing changes.
        float UploadValue = -1;

        switch (EditValue)
        {
            // Every case follows the same pattern. Start from the stored value, take a bar's value
            // when it differs, then, only if the result differs from the stored value, store it,
            // echo it to the bar or bars and redraw the label.
            case 0: //刷新每日的营业时间上限值
                UploadValue = Manager.NowRate_Time;
                if (EditScrollbarList[0].value != Manager.NowRate_Time)
                {
                    UploadValue = EditScrollbarList[0].value;
                }
                if (UploadValue != Manager.NowRate_Time)
                {
                    Manager.NowRate_Time = UploadValue;
                    // Writing the bar back normalises it to the stored value; for single bars it
                    // is the same number.
                    EditScrollbarList[0].value = UploadValue;
                    // The label shows the manager's converted value from Cmd_ValueConfirm, not the
                    // raw 0-to-1 bar position.
                    EditValueShowList[0].text = Manager.Cmd_ValueConfirm(0).ToString() + "秒";
                }
                break;
            case 1:
                UploadValue = Manager.NowRate_RefreshTime;
                if (EditScrollbarList[1].value != Manager.NowRate_RefreshTime)
                {
                    UploadValue = EditScrollbarList[1].value;
                }
                if (UploadValue != Manager.NowRate_RefreshTime)
                {
                    Manager.NowRate_RefreshTime = UploadValue;
                    EditScrollbarList[1].value = UploadValue;
                    EditValueShowList[1].text = "每" + Manager.Cmd_ValueConfirm(1).ToString() + "秒";
                }
                break;
            case 2:
                UploadValue = Manager.NowRate_NormalGuest;
                if (EditScrollbarList[2].value != Manager.NowRate_NormalGuest)
                {
                    UploadValue = EditScrollbarList[2].value;
                }
                // For a pair, the second bar is checked last and wins when both differ. With a
                // stored value of 0.5, bar 2 at 0.6 and bar 3 at 0.5 the result is 0.6. If bar 3
                // were 0.7 instead, the result would be 0.7.
                if (EditScrollbarList[3].value != Manager.NowRate_NormalGuest)
                {
                    UploadValue = EditScrollbarList[3].value;
                }
                if (UploadValue != Manager.NowRate_NormalGuest)
                {
                    // Both bars of the pair and both labels are updated, so the two copies never
                    // drift apart.
                    Manager.NowRate_NormalGuest = UploadValue;
                    EditScrollbarList[2].value = UploadValue;
                    EditScrollbarList[3].value = UploadValue;
                    EditValueShowList[2].text = Manager.Cmd_ValueConfirm(2).ToString();
                    EditValueShowList[3].text = Manager.Cmd_ValueConfirm(2).ToString();
                }
                break;
            case 3:
                UploadValue = Manager.NowRate_SPGuest;
                if (EditScrollbarList[4].value != Manager.NowRate_SPGuest)
                {
                    UploadValue = EditScrollbarList[4].value;
                }
                if (EditScrollbarList[5].value != Manager.NowRate_SPGuest)
                {
                    UploadValue = EditScrollbarList[5].value;
                }
                if (UploadValue != Manager.NowRate_SPGuest)
                {
                    Manager.NowRate_SPGuest = UploadValue;
                    EditScrollbarList[4].value = UploadValue;
                    EditScrollbarList[5].value = UploadValue;
                    EditValueShowList[4].text = Manager.Cmd_ValueConfirm(3).ToString();
                    EditValueShowList[5].text = Manager.Cmd_ValueConfirm(3).ToString();
                }
                break;
            case 4:
                UploadValue = Manager.NowRate_GuestOrder;
                if (EditScrollbarList[6].value != Manager.NowRate_GuestOrder)
                {
                    UploadValue = EditScrollbarList[6].value;
                }
                if (EditScrollbarList[7].value != Manager.NowRate_GuestOrder)
                {
                    UploadValue = EditScrollbarList[7].value;
                }
                if (UploadValue != Manager.NowRate_GuestOrder)
                {
                    Manager.NowRate_GuestOrder = UploadValue;
                    EditScrollbarList[6].value = UploadValue;
                    EditScrollbarList[7].value = UploadValue;
                    // The manager recomputes order rates after the new value is stored and before
                    // the eight order-type values are read for the labels.
                    Manager.Cmd_GuestOrderRateConfirm();
                    GuestOrderShowList[0].text = Manager.Cmd_ReturnCurrectOrderType(0).ToString();
                    GuestOrderShowList[1].text = Manager.Cmd_ReturnCurrectOrderType(1).ToString();
                    GuestOrderShowList[2].text = Manager.Cmd_ReturnCurrectOrderType(2).ToString();
                    GuestOrderShowList[3].text = Manager.Cmd_ReturnCurrectOrderType(3).ToString();
                    GuestOrderShowList[4].text = Manager.Cmd_ReturnCurrectOrderType(4).ToString();
                    GuestOrderShowList[5].text = Manager.Cmd_ReturnCurrectOrderType(5).ToString();
                    GuestOrderShowList[6].text = Manager.Cmd_ReturnCurrectOrderType(6).ToString();
                    GuestOrderShowList[7].text = Manager.Cmd_ReturnCurrectOrderType(7).ToString();
                    // Labels 8 to 15 repeat order types 0 to 7 for the second copy of the display.
                    GuestOrderShowList[8].text = Manager.Cmd_ReturnCurrectOrderType(0).ToString();
                    GuestOrderShowList[9].text = Manager.Cmd_ReturnCurrectOrderType(1).ToString();
                    GuestOrderShowList[10].text = Manager.Cmd_ReturnCurrectOrderType(2).ToString();
                    GuestOrderShowList[11].text = Manager.Cmd_ReturnCurrectOrderType(3).ToString();
                    GuestOrderShowList[12].text = Manager.Cmd_ReturnCurrectOrderType(4).ToString();
                    GuestOrderShowList[13].text = Manager.Cmd_ReturnCurrectOrderType(5).ToString();
                    GuestOrderShowList[14].text = Manager.Cmd_ReturnCurrectOrderType(6).ToString();
                    GuestOrderShowList[15].text = Manager.Cmd_ReturnCurrectOrderType(7).ToString();
                }
                break;
            case 5:
                UploadValue = Manager.NowRate_Score_Lv1;
                if (EditScrollbarList[8].value != Manager.NowRate_Score_Lv1)
                {
                    UploadValue = EditScrollbarList[8].value;
                }
                if (UploadValue != Manager.NowRate_Score_Lv1)
                {
                    Manager.NowRate_Score_Lv1 = UploadValue;
                    // Score recomputation runs after storing the value. All three score labels 8
                    // to 10 are redrawn, but only the edited bar is written back.
                    Manager.Cmd_ScoreConfirm_Normal();
                    EditScrollbarList[8].value = UploadValue;
                    EditValueShowList[8].text = Manager.Cmd_ValueConfirm(5).ToString();
                    EditValueShowList[9].text = Manager.Cmd_ValueConfirm(6).ToString();
                    EditValueShowList[10].text = Manager.Cmd_ValueConfirm(7).ToString();
                }
                break;
            case 6:
                UploadValue = Manager.NowRate_Score_Lv2;

                if (EditScrollbarList[9].value != Manager.NowRate_Score_Lv2)
                {
                    UploadValue = EditScrollbarList[9].value;
                }
                if (UploadValue != Manager.NowRate_Score_Lv2)
                {
                    Manager.NowRate_Score_Lv2 = UploadValue;
                    // Same handling as level 1 for the second score level.
                    Manager.Cmd_ScoreConfirm_Normal();
                    EditScrollbarList[9].value = UploadValue;
                    EditValueShowList[8].text = Manager.Cmd_ValueConfirm(5).ToString();
                    EditValueShowList[9].text = Manager.Cmd_ValueConfirm(6).ToString();
                    EditValueShowList[10].text = Manager.Cmd_ValueConfirm(7).ToString();
                }
                break;
            case 7:
                UploadValue = Manager.NowRate_Score_Lv3;
                if (EditScrollbarList[10].value != Manager.NowRate_Score_Lv3)
                {
                    UploadValue = EditScrollbarList[10].value;
                }
                if (UploadValue != Manager.NowRate_Score_Lv3)
                {
                    Manager.NowRate_Score_Lv3 = UploadValue;
                    // Same handling as level 1 for the third score level.
                    Manager.Cmd_ScoreConfirm_Normal();
                    EditScrollbarList[10].value = UploadValue;
                    EditValueShowList[8].text = Manager.Cmd_ValueConfirm(5).ToString();
                    EditValueShowList[9].text = Manager.Cmd_ValueConfirm(6).ToString();
                    EditValueShowList[10].text = Manager.Cmd_ValueConfirm(7).ToString();
                }
                break;
            case 8:
                UploadValue = Manager.NowRate_Score_Tip;
                if (EditScrollbarList[11].value != Manager.NowRate_Score_Tip)
                {
                    UploadValue = EditScrollbarList[11].value;
                }
                if (UploadValue != Manager.NowRate_Score_Tip)
                {
                    Manager.NowRate_Score_Tip = UploadValue;
                    EditScrollbarList[11].value = UploadValue;
                    // Single bar; its label index is 11 and the manager value index is 8.
                    EditValueShowList[11].text = Manager.Cmd_ValueConfirm(8).ToString();
                }
                break;
            case 9:
                UploadValue = Manager.NowRate_Score_Like;
                if (EditScrollbarList[12].value != Manager.NowRate_Score_Like)
                {
                    UploadValue = EditScrollbarList[12].value;
                }
                if (UploadValue != Manager.NowRate_Score_Like)
                {
                    Manager.NowRate_Score_Like = UploadValue;
                    EditScrollbarList[12].value = UploadValue;
                    // Single bar; its label index is 12 and the manager value index is 9.
                    EditValueShowList[12].text = Manager.Cmd_ValueConfirm(9).ToString();
                }
                break;
            case 10:
                UploadValue = Manager.NowRate_Patience;
                if (EditScrollbarList[13].value != Manager.NowRate_Patience)
                {
                    UploadValue = EditScrollbarList[13].value;
                }
                if (EditScrollbarList[14].value != Manager.NowRate_Patience)
                {
                    UploadValue = EditScrollbarList[14].value;
                }
                if (UploadValue != Manager.NowRate_Patience)
                {
                    Manager.NowRate_Patience = UploadValue;
                    EditScrollbarList[13].value = UploadValue;
                    EditScrollbarList[14].value = UploadValue;
                    // Shown as 1 + 0.1 × the converted value, with one decimal place. For example,
                    // a converted value of 5 displays 1.5 followed by the speed suffix.
                    EditValueShowList[13].text = (1 + 0.1f * Manager.Cmd_ValueConfirm(10)).ToString("F1") + "倍速";
                    EditValueShowList[14].text = (1 + 0.1f * Manager.Cmd_ValueConfirm(10)).ToString("F1") + "倍速";
                }
                break;
        }
    }
    /// <summary>
    /// Pushes every stored value into the bars and labels without comparing anything. Both callers
    /// set UnAbleChange first, so the bar writes are not fed back into the manager.
    /// </summary>
    public void Cmd_ReloadValueInfo()
    {
        EditScrollbarList[0].value = Manager.NowRate_Time;
        EditValueShowList[0].text = Manager.Cmd_ValueConfirm(0).ToString() + "秒";
        EditScrollbarList[1].value = Manager.NowRate_RefreshTime;
        EditValueShowList[1].text = "每" + Manager.Cmd_ValueConfirm(1).ToString() + "秒";
        EditScrollbarList[2].value = Manager.NowRate_NormalGuest;
        EditScrollbarList[3].value = Manager.NowRate_NormalGuest;
        EditValueShowList[2].text = Manager.Cmd_ValueConfirm(2).ToString();
        EditValueShowList[3].text = Manager.Cmd_ValueConfirm(2).ToString();
        EditScrollbarList[4].value = Manager.NowRate_SPGuest;
        EditScrollbarList[5].value = Manager.NowRate_SPGuest;
        EditValueShowList[4].text = Manager.Cmd_ValueConfirm(3).ToString();
        EditValueShowList[5].text = Manager.Cmd_ValueConfirm(3).ToString();
        EditScrollbarList[6].value = Manager.NowRate_GuestOrder;
        EditScrollbarList[7].value = Manager.NowRate_GuestOrder;
        // Order rates are recomputed before the order labels are read, matching the order used in
        // Cmd_RefreshValueInfo case 4.
        Manager.Cmd_GuestOrderRateConfirm();
        GuestOrderShowList[0].text = Manager.Cmd_ReturnCurrectOrderType(0).ToString();
        GuestOrderShowList[1].text = Manager.Cmd_ReturnCurrectOrderType(1).ToString();
        GuestOrderShowList[2].text = Manager.Cmd_ReturnCurrectOrderType(2).ToString();
        GuestOrderShowList[3].text = Manager.Cmd_ReturnCurrectOrderType(3).ToString();
        GuestOrderShowList[4].text = Manager.Cmd_ReturnCurrectOrderType(4).ToString();
        GuestOrderShowList[5].text = Manager.Cmd_ReturnCurrectOrderType(5).ToString();
        GuestOrderShowList[6].text = Manager.Cmd_ReturnCurrectOrderType(6).ToString();
        GuestOrderShowList[7].text = Manager.Cmd_ReturnCurrectOrderType(7).ToString();
        GuestOrderShowList[8].text = Manager.Cmd_ReturnCurrectOrderType(0).ToString();
        GuestOrderShowList[9].text = Manager.Cmd_ReturnCurrectOrderType(1).ToString();
        GuestOrderShowList[10].text = Manager.Cmd_ReturnCurrectOrderType(2).ToString();
        GuestOrderShowList[11].text = Manager.Cmd_ReturnCurrectOrderType(3).ToString();
        GuestOrderShowList[12].text = Manager.Cmd_ReturnCurrectOrderType(4).ToString();
        GuestOrderShowList[13].text = Manager.Cmd_ReturnCurrectOrderType(5).ToString();
        GuestOrderShowList[14].text = Manager.Cmd_ReturnCurrectOrderType(6).ToString();
        GuestOrderShowList[15].text = Manager.Cmd_ReturnCurrectOrderType(7).ToString();
        // Scores are recomputed once before all three score bars and labels are filled.
        Manager.Cmd_ScoreConfirm_Normal();
        EditScrollbarList[8].value = Manager.NowRate_Score_Lv1;
        EditValueShowList[8].text = Manager.Cmd_ValueConfirm(5).ToString();
        EditScrollbarList[9].value = Manager.NowRate_Score_Lv2;
        EditValueShowList[9].text = Manager.Cmd_ValueConfirm(6).ToString();
        EditScrollbarList[10].value = Manager.NowRate_Score_Lv3;
        EditValueShowList[10].text = Manager.Cmd_ValueConfirm(7).ToString();
        EditScrollbarList[11].value = Manager.NowRate_Score_Tip;
        EditValueShowList[11].text = Manager.Cmd_ValueConfirm(8).ToString();
        EditScrollbarList[12].value = Manager.NowRate_Score_Like;
        EditValueShowList[12].text = Manager.Cmd_ValueConfirm(9).ToString();
        EditScrollbarList[13].value = Manager.NowRate_Patience;
        EditScrollbarList[14].value = Manager.NowRate_Patience;
        // Uses the same 1 + 0.1 × value formula as case 10 of Cmd_RefreshValueInfo.
        EditValueShowList[13].text = (1 + 0.1f * Manager.Cmd_ValueConfirm(10)).ToString("F1") + "倍速";
        EditValueShowList[14].text = (1 + 0.1f * Manager.Cmd_ValueConfirm(10)).ToString("F1") + "倍速";
    }
    #endregion 
    //-------------------
    //
    #region 数值控制面板
    //合并各项基础数据
    public void Cmd_CombieValueData()
    {
        //合并各项参数的方法
        Manager.Cmd_CombieStatus();
    }
    //打包当前的关卡内容
    public void Cmd_OutPutValueData(int Tip)
    {
        // On success the manager's packed string is shown for copying. On failure the box is
        // cleared, and the tip appears only when Tip is 1, so other values give a silent check.
        if (Manager.Cmd_OutputQuestStatus())
        {
            // Reads OutPutDataValue after the call, which is the value shown once packing
            // succeeds.
            OutPutQuestData.text = Manager.OutPutDataValue;
        }
        else
        {
            OutPutQuestData.text = "";
            if (Tip == 1)
            {
                UnableTip.text = "尚有核心数据没有配置，请配置完成后再尝试。";
                UnableTipTimer = UnableTipTime;
            }
        }
    }
    //关卡内容载入
    public void Cmd_LoadValueData()
    {
        //关卡载入以及刷新当前参数显示
        if (Manager.Cmd_LoadQuestStatus(OutPutQuestData.text))
        {
            //请勿执行事件更新
            UnAbleChange = true;

            //刷新当前模式显示
            Cmd_ChangeQuestType(Manager.NowSelectMode);
            //刷新当前地图显示
            Cmd_RefreshSelectMap(Manager.NowSelectMap);
            //数值显示信息更新
            Cmd_ReloadValueInfo();
            //更新相同顾客选择信息
            Cmd_SameGueetConfirm();
            //升级动能图标以及当前选择信息初始化
            Cmd_CreatLvUpIcon();
            //文字
            Cmd_LvUpInfoConfirm(Manager.NowSelectLvUpType);
            // Unlike Update's replay, the edit section and open panel are not re-applied here.
            // Lock overlays are refreshed through the mode and map calls. After UnAbleChange is
            // cleared, the manager recombines its parameters and confirms entry.
            Cmd_CookerConfirm(Manager.NowSelectCookerType);

            //执行数据更新
            UnAbleChange = false;


            //强迫刷新一次参数
            Manager.Cmd_CombieStatus();
            //确认载入，强制刷新界面元素
            Manager.Cmd_EnterGameConfirm();

        }
        else
        {
            // A failed load changes no UI state and leaves the typed text in place, only showing
            // the tip.
            UnableTip.text = "关卡数据不完整，请确认后重新输入。";
            UnableTipTimer = UnableTipTime;
        }
    }
    #endregion
    //------------------------------------------------------------------------------------------
    #region 刷新 角色列表的信息
    #region 刷新角色编辑元件的显示
    //创建角色选择列表
    public void Cmd_CreatEventIcon()
    {
        //清空滑动条
        SlideBar_Guest.numberOfSteps = 0;
        //删除旧图标
        for (int i = GuestIcon_Grid.transform.childCount - 1; i >= 0; i--)
        {
            // Removes every existing child. Destroy takes effect at the end of the frame, so the
            // new icons sit alongside the old ones until then.
            Destroy(GuestIcon_Grid.transform.GetChild(i).gameObject);
        }
        //清空角色列表
        GuestList = new List<WorkShop_Panel_GuestInfo>();
        // Counts the icons created and feeds the row calculation below. Only non-default events
        // whose UnableMap does not contain the current map get an icon.
        int index = 0;
        //创建角色选择图标
        foreach (QuestEventInfo EventInfo in Manager.QuestEventList)
        {
            //确认不能符合地图的角色情况
            if (EventInfo.DefaultEvent == false && EventInfo.UnableMap.Contains(Manager.NowSelectMap) == false)
            {
                //添加当前生成的选择列表元件
                WorkShop_Panel_GuestInfo NewGuest = Instantiate(GuestIcon_Prefab, GuestIcon_Grid.transform).GetComponent<WorkShop_Panel_GuestInfo>();
                //传递仓库管理器
                NewGuest.Manager = Manager;
                //传递界面用于重建信息
                NewGuest.Panel = this;
                //赋值当前顾客图标信息
                NewGuest.CurrectGuestData = EventInfo;
                //获取旋转信息——通过生成的角色的Spine图标
                NewGuest.Cmd_RefreshSpineInfo();

                //添加角色进入当前列表
                GuestList.Add(NewGuest);

                //排序角色到最近的位置
                index += 1;
            }
        }
        //根据角色分布排序，控制滑动条的滑动数量
        int TargetNumber = 0;
        // Computes rows as index / 3 rounded up. For 7 icons the loop runs through 7, 4, 1 and
        // stops at -2, giving 3 rows. With no icons the bar gets 0 steps.
        while (index > 0)
        {
            index -= 3;
            TargetNumber += 1;
        }
        // One slider step per row of three icons.
        SlideBar_Guest.numberOfSteps = TargetNumber;

        // 重新设置容器的高度以适应所有的按钮
        float FinalHeight = (GuestIcon_Grid.GetComponent<GridLayoutGroup>().cellSize.y + GuestIcon_Grid.GetComponent<GridLayoutGroup>().spacing.y) * TargetNumber + GuestIcon_Grid.GetComponent<GridLayoutGroup>().padding.top + GuestIcon_Grid.GetComponent<GridLayoutGroup>().padding.bottom;
        // Height is (cell height + vertical spacing) × rows + top and bottom padding. For example,
        // cell 100, spacing 10, 3 rows and padding 20 + 20 give 370; spacing is counted for the
        // last row as well.
        GuestIcon_Grid.transform.GetComponent<RectTransform>().sizeDelta = new Vector2(GuestIcon_Grid.transform.GetComponent<RectTransform>().sizeDelta.x, FinalHeight);
    }
    #endregion 
    //-------------------
    //
    #region 与 是否可以生成相同角色 相关的方法
    //刷新当前按钮信息
    public void Cmd_SameGueetConfirm()
    {
        // 0 hides the mark and 1 shows it; any other value leaves the mark as it was.
        switch (Manager.AbleSameGuest)
        {
            case 0: SameGuest_Mark.enabled = false; break;
            case 1: SameGuest_Mark.enabled = true; break;
        }
    }
    //切换当前相同角色生成的开关
    public void Cmd_ChangeSameGuestConfirm()
    {
        // Flips between 0 and 1; any other value is left unchanged, and the mark is redrawn either
        // way.
        switch (Manager.AbleSameGuest)
        {
            case 0:Manager.AbleSameGuest = 1;break;
            case 1: Manager.AbleSameGuest = 0; break;
        }
        //刷新对应开启的显示
        Cmd_SameGueetConfirm();
    }
    #endregion
    #endregion

    //------------------------------------------------------------------------------------------
    #region 刷新 厨具和食材选择列表的信息
    #region 刷新角色编辑元件的显示
    public void Cmd_CreatLvUpIcon()
    {
        //删除旧图标
        for (int i = LvUpIcon_Grid.transform.childCount - 1; i >= 0; i--)
        {
            // Clears the grid, fillers included, before the upgrade and food groups are rebuilt.
            Destroy(LvUpIcon_Grid.transform.GetChild(i).gameObject);
        }
        //清空厨具和食材的列表
        LvUpButtonList = new List<WorkShop_Panel_LvUpInfo>();
        // New lists replace the old ones, so buttons still waiting for deferred destruction are no
        // longer refreshed.
        FoodButtonList = new List<WorkShop_Panel_FoodInfo>();
        // Counts every cell, fillers included, so that the final row count is exact.
        int index = 0;
        //创建厨具选择图标
        foreach (LvUpInfo CurrectLvInfo in Manager.AllLvUpInfo)
        {
            // Only upgrades with UnAbleGet false receive a button.
            if (CurrectLvInfo.UnAbleGet == false)
            {
                index += 1;

                //添加当前生成的选择列表元件
                WorkShop_Panel_LvUpInfo NewInfo = Instantiate(LvUpIcon_Prefab, LvUpIcon_Grid.transform).GetComponent<WorkShop_Panel_LvUpInfo>();
                //传递仓库管理器
                NewInfo.Manager = Manager;
                //传递界面用于重建信息
                NewInfo.Panel = this;
                //赋值当前顾客图标信息
                NewInfo.CurrectLvUpInfo = CurrectLvInfo;

                //添加角色进入当前列表
                LvUpButtonList.Add(NewInfo);

            }
        }
        // Pads the group to a full row. With 7 cells, 3 - 7 % 3 = 2 fillers bring it to 9. With 9
        // cells the result is 3, which resets to 0, and an empty group also gets no fillers.
        int FillGirdCount = 3 - index % 3;
        if (FillGirdCount == 3) { FillGirdCount = 0; }
        for (int i = 0; i < FillGirdCount; i++)
        {
            index += 1;
            Instantiate(Empty_Prefab, LvUpIcon_Grid.transform);
        }
        //创建食材选择图标
        foreach (FoodTypeData FoodData in Manager.AllFoodList)
        {
            // AllFoodList is scanned three times, once per food type 0, 1 and 2, so each type
            // forms its own block. Foods of any other type get no button.
            if (FoodData.FoodType == 0)
            {
                index += 1;
                //添加当前生成的选择列表元件
                WorkShop_Panel_FoodInfo NewFood = Instantiate(FoodIcon_Prefab, LvUpIcon_Grid.transform).GetComponent<WorkShop_Panel_FoodInfo>();
                //传递仓库管理器
                NewFood.Manager = Manager;
                //传递界面用于重建信息
                NewFood.Panel = this;
                //赋值当前顾客图标信息
                NewFood.CurrectFoodInfo = FoodData;
                //添加角色进入当前列表
                FoodButtonList.Add(NewFood);
            }
        }
        // Pads the type-0 food block so that type 1 starts on a new row.
        FillGirdCount = 3 - index % 3;
        if (FillGirdCount == 3) { FillGirdCount = 0; }
        for (int i = 0; i < FillGirdCount; i++)
        {
            index += 1;
            Instantiate(Empty_Prefab, LvUpIcon_Grid.transform);
        }
        foreach (FoodTypeData FoodData in Manager.AllFoodList)
        {
            if (FoodData.FoodType == 1)
            {
                index += 1;
                //添加当前生成的选择列表元件
                WorkShop_Panel_FoodInfo NewFood = Instantiate(FoodIcon_Prefab, LvUpIcon_Grid.transform).GetComponent<WorkShop_Panel_FoodInfo>();
                //传递仓库管理器
                NewFood.Manager = Manager;
                //传递界面用于重建信息
                NewFood.Panel = this;
                //赋值当前顾客图标信息
                NewFood.CurrectFoodInfo = FoodData;
                //添加角色进入当前列表
                FoodButtonList.Add(NewFood);
            }
        }
        // Pads the type-1 food block so that type 2 starts on a new row.
        FillGirdCount = 3 - index % 3;
        if (FillGirdCount == 3) { FillGirdCount = 0; }
        for (int i = 0; i < FillGirdCount; i++)
        {
            index += 1;
            Instantiate(Empty_Prefab, LvUpIcon_Grid.transform);
        }
        foreach (FoodTypeData FoodData in Manager.AllFoodList)
        {
            if (FoodData.FoodType == 2)
            {
                index += 1;
                //添加当前生成的选择列表元件
                WorkShop_Panel_FoodInfo NewFood = Instantiate(FoodIcon_Prefab, LvUpIcon_Grid.transform).GetComponent<WorkShop_Panel_FoodInfo>();
                //传递仓库管理器
                NewFood.Manager = Manager;
                //传递界面用于重建信息
                NewFood.Panel = this;
                //赋值当前顾客图标信息
                NewFood.CurrectFoodInfo = FoodData;
                //添加角色进入当前列表
                FoodButtonList.Add(NewFood);
            }
        }
        // Final padding leaves index an exact multiple of 3.
        FillGirdCount = 3 - index % 3;
        if (FillGirdCount == 3) { FillGirdCount = 0; }
        for (int i = 0; i < FillGirdCount; i++)
        {
            index += 1;
            Instantiate(Empty_Prefab, LvUpIcon_Grid.transform);
        }

        //根据角色分布排序，控制滑动条的滑动数量
        int TargetNumber = 0;
        // Because index is now a multiple of 3, this equals index / 3. For example, 12 cells give
        // 4 rows.
        while (index > 0)
        {
            index -= 3;
            TargetNumber += 1;
        }
        SlideBar_LvUp.numberOfSteps = TargetNumber;

        // 重新设置容器的高度以适应所有的按钮
        float FinalHeight = (LvUpIcon_Grid.GetComponent<GridLayoutGroup>().cellSize.y + LvUpIcon_Grid.GetComponent<GridLayoutGroup>().spacing.y) * TargetNumber + LvUpIcon_Grid.GetComponent<GridLayoutGroup>().padding.top + LvUpIcon_Grid.GetComponent<GridLayoutGroup>().padding.bottom;
        // Uses the same height formula as the guest grid.
        LvUpIcon_Grid.transform.GetComponent<RectTransform>().sizeDelta = new Vector2(LvUpIcon_Grid.transform.GetComponent<RectTransform>().sizeDelta.x, FinalHeight);

    }
    #endregion
    //-------------------
    //
    #region 刷新厨具和食材选取状态
    // 刷新全部的厨具和食材
    public void Cmd_RefreshLvUpInfo()
    {
        // Asks each upgrade and food button to recheck its own state against the manager. Buttons
        // from earlier rebuilds are not reached.
        foreach (WorkShop_Panel_LvUpInfo LvUpButton in LvUpButtonList)
        {
            LvUpButton.Cmd_SelectConfirm();
        }
        foreach (WorkShop_Panel_FoodInfo FoodButton in FoodButtonList)
        {
            FoodButton.Cmd_ButtonStatusConfirm();
        }

    }
    #endregion
    //-------------------
    //
    #region 刷新关卡调整类型
    //刷新关卡的调整类型
    public void Cmd_CookerConfirm(int NowCookType)
    {
        // Icon 1 is shown only for type 1; every other value, including 0 and -1, shows icon 0.
        Manager.NowSelectCookerType = NowCookType;
        SelectCookerIcons[0].enabled = false;
        SelectCookerIcons[1].enabled = false;
        if (NowCookType != 1)
        {
            SelectCookerIcons[0].enabled = true;
        }
        else
        {
            SelectCookerIcons[1].enabled = true;
        }
        //确认关卡调整中涉及的厨具食材状态
        Cmd_RefreshLvUpInfo();
    }
    //刷新关卡的厨具/食材调整类型
    public void Cmd_LvUpInfoConfirm(int LvUpType)
    {
        // Stored first, then possibly replaced when the incoming value is -1.
        Manager.NowSelectLvUpType = LvUpType;
        switch (Manager.NowSelectLvUpType)
        {
            case -1:
                // -1 resolves to 1 for mode 3 and 0 otherwise. That call only stores the result:
                // panels and sprite stay as they were until the next call with 0 or 1.
                if (Manager.NowSelectMode == 3)
                {
                    Manager.NowSelectLvUpType = 1;
                }
                else
                {
                    Manager.NowSelectLvUpType = 0;
                }
                break;
            case 0:
                //选择的是厨具
                LvUpPanels[0].SetActive(false);
                LvUpPanels[1].SetActive(true);
                // Upgrade type 0 shows sprite 0; types other than -1, 0 and 1 are stored but
                // change no panel or sprite.
                NowLvUpType.sprite = NowLvUpType_Sprite[0];
                break;
            case 1:
                //选择的是食材
                LvUpPanels[0].SetActive(false);
                LvUpPanels[1].SetActive(true);
                NowLvUpType.sprite = NowLvUpType_Sprite[1];
                //确保时间轴模式下食材的说明不被加载
                Manager.MealIDList[0] = 0;
                Manager.MealIDList[1] = 0;
                Manager.MealIDList[2] = 0;
                break;
        }

        //确认关卡调整中涉及的厨具食材状态
        Cmd_RefreshLvUpInfo();

    }
    #endregion
    #endregion

    //------------------------------------------------------------------------------------------
    #region 上传关卡数据至云端的相关功能
    //呼出/隐藏上传面板
    public void Cmd_UploadPanel_Active()
    {
        //先用打包来确认数据完整性
        if (Manager.Cmd_OutputQuestStatus())
        {
            // The panel toggles only when packing succeeds, and the name box is emptied on both
            // open and close.
            OutPutQuestData.text = Manager.OutPutDataValue;
            QuestName_InputZone.text = "";
            UploadPanel.SetActive(!UploadPanel.activeSelf);
        }
        else
        {
            // A failed pack leaves the panel in its current state and shows the missing-data tip.
            OutPutQuestData.text = "";
            UnableTip.text = "尚有核心数据没有配置，请配置完成后再尝试。";
            UnableTipTimer = UnableTipTime;
        }
    }
    //上传关卡的方法
    public void  Cmd_Upload_Action()
    {
        //确认输入框不为空
        if(QuestName_InputZone.text=="")
        {
            // Only an exactly empty name is refused; a name made only of spaces passes this check.
            UnableTip.text = "关卡尚未未命名，无法上传。";
            UnableTipTimer = UnableTipTime;
        }
        else
        {
            // With a name present, this only sets the tip text and restarts the tip timer.
            UnableTip.text = "触发了一次关卡上传事件。";
            UnableTipTimer = UnableTipTime;
        }
    }
    #endregion 
}
