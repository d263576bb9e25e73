/*
 * Periodically hands the player one item while an upgrade level is above zero, but only when the
 * tracked item's count has run out. Start disables the component when no QuestEventManager exists,
 * derives the give interval from the level and fetches the tracked item. Cmd_RefreshLvUpInfo
 * recomputes the interval, and Update drives the timer.
 */
using UnityEngine;

public class LvUp_Plate_Item_WS : LvUpUnit
{
    [Header("升级项关联部分————————————————")]
    [Tooltip("对应的升级项的ID")]
    public string CurrectLvUpInfoID;
    [Tooltip("对应的升级项")]
    [HideInInspector]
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
    [Tooltip("道具获取时间")][HideInInspector]
    public float GiveTime;
    [Tooltip("道具获取时间")][HideInInspector]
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
            return;
        }
        if (QuestData_Calculator.Instance != null)
        {
            CurrectLvUpInfo = QuestData_Calculator.Instance.Cmd_ReturnCurrectLvUpInfo(CurrectLvUpInfoID);
            if (CurrectLvUpInfo == null)
            {
                Debug.LogWarning("未找到升级项" + CurrectLvUpInfoID);
                return;
            }
            int trueLv = CurrectLvUpInfo.NowLv - LvUpDelay;
            if (trueLv < 0)
            {
                trueLv = 0;
            }
            if (trueLv > 0)
            {
                Active = true;
                // Level 1 uses the base time and each further level subtracts GiveTime_LvGrow;
                // e.g. base 10, grow 2, level 3 gives 10 - 2*2 = 6 seconds.
                GiveTime = GiveTime_Base - (GiveTime_LvGrow * (trueLv - 1));
            }
        }
        // Reached only after a successful lookup or when no calculator instance exists; the
        // failed-lookup return skips it.
        Item = SandyItemManager.Instance.Cmd_GetItem("餐盘");
    }
    // Update is called once per frame
    void Update()
    {
        if (Active)
        {
            GiveTimer += Time.deltaTime;
            if (GiveTimer > GiveTime)
            {
                GiveTimer = 0;
                // The timer resets even when nothing is given, so the count is rechecked once per
                // interval.
                if (Item.Count <= 0)
                {
                    SandyItemManager.Instance.Cmd_AddItem(ItemID, 1, StartPos);
                }
            }
        }
    }

    /// <summary>
    /// Can only switch Active on and change the interval; a level of zero leaves the previous state
    /// in place.
    /// </summary>
    public override void Cmd_RefreshLvUpInfo()
    {
        if (QuestData_Calculator.Instance != null)
        {
            CurrectLvUpInfo = QuestData_Calculator.Instance.Cmd_ReturnCurrectLvUpInfo(CurrectLvUpInfoID);
            if (CurrectLvUpInfo == null)
            {
                Debug.LogWarning("未找到升级项" + CurrectLvUpInfoID);
                return;
            }
            int trueLv = CurrectLvUpInfo.NowLv - LvUpDelay;
            if (trueLv < 0)
            {
                trueLv = 0;
            }
            if (trueLv > 0)
            {
                Active = true;
                GiveTime = GiveTime_Base - (GiveTime_LvGrow * (trueLv - 1));
            }
        }
    }
}
