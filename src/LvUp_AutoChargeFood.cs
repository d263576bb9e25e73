/*
 * Presses a serialization button in bursts while the listed inventories hold less of an item than
 * their capacity. Start activates the script only when the upgrade level minus LvUpDelay is above
 * zero. Update waits HoldTime, then starts a burst that checks the inventories every 0.3 seconds.
 * The burst keeps pressing the button until the press count passes CurrectCount or a check fails.
 */
using System.Collections.Generic;
using UnityEngine;

public class LvUp_AutoChargeFood : MonoBehaviour
{
    [Header("升级项关联部分————————————————")]
    [Tooltip("对应的升级项的ID")] public string CurrectLvUpInfoID;
    [Tooltip("对应的升级项")] [HideInInspector] public LvUpInfo CurrectLvUpInfo;
    [Tooltip("升级延迟，等级结算时减去这个值")] public int LvUpDelay;

    [Header("输出按钮关联部分—————————————————")]
    [Tooltip("是否激活")] public bool Active;
    [Tooltip("对应的按钮")] public EventUnit_SerializationAction CurrectButton;
    [Tooltip("间隔时间")] public float HoldTime;
    public float HoldTimer;
    [Tooltip("对应的激活次数")] public int CurrectCount;
    /// <summary>
    /// Counts the presses in the current burst; it is reset to zero when the burst ends.
    /// </summary>
    [Tooltip("对应的激活次数计数器")] public int CurrectCountor;
    [Tooltip("点击延迟计时器")] public float ClickDelayTimer;

    [Tooltip("现在正在使用")] public bool NowUsing;

    public string ItemID; //对应的物品的ID
    public int NowItemCount;
    public int MaxItemCount;
    /// <summary>
    /// Item count from the previous check, used to end a burst once the count rises.
    /// </summary>
    public int ItemCount_LocalSave;
    public List<EventUnit_Inventory> CurrectInventory;

    // Start is called before the first frame update
    void Start()
    {
        if (QuestData_Calculator.Instance != null)
        {
            CurrectLvUpInfo = QuestData_Calculator.Instance.Cmd_ReturnCurrectLvUpInfo(CurrectLvUpInfoID);
            if (CurrectLvUpInfo == null)
            {
                // Returning here leaves Active false, so Update does nothing.
                return;
            }

            //带入延迟
            int value = CurrectLvUpInfo.NowLv - LvUpDelay;
            if (value < 0)
            {
                value = 0;
            }

            if (value > 0)
            {
                Active = true;
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (Active)
        {
            if (!NowUsing)
            {
                HoldTimer = HoldTimer + Time.deltaTime;
                // Idle phase: time builds up only while no burst is running.
                if (HoldTimer > HoldTime)
                {
                    HoldTimer = 0;
                    NowUsing = true;
                }
            }

            if (NowUsing)
            {
                ClickDelayTimer = ClickDelayTimer + Time.deltaTime;
                // ClickDelayTimer is reset only after a press, so after a failed check it stays at
                // 0.3 or more and the next burst checks on its first frame.
                if (ClickDelayTimer >= 0.3f)
                {
                    bool ReturnValue = Cmd_CurrectItemConfirm();

                    // A rise in the item count since the last check ends the burst even when there
                    // is still room. Example: saved 4 and now 5 make the result false.
                    if (NowItemCount > ItemCount_LocalSave)
                    {
                        ReturnValue = false;
                    }
                    // Saved before the branch so that the next check compares against this one.
                    ItemCount_LocalSave = NowItemCount;

                    if (ReturnValue)
                    {
                        ClickDelayTimer = 0;
                        CurrectButton.Cmd_ButtonDown_Active();

                        CurrectCountor = CurrectCountor + 1;
                        // The counter is checked after the increment, so a burst makes
                        // CurrectCount + 1 presses; with CurrectCount 2 the button is pressed
                        // three times.
                        if (CurrectCountor > CurrectCount)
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
    /// Adds up MaxCount and Count for every item with ID ItemID in enabled inventories and stores
    /// both totals in fields. It returns true when the count is below the capacity; with no
    /// matching items both totals are 0 and it returns false.
    /// </summary>
    public bool Cmd_CurrectItemConfirm()
    {
        MaxItemCount = 0;
        NowItemCount = 0;

        foreach (var each in CurrectInventory)
        {
            if (each.enabled)
            {
                foreach (var item in each.ItemList)
                {
                    if (item.ID == ItemID)
                    {
                        MaxItemCount = MaxItemCount + item.MaxCount;
                        NowItemCount = NowItemCount + item.Count;
                    }
                }
            }
        }

        if (NowItemCount < MaxItemCount)
        {
            return true;
        }

        return false;
    }
}
