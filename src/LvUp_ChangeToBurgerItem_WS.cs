/*
 * Once the upgrade level is above zero, gives one ItemID item from StartPos each GiveTime seconds.
 * It gives only while the card item fetched in Start has a count of zero or less. Start and
 * Cmd_RefreshLvUpInfo share the level check that sets Active and the interval, and Update runs the
 * timer.
 */
using TMPro;
using UnityEngine;

public class LvUp_ChangeToBurgerItem_WS : LvUpUnit
{
    [Header("升级项关联部分————————————————")]

    [Tooltip("对应的升级项的ID")]
    public string CurrectLvUpInfoID;
    [Tooltip("对应的升级项")][HideInInspector]
    public LvUpInfo CurrectLvUpInfo;
    [Tooltip("升级延迟，等级结算时减去这个值")]
    public int LvUpDelay;


    [Header("获得道具关联部分—————————————————")]
    
    [Tooltip("是否启动")]
    public bool Active;
    [Tooltip("基础的道具获取时间")]
    public float GiveTime_Base;
    [Tooltip("随等级减少的道具获取时间")]
    public float GiveTime_LvGrow;

    [Tooltip("道具获取时间")][HideInInspector]
    public float GiveTime;
    [Tooltip("道具获取时间")][HideInInspector]
    public float GiveTimer;

    [Tooltip("物品ID")]
	public string ItemID;
    [Tooltip("物品飞出的位置")]
	public GameObject StartPos;


    public SPItem Card;

    void Start()
    {
        if (WorkShop_Manager.Instance != null)
        {
            CurrectLvUpInfo = QuestData_Calculator.Instance.Cmd_ReturnCurrectLvUpInfo(CurrectLvUpInfoID);
            if (CurrectLvUpInfo == null)
            {
                Debug.LogError("未找到升级项" + CurrectLvUpInfoID);
                return;
            }
            int NowLv = CurrectLvUpInfo.NowLv - LvUpDelay;
            if (NowLv < 0)
            {
                NowLv = 0;
            }

            if (NowLv > 0)
            {
                Active = true;
                // The interval drops by GiveTime_LvGrow for each level above 1. With Base 20,
                // LvGrow 3 and level 3, it is 20 - 3*2 = 14 seconds. A high enough level makes it
                // zero or negative, and then a gift is tried every frame.
                GiveTime = GiveTime_Base - GiveTime_LvGrow * (NowLv - 1);
            }
        }

        // Fetched even when the manager is missing, but not when the level entry is missing,
        // because that path returns first.
        Card = SandyItemManager.Instance.Cmd_GetItem("汉堡卡");
    }


    void Update()
    {
        if (Active)
        {
            GiveTimer += Time.deltaTime;
            // GiveTimer resets whether or not an item is given, so a held card costs a whole
            // interval.
            if (GiveTimer > GiveTime)
            {
                GiveTimer = 0;

                //卡片只能有一个
                if (Card.Count <= 0)
                {
                    SandyItemManager.Instance.Cmd_AddItem(ItemID, 1, StartPos);
                }
            }
        }
    }

    public override void Cmd_RefreshLvUpInfo()
    {
        if (WorkShop_Manager.Instance != null)
        {
            CurrectLvUpInfo = QuestData_Calculator.Instance.Cmd_ReturnCurrectLvUpInfo(CurrectLvUpInfoID);
            if (CurrectLvUpInfo == null)
            {
                Debug.LogError("未找到升级项" + CurrectLvUpInfoID);
                return;
            }
            int NowLv = CurrectLvUpInfo.NowLv - LvUpDelay;
            if (NowLv < 0)
            {
                NowLv = 0;
            }

            if (NowLv > 0)
            {
                Active = true;
                GiveTime = GiveTime_Base - GiveTime_LvGrow * (NowLv - 1);
            }
        }
    }
}
