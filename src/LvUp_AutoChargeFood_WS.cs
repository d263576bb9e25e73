/*
 * Once the upgrade level is above zero, presses CurrectButton automatically in bursts. The cycle
 * waits HoldTime seconds, then presses every 0.3 seconds while the enabled inventories hold fewer
 * of ItemID than they can carry, then waits again. Start and Cmd_RefreshLvUpInfo share the level
 * check that can switch Active on. Update runs the cycle, and Cmd_CurrectItemConfirm supplies the
 * fill test and the totals it leaves in NowItemCount and MaxItemCount.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;


public class LvUp_AutoChargeFood_WS : LvUpUnit
{
    [Header("升级项关联部分————————————————")]

    [Tooltip("对应的升级项的ID")]
    public string CurrectLvUpInfoID;
    [Tooltip("对应的升级项")][HideInInspector]
    public LvUpInfo CurrectLvUpInfo;
    [Tooltip("升级延迟，等级结算时减去这个值")]
    public int LvUpDelay;

    
    [Header("输出按钮关联部分—————————————————")]

    [Tooltip("是否激活")]
    public bool Active;
    [Tooltip("对应的按钮")]
    public EventUnit_SerializationAction CurrectButton;
    [Tooltip("间隔时间")]
    public float HoldTime;
    /// <summary>
    /// Counts up toward HoldTime between bursts and is reset to zero when a burst starts.
    /// </summary>
    public float HoldTimer;
    [Tooltip("对应的激活次数")]
    public int CurrectCount;
    [Tooltip("对应的激活次数计数器")]
    public int CurrectCountor;
    [Tooltip("点击延迟计时器")]
    public float ClickDelayTimer;
    [Tooltip("现在正在使用")]
    public bool NowUsing;
    public string ItemID;
    public int NowItemCount;
    public int MaxItemCount;
    /// <summary>
    /// Holds the NowItemCount from the previous check, so Update can end a burst when the count has
    /// grown since then.
    /// </summary>
    public int ItemCount_LocalSave;
    public List<EventUnit_Inventory> CurrectInventory;

    void Start()
    {
        if(WorkShop_Manager.Instance != null)
        {
            CurrectLvUpInfo = QuestData_Calculator.Instance.Cmd_ReturnCurrectLvUpInfo(CurrectLvUpInfoID);
            if(CurrectLvUpInfo == null)
            {
                Debug.LogError("未找到升级项" + CurrectLvUpInfoID);
                return;
            }
            // The effective level is the stored level minus LvUpDelay, floored at 0. For example,
            // level 2 with a delay of 3 gives 0, which leaves Active as it was.
            int NowLv = CurrectLvUpInfo.NowLv - LvUpDelay;
            if(NowLv < 0){
                NowLv = 0;
            }

            if(NowLv > 0)
            {
                Active = true;
            }
        }
    }

    
    void Update()
    {
        if(Active)
        {
            //等待
            if(!NowUsing){
                HoldTimer += Time.deltaTime;
                if(HoldTimer > HoldTime){
                    HoldTimer = 0;
                    NowUsing = true;
                }
            }
            
            if(NowUsing)
            {
                ClickDelayTimer += Time.deltaTime;
                // The timer is reset only after a successful press. After a failed check it stays
                // at or above 0.3, so the next burst checks on its first frame.
                if(ClickDelayTimer >= 0.3f)
                {
                    bool CurrectItemConfirm;
                    CurrectItemConfirm = Cmd_CurrectItemConfirm();
                    // A rise since the previous check ends the burst even when there is room left.
                    // For example, 3 last time and 4 now means no press.
                    if(NowItemCount > ItemCount_LocalSave){
                        CurrectItemConfirm = false;
                    }

                    ItemCount_LocalSave = NowItemCount;

                    
                    if(CurrectItemConfirm)
                    {
                        ClickDelayTimer = 0;
                        CurrectButton.Cmd_ButtonDown_Active();

                        CurrectCountor += 1;
                        // The counter is incremented before the > test, so a burst makes
                        // CurrectCount + 1 presses. With CurrectCount 3 it presses 4 times.
                        if(CurrectCountor > CurrectCount)
                        {
                            CurrectCountor = 0;
                            NowUsing = false;
                        }
                    }
                    else
                    {
                        CurrectCountor = 0;
                        NowUsing = false;
                    }
                }
            }
        }
    }
    
    /// <summary>
    /// Totals MaxCount and Count over entries matching ItemID in enabled inventories. It returns
    /// true only while the count is below capacity; with no matches both totals are 0 and it
    /// returns false.
    /// </summary>
    public bool Cmd_CurrectItemConfirm()
	{
        MaxItemCount = 0;
        NowItemCount = 0;
		foreach(EventUnit_Inventory _Inventory in CurrectInventory)
		{
			if (_Inventory.enabled)
			{
				foreach (Data_Trans it in _Inventory.ItemList)
				{
					if(it.ID == ItemID)
                    {
                        MaxItemCount += it.MaxCount;
                        NowItemCount += it.Count;
                    }
				}
			}
		}

        //如果物品的Count还比不上能装的最大值，则判定还是空的
        if(NowItemCount < MaxItemCount)
        {
            return true;
        }
        return false;
	}
    
    /// <summary>
    /// Repeats Start's level check. It can switch Active on but never switches it off.
    /// </summary>
    public override void Cmd_RefreshLvUpInfo()
    {
        if(WorkShop_Manager.Instance != null)
        {
            CurrectLvUpInfo = QuestData_Calculator.Instance.Cmd_ReturnCurrectLvUpInfo(CurrectLvUpInfoID);
            if(CurrectLvUpInfo == null)
            {
                Debug.LogError("未找到升级项" + CurrectLvUpInfoID);
                return;
            }
            int NowLv = CurrectLvUpInfo.NowLv - LvUpDelay;
            if(NowLv < 0){
                NowLv = 0;
            }

            if(NowLv > 0)
            {
                Active = true;
            }
        }
    }
}
