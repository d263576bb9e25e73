/*
 * Drives the meal menu screen, switching between a main view that summarises each meal type and an
 * edit view that lists every meal of one type. Cmd_PanelStatusConfirm is the switch: the type
 * string "null" shows the main view, while "Burger", "Deepfried" and "Drink" show the edit view
 * and map to indices 0, 1 and 2 of MealDataList and MealIDList. Level, selection and set data are
 * read from the QuestData_Calculator and MenuPanel_MealDataConfirm singletons, and a selection in
 * the edit view writes the chosen ID back and has it saved. Update shows a crown for one randomly
 * picked burger ID and hides the rejection tip when its timer runs out.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MenuPanel : MonoBehaviour
{
    [Tooltip("当前编辑的餐品")] public string NowEditMeal;

    [Tooltip("菜单界面")] public GameObject MenuPanel_Obj;
    [Tooltip("主界面")] public GameObject MainPanel;
    [Tooltip("菜品编辑界面")] public GameObject EditPanel;

    [Tooltip("点击按钮动画")] public Animator PanelEnterAnimator;

    public int SPburger;
    public GameObject Selection_Show;
    public GameObject Selection_Crown;

    public Text TipWord;
    public float TipWordTimer;

    [Tooltip("主界面：餐品的图标元件")] public List<MenuPanel_TypeSelectIcon> Main_MealIconList;
    [Tooltip("主界面：套餐详情")] public List<Image> Main_SetInfo;

    [Tooltip("套餐详情")] public Image SetActiveMark;

    #region 餐品编辑界面

    [Tooltip("右侧的选取餐品的图标")] public Image EditIcon;
    [Tooltip("可选餐品的图标")] public GameObject MealIcon_Prefab;
    [Tooltip("可选餐品图标的存储网格")] public GameObject MealIcon_Grid;

    [Tooltip("现在选取的菜单")] public MenuData NowSelectMenu;
    [Tooltip("现在选取的餐品")] public MealInfo NowSelectMeal;

    [Tooltip("现在选取的餐品的名称")] public Text Selection_Name;
    [Tooltip("现在选取的餐品的效果描述")] public Text Selection_Describe;

    [Tooltip("当前餐品星级")] public Text CurrectLv;
    [Tooltip("当前餐品进度条")] public Image ExpBar;

    #endregion

    #region 菜单编辑

    private void Awake()
    {
        #region 初始化
        // Cleared first so the following call sees a different value and really shows the main
        // view, since Cmd_PanelStatusConfirm does nothing when the type is unchanged.
        NowEditMeal = "";
        Cmd_PanelStatusConfirm("null");
        #endregion
    }

    private void Start()
    {
        #region 获取彩蛋
        // The integer overload excludes the upper bound, so the special burger ID is 0 to 5,
        // picked once when the panel starts.
        SPburger = UnityEngine.Random.Range(0, 6);
        // Recomputes meal levels and unlock flags from the stored experience.
        MenuPanel_MealDataConfirm.Instance.Cmd_MealLvConfirm();
        #endregion
    }

    private void Update()
    {
        #region 彩蛋汉堡
        // NowSelectMeal is read only when the burger view is open, which short-circuit evaluation
        // ensures; in every other view both objects are hidden each frame.
        if (NowEditMeal == "Burger" && NowSelectMeal.MealID == SPburger)
        {
            Selection_Show.SetActive(true);
            Selection_Crown.SetActive(true);
        }
        else
        {
            Selection_Show.SetActive(false);
            Selection_Crown.SetActive(false);
        }
        #endregion

        #region 不可选取提示
        // The tip stays visible while the timer is positive and is hidden on the frame it reaches
        // zero or below; setting TipWordTimer again restarts it.
        if(TipWordTimer > 0)
        {
            TipWordTimer -= Time.deltaTime;
            TipWord.enabled = true;
            if (TipWordTimer <= 0)
            {
                TipWord.enabled = false;
            }
        }
        #endregion
    }

    /// <summary>
    /// Repeating the current type does nothing, so reopening the same view does not rebuild it. A
    /// type not in the switch is stored but changes no panel.
    /// </summary>
    public void Cmd_PanelStatusConfirm(string EditType)
    {
        #region 确认编辑状态
        if(NowEditMeal != EditType)
        {
            NowEditMeal = EditType;

            switch (NowEditMeal)
            {
                case "null":
                    #region 主界面
                    MainPanel.SetActive(true);
                    EditPanel.SetActive(false);
                    Cmd_MainPanelConfirm();
                    #endregion
                    break;
                case "Burger":
                    #region 汉堡
                    MainPanel.SetActive(false);
                    EditPanel.SetActive(true);
                    Cmd_EditPanelConfirm();
                    #endregion
                    break;
                case "Drink":
                    #region 饮料
                    MainPanel.SetActive(false);
                    EditPanel.SetActive(true);
                    Cmd_EditPanelConfirm();
                    #endregion
                    break;
                case "Deepfried":
                    #region 炸物
                    MainPanel.SetActive(false);
                    EditPanel.SetActive(true);
                    Cmd_EditPanelConfirm();
                    #endregion
                    break;
            }
        }
        #endregion
    }

    /// <summary>
    /// Index i ties Main_MealIconList[i] to MealDataList[i] and MealIDList[i], so the icon list
    /// needs at least as many entries as MealDataList. If no meal matches the stored ID, that icon
    /// keeps its previous meal.
    /// </summary>
    public void Cmd_MainPanelConfirm()
    {
        #region 确认主界面信息
        //信息确认
        for (int i = 0; i < QuestData_Calculator.Instance.MealDataList.Count; i++)
        {
            #region 加载心意值
            Main_MealIconList[i].CurrectMenuData = QuestData_Calculator.Instance.MealDataList[i];
            #endregion

            #region 加载图标
            foreach (MealInfo mealInfo in QuestData_Calculator.Instance.MealDataList[i].MealInfoList)
            {
                if (mealInfo.MealID == QuestData_Calculator.Instance.MealIDList[i])
                {
                    Main_MealIconList[i].CurrectMeal = mealInfo;
                    break;
                }
            }
            #endregion
        }

        //刷新信息
        foreach (MenuPanel_TypeSelectIcon t in Main_MealIconList)
        {
            t.Cmd_RefreshIconInfo();
        }

        #endregion

        #region 加载套餐信息
        //信息确认
        for (int i = 0; i < Main_SetInfo.Count; i++)
        {
            //搜索对应套餐ID信息
            foreach (MealInfo mealInfo in QuestData_Calculator.Instance.MealDataList[i].MealInfoList)
            {
                // Slot i looks up SetList[i] among the meals of type i, so SetList needs at least
                // Main_SetInfo.Count entries; an ID with no match leaves the slot's sprite
                // unchanged.
                if (mealInfo.MealID == MenuPanel_MealDataConfirm.Instance.SetList[i])
                {
                    Main_SetInfo[i].sprite = mealInfo.MealIcon;
                    break;
                }
            }
        }
        //显示状态
        if (MenuPanel_MealDataConfirm.Instance.SetActive)
        {
            SetActiveMark.enabled = true;
        }
        else
        {
            SetActiveMark.enabled = false;
        }
        #endregion
    }

    public void Cmd_EditPanelConfirm()
    {
        #region 确认编辑界面信息
        // The order here (burger 0, fried 1, drink 2) must match the order of MealDataList and
        // MealIDList. The method relies on NowEditMeal being one of these three, since the
        // starting value -1 is not a valid index.
        int MealIDLocation = -1;
        switch (NowEditMeal)
        {
            case "Burger":
                MealIDLocation = 0;
                break;
            case "Deepfried":
                MealIDLocation = 1;
                break;
            case "Drink":
                MealIDLocation = 2;
                break;
        }
        NowSelectMenu = QuestData_Calculator.Instance.MealDataList[MealIDLocation];

        CurrectLv.text = NowSelectMenu.NowMealLv.ToString();
        // NeedMealExp is at least 1 once Cmd_MealLvConfirm has run; for example 2 of 3 fills the
        // bar to about 0.67.
        ExpBar.fillAmount = ((float)NowSelectMenu.NowMealExp / (float)NowSelectMenu.NeedMealExp);

        //清理子级
        for (int i = MealIcon_Grid.transform.childCount - 1; i >= 0; i--)
        {
            // Destroy is deferred until the end of the frame, so the old icons are still children
            // while the new ones are added below.
            Destroy(MealIcon_Grid.transform.GetChild(i).gameObject);
        }

        // Every meal of the type gets an icon, locked ones included; the one matching the stored
        // ID also fills the right-hand details and becomes NowSelectMeal.
        foreach (MealInfo mealInfo in NowSelectMenu.MealInfoList)
        {
            if (mealInfo.MealID == QuestData_Calculator.Instance.MealIDList[MealIDLocation])
            {
                NowSelectMeal = mealInfo;
                EditIcon.sprite = mealInfo.MealIcon;
                Selection_Name.text = mealInfo.MealName;
                Selection_Describe.text = mealInfo.MealDescribe;
            }
            MenuPanel_MealIcon MealIcon = Instantiate(MealIcon_Prefab, MealIcon_Grid.transform).GetComponent<MenuPanel_MealIcon>();
            // Set right after Instantiate, before the icon's Start runs and reads info.
            MealIcon.Manager = this;
            MealIcon.info = mealInfo;
        }
        #endregion
    }

    /// <summary>
    /// Applies a click on a meal icon. Each premise names an upgrade entry and a minimum level, and
    /// the meal is selectable only if every entry exists and has reached its level. For example, a
    /// premise needing level 3 while the entry is at 2 blocks the choice and shows
    /// UnableSelectDescribe for 1.5 seconds.
    /// </summary>
    public void Cmd_ButtonDown_SelectCurrectMeal(MealInfo info)
    {
        #region 选中菜品
        int MealIDLocation = -1;
        switch (NowEditMeal)
        {
            case "Burger":
                MealIDLocation = 0;
                break;
            case "Deepfried":
                MealIDLocation = 1;
                break;
            case "Drink":
                MealIDLocation = 2;
                break;
        }

        #region 前置条件筛选
        bool canSelect = true;
        foreach(MealInfo.SelectPremise pre in info.SelectPremiseList)
        {
            LvUpInfo lvUpInfo = QuestData_Calculator.Instance.Cmd_ReturnCurrectLvUpInfo(pre.CurrectLvUpInfo);
            if(lvUpInfo == null)
            {
                canSelect = false;
                break;
            }
            if (lvUpInfo.NowLv < pre.CurrectLvUpLv)
            {
                canSelect = false;
                break;
            }
        }
        #endregion

        if (canSelect)
        {//赋值
            // The new ID is written before saving and before the burger sprites are reloaded,
            // because both read MealIDList.
            QuestData_Calculator.Instance.MealIDList[MealIDLocation] = info.MealID;
            //刷新当前界面信息
            NowSelectMeal = info;
            EditIcon.sprite = info.MealIcon;
            Selection_Name.text = info.MealName;
            Selection_Describe.text = info.MealDescribe;
            //赋值并存储
            MenuPanel_MealDataConfirm.Instance.Cmd_SaveMealInfo();
            //刷新汉堡的材料信息
            MenuPanel_MealDataConfirm.Instance.Cmd_RefreshBurgerSourceInfo();
        }
        else
        {
            TipWord.text = info.UnableSelectDescribe;
            TipWordTimer = 1.5f;
        }
        #endregion
    }

    #endregion
}
