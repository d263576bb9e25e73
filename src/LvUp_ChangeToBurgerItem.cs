/*
 * Refills an item on a timer once its upgrade is unlocked. Start computes the effective level as
 * NowLv minus LvUpDelay, clamped at zero. Only a positive level sets Active and a GiveTime that
 * shrinks by GiveTime_LvGrow for each level above 1. Update then adds one ItemID every GiveTime
 * seconds, but only while the item fetched as "汉堡卡" has a count of zero or less. Unlike the
 * auto-take item script, Start does not check QuestEventManager.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class LvUp_ChangeToBurgerItem : MonoBehaviour
{
    [Header("升级项关联部分————————————————")]
    [Tooltip("对应的升级项的ID")]
    public string CurrectLvUpInfoID;
    [Tooltip("对应的升级项")]
    [HideInInspector]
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
    [Tooltip("道具获取时间")]
    [HideInInspector]
    public float GiveTime;
    [Tooltip("道具获取时间")]
    [HideInInspector]
    public float GiveTimer;
    [Tooltip("物品ID")]
    public string ItemID;
    [Tooltip("物品飞出的位置")]
    public GameObject StartPos;




    public SPItem Card;



    void Start()
    {
        if (QuestData_Calculator.Instance != null)
        {
            //尝试获得对应的升级项
            CurrectLvUpInfo = QuestData_Calculator.Instance.Cmd_ReturnCurrectLvUpInfo(CurrectLvUpInfoID);
            if (CurrectLvUpInfo == null)
            {
                Debug.LogError("未找到升级项" + CurrectLvUpInfoID);
                return;
            }

            int FinalLevel = CurrectLvUpInfo.NowLv - LvUpDelay;
            if (FinalLevel < 0)
                FinalLevel = 0;

            if (FinalLevel > 0)
            {
                //实现循环激活
                Active = true;
                //设置指定等级下的消耗
                GiveTime = GiveTime_Base - (GiveTime_LvGrow * (FinalLevel - 1));
            }
        }

        //加载对应物品
        Card = SandyItemManager.Instance.Cmd_GetItem("汉堡卡");
    }



    void Update()
    {
        if (Active)
        {
            GiveTimer += Time.deltaTime;
            if (GiveTimer > GiveTime)
            {
                // Any time past GiveTime is discarded. A tick where Card still has stock is
                // skipped until the next full interval.
                GiveTimer = 0;
                //只在空时添加自动的物品
                if (Card.Count <= 0)
                    SandyItemManager.Instance.Cmd_AddItem(ItemID, 1, StartPos);
            }
        }
    }
}
