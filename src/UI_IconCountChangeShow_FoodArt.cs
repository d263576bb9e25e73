/*
 * Shows or hides a food icon tied to an inventory and picks its sprite by the current meal ID,
 * checking again after a delay whenever the shared change event fires. Start resolves the meal ID
 * for FoodType from the active mode's meal list, stores the matching sprite on each comparison
 * entry, and fixes Mode. The event handler raises ChangeConfirm, LateUpdate turns it into
 * PointConfirm, and Update waits ActionDelay seconds before running Cmd_ItemCountComfirm. That
 * check compares exact item counts, a total count threshold, or full slots.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

//切换图标的美术信息
public class UI_IconCountChangeShow_FoodArt : MonoBehaviour
{
    [Tooltip("修改的美术元件")]
    public Image CurrectImage;
    [Tooltip("对应的仓库")]
    public EventUnit_Inventory Inventory;
    [Header("比对的物品信息列表——————————————")]
    [Tooltip("食物类型")]
    public int FoodType;

    [Tooltip("当前的食物ID")]
    public int NowFoodID;


    [Tooltip("比对的物品信息列表")]
    public List<CompareData> CompareItemData;

    [Tooltip("触发此方法时，执行一次造型的刷新")]
    public bool ChangeConfirm;
    [Tooltip("这个美术元件的跟随点位")]
    public GameObject FollowPoint;
    [Tooltip("执行一次这个美术元件的坐标信息确认")]
    [HideInInspector]
    public bool PointConfirm;
    [Tooltip("触发状态刷新时的延迟时间")]
    public float ActionDelay;
    [Tooltip("触发状态刷新时的延迟时间计时器")]
    public float ActionDelayTimer;

    #region 物品比对
    [Tooltip("只看数量模式")]
    public bool JustCountMode;
    [Tooltip("最小数量")]
    public int MinCount;
    [Tooltip("只看满了没有")]
    public bool JustMaxMode;

    public int Mode;

    public bool UnableHide;

    void Start()
    {
        EventCenter.Instance.ChangeEvent.AddListener(Cmd_ItemCountComfirm_Active);
        // Raised here so that an initial check is scheduled without waiting for an event.
        ChangeConfirm = true;


        //确认食物信息
        int LoadMode = 0;
        // Rogue mode overrides the workshop when both are active; FoodType must be a valid index
        // into whichever MealIDList is used.
        if (WorkShop_Manager.Instance.Active)
        {
            LoadMode = 1;
        }
        if (RogueMode_DataTransmitter.Instance.RogueMode_Active)
        {
            LoadMode = 2;
        }
        NowFoodID = 0;
        switch (LoadMode)
        {
            case 0:
                NowFoodID = QuestData_Calculator.Instance.MealIDList[FoodType];
                break;
            case 1:
                NowFoodID = WorkShop_Manager.Instance.MealIDList[FoodType];
                break;
            case 2:
                NowFoodID = RogueMode_DataTransmitter.Instance.MealIDList[FoodType];
                break;
        }



        Mode = 0;
        // With both flags set, JustCountMode wins and Mode is 1.
        if (JustCountMode)
        {
            Mode = 1;
        }
        else if (JustMaxMode)
        {
            Mode = 2;
        }

        // Each entry stores the first sprite whose ModeID equals the meal ID, and the image shows
        // the last entry's match; entries without a match keep their existing sprite.
        foreach (var c in CompareItemData)
        {
            foreach (var d in c.CurrectSpriteData)
            {
                if (d.ModeID == NowFoodID)
                {
                    c.CurrectSprite = d.CurrectSprite;
                    CurrectImage.sprite = c.CurrectSprite;
                    break;
                }
            }

        }

    }
    void Update()
    {
        if (FollowPoint != null)
        {
            transform.position = FollowPoint.transform.position;
        }

        // PointConfirm stays set, so the check runs again every time the timer reaches
        // ActionDelay.
        if (PointConfirm)
        {
            ActionDelayTimer += Time.deltaTime;
            if (ActionDelayTimer >= ActionDelay)
            {
                ActionDelayTimer = 0;
                Cmd_ItemCountComfirm();
                ChangeConfirm = false;
            }
        }
    }

    private void LateUpdate()
    {
        // Converting the request here means the delay starts counting on the next Update after the
        // event.
        if (ChangeConfirm)
        {
            ChangeConfirm = false;
            PointConfirm = true;
        }
    }

    //物品状态确认触发
    public void Cmd_ItemCountComfirm_Active()
    {
        ChangeConfirm = true;
    }

    //根据传入的比对物品信息，切换对应的图标美术
    public void Cmd_ItemCountComfirm()
    {
        switch (Mode)
        {
            case 0:

                CurrectImage.enabled = false;

                // No entry stops the loop, so if several match, the last matching entry with a
                // sprite decides what is shown; an entry with no items always matches.
                foreach (var m in CompareItemData)
                {
                    bool WhetherShow = true;
                    foreach (var n in m.CompareItemList)
                    {
                        bool HaveItem = false;
                        // Only the first inventory entry with the ID is checked, and its count
                        // must equal ItemCount; holding 3 when 2 are required fails in the same
                        // way as a missing item.
                        foreach (var o in Inventory.ItemList)
                        {
                            if (o.ID == n.ItemID)
                            {
                                HaveItem = true;

                                if (o.Count == n.ItemCount)
                                {
                                    break;
                                }
                                else
                                {
                                    HaveItem = false;
                                    break;
                                }
                            }
                        }

                        if (!HaveItem)
                        {
                            WhetherShow = false;
                            break;
                        }
                    }


                    //记录图标对应情况，如果图标条件符合就替换显示
                    if (WhetherShow)
                    {

                        if (m.CurrectSprite != null)
                        {
                            CurrectImage.sprite = m.CurrectSprite;


                        }
                        CurrectImage.enabled = true;

                    }
                }
                break;


            case 1:

                CurrectImage.enabled = false;

                int NowCount = 0;
                // Example: counts 1, 2 and 4 sum to 7, which shows the icon for any MinCount up to
                // 7; an empty inventory sums to 0.
                foreach (var o in Inventory.ItemList)
                {
                    NowCount += o.Count;
                }

                if (NowCount >= MinCount)
                {
                    CurrectImage.enabled = true;

                }

                break;

            case 2:
                // The icon stays visible unless some slot is below its MaxCount, so an empty
                // inventory leaves it visible.
                CurrectImage.enabled = true;

                foreach (var o in Inventory.ItemList)
                {
                    if (o.Count < o.MaxCount)
                    {

                        CurrectImage.enabled = false;
                        break;

                    }

                }

                break;
        }
    }
    #endregion
}
