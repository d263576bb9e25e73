/*
 * Reads the upgrade level named by CurrectLvUpInfoID once at Start. The effective level is that
 * level minus LvUpDelay, floored at 0. When it is above 0, a timer adds one item of ItemID at
 * StartPos each time GiveTime elapses, but only while the item found under "餐盘" has a count of 0
 * or less. The component disables itself when QuestEventManager.Instance is null.
 */
using System;
using System.Linq;
using UnityEngine;

// 升级项：餐盘
public class LvUp_Plate_Item : MonoBehaviour
{
    [Header("升级项关联部分————————————————")]
    [Tooltip("对应的升级项的ID")]
    public string CurrectLvUpInfoID;

    [Tooltip("对应的升级项"), HideInInspector]
    public LvUpInfo CurrectLvUpInfo;

    [Tooltip("升级延迟，等级结算时减去这个值")]
    public int LvUpDelay;

    [Header("输出按钮关联部分—————————————————")]
    [Tooltip("是否启动")]
    public bool Active;

    [Tooltip("基础的道具获取时间")]
    public float GiveTime_Base;

    [Tooltip("随等级减少的道具获取时间")]
    public float GiveTime_LvGrow;

    [Tooltip("道具获取时间"), HideInInspector]
    public float GiveTime;

    [Tooltip("道具获取时间"), HideInInspector]
    public float GiveTimer;

    [Tooltip("物品ID")]
    public string ItemID;

    [Tooltip("对应的物品")]
    public SPItem Item;

    [Tooltip("物品飞出的位置")]
    public GameObject StartPos;

    private void Start()
    {
        if (QuestEventManager.Instance == null)
        {
            this.enabled = false;
        }
        else
        {
            if (QuestData_Calculator.Instance != null)
            {
                CurrectLvUpInfo = QuestData_Calculator.Instance.Cmd_ReturnCurrectLvUpInfo(CurrectLvUpInfoID);
                if(CurrectLvUpInfo == null)
                {
                    Debug.LogWarning("未找到升级项" + CurrectLvUpInfoID);
                    // On this path the method returns before the item lookup below, so Item keeps
                    // whatever the Inspector assigned.
                    return;
                } 
                else
                {
                    int TrueLv = CurrectLvUpInfo.NowLv - LvUpDelay;
                    if (TrueLv < 0)
                    {
                        TrueLv = 0;
                    }
                    if (TrueLv > 0)
                    {
                        Active = true;
                        // Level 1 uses the base time, and each further level takes GiveTime_LvGrow
                        // off it. For example, base 10 and grow 2 at level 3 give 10 - 2*2 = 6
                        // seconds; no lower bound is applied.
                        GiveTime = GiveTime_Base - GiveTime_LvGrow * (TrueLv - 1);
                    }
                }
            }
            Item = SandyItemManager.Instance.Cmd_GetItem("餐盘");
        }
    }

    void Update()
    {
        if (Active)
        {
            GiveTimer = GiveTimer + Time.deltaTime;
            if (GiveTimer > GiveTime)
            {
                // The timer resets on every expiry whether or not an item is added, so a refill
                // happens at most once per GiveTime.
                GiveTimer = 0;
                if (Item.Count <= 0)
                {
                    SandyItemManager.Instance.Cmd_AddItem(ItemID, 1, StartPos);
                }
            }
        }
    }
}
