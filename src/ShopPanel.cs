/*
 * Runs the upgrade shop: it chooses an unlocked character entry from UnitSpines, fills LvUp_Grid
 * with icons for that character's upgrades, works out the character's level from experience, and
 * handles buying. Cmd_TypeChangeConfirm is the central refresh. It rebuilds the icons, the level
 * display and the detail text, and flags SelectSlot to re-center; Start, the frame countdown in
 * Update and opening the panel all go through it. Icons call back in to set SelectingLvUpInfo,
 * then Cmd_AbleLvUpConfirm and Cmd_ShowLvUpInfo. Cmd_LvUpConfirm then spends the NowNeedCost and
 * obeys the AbleLvUp that this check left behind. All game data is read from and written to the
 * shared QuestData_Calculator instance.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ShopPanel : MonoBehaviour
{
    [Tooltip("商店界面的窗口元件")]
    public GameObject ShopPanel_Unit;

    [Tooltip("升级按钮预制体")]
    public GameObject LvUp_Prefab;
    [Tooltip("升级按钮存储网格")]
    public GameObject LvUp_Grid;

    [Tooltip("选取中的升级选项")]
    [HideInInspector] public LvUpInfo SelectingLvUpInfo;
    [Tooltip("升级项的详情显示界面")]
    public GameObject LvUpInfo_ShowInfo;
    [Tooltip("升级项的名称")]
    public Text LvUpInfo_Show_Name;
    [Tooltip("升级项的名称")]
    public Text LvUpInfo_Show_Lv;
    [Tooltip("升级项的效果描述")]
    public Text LvUpInfo_Show_Describe;

    /// <summary>
    /// SelectionID of the current UnitSpines entry, compared with the Type field of upgrades,
    /// characters and growth entries to pick out the ones shown.
    /// </summary>
    [Tooltip("当前选取的大类")]
    public string NowSelection;
    [Tooltip("商店界面的角色立绘")]
    public List<SpineInfo> UnitSpines;

    //===============================================================角色选取部分
    [Header("角色选取部分——————————————————")]
    public int NowSelectPhace;
    [Tooltip("滑动距离")]
    public float SlideDis;
    [Tooltip("判定时间。超过这个时间就不判定为划动")]
    public float ActiveTime;

    [Tooltip("判定时间计时器")]
    [HideInInspector]public float ActiveTimer;
    [Tooltip("初始坐标")]
    public Vector2 StartPos;
    [Tooltip("结束坐标")]
    public Vector2 EndPos;
    [Tooltip("是否启动")]
    [HideInInspector]public bool Active;
    [Tooltip("在范围内划动")]
    public bool TouchInZone;

    //================================================================角色经验部分
    [Header("角色经验部分——————————————————")]
    [Tooltip("选取的角色信息")]
    public LvUpCharacterInfo CurrectCharacter;
    [Tooltip("等级显示")]
    public Text CharacterLv_Show;
    [Tooltip("经验显示")]
    public Text CharacterExp_Show;
    [Tooltip("经验进度条")]
    public Image CharacterExp_Bar;
    public List<Color> Lv_Color;    
    [Tooltip("经验进度条的动画状态机")]
    public Animator CharacterExp_Bar_Animator;

    [Tooltip("角色当前的升级项")]
    public LvUpInfo NowCharacterLvUpInfo;
    public ShopPanel_LvUpIcon GrowLvUpInfo;
    [Tooltip("选取进入商店的按钮的动画状态机")]
    public Animator GrowLvUpInfoAnimator;

    //=================================================================商店按钮部分
    [Header("商店按钮部分——————————————————")]
    [Tooltip("选取进入商店的按钮的动画状态机")]
    public Animator ShopEnterAnimator;

    /// <summary>
    /// Last PlayerMode seen by Update, so that Cmd_UnlockConfirm reruns only when the mode changes.
    /// </summary>
    [Tooltip("本地记录的游玩模式")]
    public int PlayerMode_LocalSave;

    /// <summary>
    /// Frames left before Update calls Cmd_TypeChangeConfirm(0); zero or below means nothing is
    /// pending. A value of 3 refreshes on the third Update that follows.
    /// </summary>
    public int refreshDelay;

    //＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝
    //UI显示模块相关脚本
    [Header("UI显示模块相关脚本————————————————")]
    [Tooltip("引用滑动模块")]
    public ShopPanel_SelectSlot SelectSlot;


    [Tooltip("升级按钮")]
    public GameObject LvUpButton;
    [Tooltip("升级按钮图片")]
    public Image LvUpButtonImage;
    [Tooltip("升级按钮不同的状态")]
    public List<Sprite> ButtonSprite;
    /// <summary>
    /// Price from the last Cmd_AbleLvUpConfirm for SelectingLvUpInfo at its current level; the
    /// confirm dialog shows it and Cmd_LvUpConfirm deducts it.
    /// </summary>
    [Tooltip("当前升级所需费用")]
    public int NowNeedCost;
    /// <summary>
    /// Gate read by Cmd_OpenSecondConfirm and Cmd_LvUpConfirm; only Cmd_AbleLvUpConfirm sets it.
    /// </summary>
    [Tooltip("可以升级")]
    public bool AbleLvUp;
    [Tooltip("当前升级所需的费用-外部显示")]
    public Text NowValue_Show;

    //===============================================================升级部分
    [Header("升级二次确认模块——————————————————————————————")]
    [Header("二次确认面板")]
    public GameObject DoubleChackPanel;
    public Text Confirm_Show;
    //=====================================================音效部分
    [Header("音效部分————————————————————")]
    [Tooltip("升级音效")]
    public AudioClip LvUpSE;
    [Tooltip("点选音效")]
    public AudioClip SelectSE;

    /// <summary>
    /// Starts from entry 0 and runs Cmd_UnlockConfirm first, so that NowSelectPhace already points
    /// at an unlocked entry. Cmd_TypeChangeConfirm(0) repeats its zero step until it lands on an
    /// unlocked entry.
    /// </summary>
    void Start()
    {
        NowSelectPhace = 0;
        NowSelection = UnitSpines[NowSelectPhace].SelectionID;
        Cmd_UnlockConfirm();
        Cmd_TypeChangeConfirm(0);
    }
    private void Update()
    {
        // The unlock flags are recomputed only when the player mode differs from the local copy.
        if (PlayerMode_LocalSave != QuestData_Calculator.Instance.PlayerMode)//如果出现变化
        {
            PlayerMode_LocalSave = QuestData_Calculator.Instance.PlayerMode;
            Cmd_UnlockConfirm();
        }

        // Counts down one per frame and fires the full refresh once, on the frame it reaches zero.
        if (refreshDelay > 0)
        {
            refreshDelay -= 1;
            if(refreshDelay <= 0)
            {
                Cmd_TypeChangeConfirm(0);
            }
           
        }
    }
    /// <summary>
    /// Copies each entry's unlock map from the character with the same Type, marks the entry
    /// unlocked when NowPlayMap has reached it, then moves the selection onto an unlocked entry.
    /// </summary>
    public void Cmd_UnlockConfirm()
    {
        List<ScoreInfo> ScoreDataList = QuestData_Calculator.Instance.AllScoreInfo;
        List<LvUpCharacterInfo> ALL_Character = QuestData_Calculator.Instance.CharacterInfoList;
        foreach (SpineInfo i in UnitSpines)
        {
            foreach(LvUpCharacterInfo j in ALL_Character)
            {
                // When several characters share a Type, the last one in the list decides
                // UnlockQuest.
                if(i.SelectionID == j.Type)
                {
                    i.UnlockQuest = j.UnlockLayer;
                }
            }
            i.Unlock = false;
            // An entry with UnlockQuest 3 is unlocked once NowPlayMap is 3 or higher.
            if (QuestData_Calculator.Instance.NowPlayMap >= i.UnlockQuest)
            {
                i.Unlock = true;
            }
        }

        // Walks forward from the current entry, wrapping, for at most Count steps. Example: 3
        // entries, current 1 locked, 2 unlocked gives phase 2. If none is unlocked, NowSelection
        // is left unchanged.
        for(int i = 0; i < UnitSpines.Count; i++)//确保当前选择的是已解锁项
        {
            if (!UnitSpines[NowSelectPhace].Unlock)
            {
                NowSelectPhace += 1;
                if(NowSelectPhace >= UnitSpines.Count)
                {
                    NowSelectPhace = 0;
                }
            }
            else
            {
                NowSelection = UnitSpines[NowSelectPhace].SelectionID;
                break;
            }
        }
    }
    /// <summary>
    /// Type is the step: -1 or +1 moves to the neighbouring character, 0 re-checks the current one.
    /// Locked entries are skipped by repeating the same step.
    /// </summary>
    public void Cmd_TypeChangeConfirm(int Type)//切换对应角色确认
    {
        bool WhileConfirm = false;
        while (!WhileConfirm)
        {
            NowSelectPhace += Type;
            // Wraps both ways: with 4 entries, stepping -1 from 0 gives 3, and stepping +1 from 3
            // gives 0.
            if (NowSelectPhace < 0)
            {
                NowSelectPhace = UnitSpines.Count - 1;
            }
            if(NowSelectPhace >= UnitSpines.Count)
            {
                NowSelectPhace = 0;
            }
            if (UnitSpines[NowSelectPhace].Unlock)
            {
                WhileConfirm = true;
            }
        }

        NowSelection = UnitSpines[NowSelectPhace].SelectionID;
        // Icons are rebuilt before the experience and detail refresh so that SelectingLvUpInfo
        // comes from the new character's list when it was empty.
        Cmd_RefreshLvUpInfoIcon();//刷新面板
        Cmd_CharacterExpConfirm();
        // SelectSlot rebuilds its child list on a later frame, after the icons destroyed here have
        // gone.
        SelectSlot.NeedRefresh = true;
        Cmd_ShowLvUpInfo();
    }
    /// <summary>
    /// Replaces every icon in LvUp_Grid with fresh icons for the current character, sorted by cost,
    /// and shows only the matching character art.
    /// </summary>
    public void Cmd_RefreshLvUpInfoIcon()//刷新生成升级项目图标
    {
        // Goes backwards over the children. Destroy removes objects only at the end of the frame,
        // so childCount still counts them until then.
        for (int i = LvUp_Grid.transform.childCount - 1; i >= 0; i--)
        {
            Destroy(LvUp_Grid.transform.GetChild(i).gameObject);
        }
        List<LvUpInfo>  LvUpList = QuestData_Calculator.Instance.LvUpInfoList;
        foreach (LvUpInfo i in LvUpList)
        {
            // Sort key only: a base of 100 at level 2 gives 300. The price actually charged is
            // computed separately by doubling.
            i.NowCost = i.Cost_Base * (i.NowLv+1);
        }
        // Sorts the shared LvUpInfoList in place, so other readers of that list see it in this
        // order too.
        LvUpList.Sort((x, y) => x.NowCost.CompareTo(y.NowCost));
        foreach (LvUpInfo i in LvUpList)
        {
            // Keeps only upgrades for the selected character whose unlock map has been reached.
            if (i.Type == NowSelection && i.UnlcokMap <= QuestData_Calculator.Instance.NowPlayMap)
            {
                ShopPanel_LvUpIcon A = Instantiate(LvUp_Prefab, LvUp_Grid.transform).GetComponent<ShopPanel_LvUpIcon>();
                A.Manager = this;
                A.CurrectLvUpInfo = i;
                // Only fills an empty selection, picking the cheapest shown upgrade; an existing
                // selection is kept.
                if(SelectingLvUpInfo == null)
                {
                    SelectingLvUpInfo = i;
                }
            }
        }
        // Exactly the art entries whose SelectionID matches NowSelection are shown; all others are
        // hidden.
        foreach (SpineInfo i in UnitSpines)
        {
            if(i.SelectionID == NowSelection)
            {
                i.CurrectSpine.SetActive(true);
            }
            else
            {
                i.CurrectSpine.SetActive(false);
            }
        }
    }
    /// <summary>
    /// Finds the selected character, turns its total experience into a level and progress, and
    /// pushes that level into the character's growth upgrade and its display icon.
    /// </summary>
    public void Cmd_CharacterExpConfirm()
    {
        // With no matching character, CurrectCharacter keeps its earlier value.
        foreach(LvUpCharacterInfo i in QuestData_Calculator.Instance.CharacterInfoList)
        {
            if(i.Type == NowSelection)
            {
                CurrectCharacter = i;  
                break;
            }
        }
        int ExNow = CurrectCharacter.NowExp;
        int UpNow = 0;
        int UpBase = 500;
        int UpNow_Need = 500;
        // Each level needs 500 more than the last: 500, 1000, 1500. With NowExp 1200, level 1 uses
        // 500, leaving 700 below 1000, so the display shows "700/1000" and a bar at 0.7.
        while (ExNow >=  UpNow_Need)
        {
            UpNow += 1;
            ExNow -= UpNow_Need;
            UpNow_Need += UpBase;
        }
        // ExLv is added on top of the level earned from experience.
        UpNow += CurrectCharacter.ExLv;

        CharacterLv_Show.text = UpNow.ToString();
        // Lv_Color[1] marks a level that includes ExLv, Lv_Color[0] a plain one; the list needs at
        // least two colors.
        if(CurrectCharacter.ExLv > 0)
        {
            CharacterLv_Show.color = Lv_Color[1]; 
        }
        else
        {
            CharacterLv_Show.color = Lv_Color[0];
        }
        CharacterExp_Show.text = ExNow.ToString() + "/" + UpNow_Need.ToString();
        CharacterExp_Bar.fillAmount = (float)ExNow / (float)UpNow_Need;

        //在自动升级项目里寻找当前选中的自动升级项
        GrowLvUpInfo TargetGrow = null;
        foreach (GrowLvUpInfo i in QuestData_Calculator.Instance.GrowLvUpInfoList)
        {
            if (i.Type == NowSelection)
            {
                TargetGrow = i;break;
            }
        }
        // The jump animation plays only when the computed level differs from the one stored
        // before.
        if(TargetGrow.NowLv != UpNow)
        {
            GrowLvUpInfoAnimator.Play("商店_升级项_跳");
        }
        TargetGrow.NowLv = UpNow;
        // The shared GrowLvUpInfo icon is pointed at this character's growth entry and recounted
        // so that its icon and text follow the new level.
        GrowLvUpInfo.CurrectLvUpInfo = TargetGrow;//刷新用于显示的升级项目
        GrowLvUpInfo.Cmd_CountCost();
    }
    /// <summary>
    /// Toggles the shop window and switches the entry button's animation to match.
    /// </summary>
    public void Cmd_ButtonDown_OpenShopPanel()
    {
        if (!ShopPanel_Unit.activeSelf)
        {
            // The refresh runs before the window appears, so it opens on current data.
            Cmd_TypeChangeConfirm(0);
            ShopPanel_Unit.SetActive(true);
            ShopEnterAnimator.Play("商店按钮_选中");
        }
        else
        {
            ShopPanel_Unit.SetActive(false);
            ShopEnterAnimator.Play("商店按钮_默认");
        }
    }
    /// <summary>
    /// Fills the detail view from SelectingLvUpInfo, or hides it when nothing is selected.
    /// </summary>
    public void Cmd_ShowLvUpInfo()
    {
        if(SelectingLvUpInfo != null)
        {
            LvUpInfo_ShowInfo.SetActive(true);
            // MaxLv -1 means no cap: "Lv.3/Lv.5" with a cap, "Lv.3" without.
            if (SelectingLvUpInfo.MaxLv != -1)
            {
                LvUpInfo_Show_Lv.text = "Lv." + SelectingLvUpInfo.NowLv.ToString() + "/Lv." + SelectingLvUpInfo.MaxLv.ToString();
            }
            else
            {
                LvUpInfo_Show_Lv.text = "Lv." + SelectingLvUpInfo.NowLv.ToString();
            }
            LvUpInfo_Show_Name.text = SelectingLvUpInfo.Name;
            LvUpInfo_Show_Describe.text = SelectingLvUpInfo.Describe;
            // The first NameLvInfo for the current level replaces the name and description; the
            // return stops any later entries.
            foreach(NameLvInfo i in SelectingLvUpInfo.NameLvInfoList)
            {
                if(SelectingLvUpInfo.NowLv == i.Lv)
                {
                    LvUpInfo_Show_Name.text = i.Name;
                    LvUpInfo_Show_Describe.text = i.Describe;
                    return;
                }
            }
        }
        else
        {
            LvUpInfo_ShowInfo.SetActive(false);
        }
    }
    /// <summary>
    /// Works out the price of SelectingLvUpInfo and whether it can be bought, and sets the button
    /// sprite, label and AbleLvUp. IsGrowTypeLvUp hides the button for upgrades that follow the
    /// character's level.
    /// </summary>
    public void Cmd_AbleLvUpConfirm(bool IsGrowTypeLvUp)
    {
        int value = SelectingLvUpInfo.Cost_Base;//获取基础费用
        // The price doubles per level: a base of 100 at level 3 gives 800.
        for(int i = 0; i < SelectingLvUpInfo.NowLv; i++)//实际费用
        {
            value = value * 2;
        }
        NowNeedCost = value;//展示得到具体需求
        // A nonzero SpecialValue for the current level replaces the doubled price.
        foreach (NameLvInfo i in SelectingLvUpInfo.NameLvInfoList)
        {
            if (i.Lv == SelectingLvUpInfo.NowLv && i.SpecialValue != 0)
            {
                NowNeedCost = i.SpecialValue;
                break;
            }
        }

        //判断是否可以升级
        bool The_MaxkLv = false;
        // Max level means NowLv >= MaxLv, unless MaxLv is -1. A premise fails when any upgrade
        // whose ID is listed in PremiseLvUpInfo is still at level 0 or below.
        bool The_PremiseCorrect = true;
        //是否已满级
        if(SelectingLvUpInfo.NowLv >= SelectingLvUpInfo.MaxLv && SelectingLvUpInfo.MaxLv != -1)
        {
            The_MaxkLv = true;
        }
        //判断是否满足前置升级项目
        foreach(LvUpInfo i in QuestData_Calculator.Instance.LvUpInfoList)
        {
            if(SelectingLvUpInfo.PremiseLvUpInfo.Contains(i.ID))//如果含有前置项目
            {
                if(i.NowLv <= 0)
                {
                    The_PremiseCorrect = false;
                    break;
                }
            }
        }
        LvUpButton.SetActive(true);
        //可升级
        if (The_PremiseCorrect && !The_MaxkLv && NowNeedCost <= QuestData_Calculator.Instance.Coin)
        {
            // Buyable only when premises are met, the level is not capped and the price fits in
            // Coin; a price of 800 with exactly 800 coins passes.
            LvUpButtonImage.sprite = ButtonSprite[0];
            AbleLvUp = true;
            NowValue_Show.text = NowNeedCost.ToString();
        }
        //不可升级
        else
        {
            LvUpButtonImage.sprite = ButtonSprite[1];
            AbleLvUp = false;
            // Label priority: max level, then locked by premise, otherwise the price, which was
            // too high.
            if (The_MaxkLv)
            {
                NowValue_Show.text ="已满级";
            }
            else if (!The_PremiseCorrect)
            {
                NowValue_Show.text = "未解锁";
            }
            else
            {
                NowValue_Show.text = NowNeedCost.ToString();
            }
        }
        //如果是跟随角色等级的项目
        if (IsGrowTypeLvUp)
        {
            // Growth upgrades are never bought here, whatever the checks above found.
            LvUpButton.SetActive(false);
            AbleLvUp = false;
        }
    }
    //======================================================================升级二次确认模块
    public void Cmd_OpenSecondConfirm()
    {
        // A second press closes the panel. It opens only while AbleLvUp holds.
        if (!DoubleChackPanel.activeSelf)
        {
            if (AbleLvUp)
            {
                DoubleChackPanel.SetActive(true);
                if (DoubleChackPanel.activeSelf)
                {
                    // Uses the name of the first NameLvInfo for the current level, even if it has
                    // no SpecialValue, else the base name.
                    string UpName = SelectingLvUpInfo.Name;
                    foreach (NameLvInfo i in SelectingLvUpInfo.NameLvInfoList)
                    {
                        if (i.Lv == SelectingLvUpInfo.NowLv)
                        {
                            UpName = i.Name;break;
                        }
                    }
                    // The price shown is NowNeedCost from the last Cmd_AbleLvUpConfirm, which is
                    // what Cmd_LvUpConfirm will deduct.
                    Confirm_Show.text = "要花费" + NowNeedCost.ToString() + "升级" + UpName + "吗？";
                }
            }
        }
        else
        {
            DoubleChackPanel.SetActive(false);
        }
    }
    /// <summary>
    /// Buys only while AbleLvUp (set by Cmd_AbleLvUpConfirm, and again after each purchase) holds, so
    /// a second press cannot pass the max level or the coins. The coins spent are also added to the
    /// character's experience.
    /// </summary>
    public void Cmd_LvUpConfirm()
    {
        if (!AbleLvUp) return;
        QuestData_Calculator.Instance.Coin -= NowNeedCost;
        CurrectCharacter.NowExp += NowNeedCost;
        // Raising the level doubles the next price, so NowNeedCost must be recomputed before
        // another purchase.
        SelectingLvUpInfo.NowLv += 1;
        CharacterExp_Bar_Animator.Play("商店经验条_跳动");
        Cmd_ShowLvUpInfo();
        // Runs after NowExp has grown, so the shown level and bar include the coins just spent.
        Cmd_CharacterExpConfirm();
        // Recomputes the price at the new level and resets AbleLvUp, which may now be false
        // because of coins or the cap.
        Cmd_AbleLvUpConfirm(false);
        // Refreshes the icon that SelectSlot last centred, taken to be the purchased one, so its
        // level label and stored price match.
        SelectSlot.closestChild_Load.GetComponent<ShopPanel_LvUpIcon>().Cmd_CountCost();
        // Saves only after every field has changed.
        QuestData_Calculator.Instance.Cmd_SaveScoreData();//存档

        SoundEffectUnit.Player.PlayOneShot(LvUpSE);
    }
}

/// <summary>
/// One selectable character: its art object and unlock state, both filled by ShopPanel.
/// </summary>
[Serializable]
public class SpineInfo
{
    [Tooltip("选取大类的ID")]
    public string SelectionID;
    [Tooltip("对应的立绘游戏元件")]
    public GameObject CurrectSpine;
    /// <summary>
    /// Copied from the matching character's UnlockLayer in Cmd_UnlockConfirm.
    /// </summary>
    public int UnlockQuest;
    /// <summary>
    /// Recomputed by Cmd_UnlockConfirm; Cmd_TypeChangeConfirm skips entries where it is false.
    /// </summary>
    public bool Unlock;
}
