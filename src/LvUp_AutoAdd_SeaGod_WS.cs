/*
 * Fires an output button and a serialized click on a timer whose rate grows with an upgrade level.
 * The click fires only while the receiving inventories have more free room than the sending side
 * holds. Start turns the upgrade level, less a delay, into ActionLv, which fixes HoldSpeed_Final.
 * The first Update collects the matching inventories from GlobalInventory. Later Updates advance
 * HoldTimer by HoldSpeed_Final per second. Each time the timer reaches HoldTime, the component
 * compares the item counts and, if allowed, triggers the output. Nothing here recomputes the level
 * after Start.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
public class LvUp_AutoAdd_SeaGod_WS : MonoBehaviour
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
    [Tooltip("对应的等级")]
    public int ActionLv;
    [Tooltip("触发周期速度")]
    public float HoldSpeed_Base;
    [Tooltip("触发周期速度_每级加多少")]
    public float HoldSpeed_PlusPerLv;
    [Tooltip("最终的触发周期速度")]
    public float HoldSpeed_Final;
    [Tooltip("触发周期时间")]
    public float HoldTime;
    [Tooltip("触发周期计时器")]
    public float HoldTimer;
    [Tooltip("要比对的仓库的ID——入库方")]
    public List<string> CompareInventory_In_ID;
    [Tooltip("要比对的物品的ID——入库方")]
    public string CompareItemID_In;
    [Tooltip("要比对的物品的数量——入库方")]
    public List<EventUnit_Inventory> CompareInventory_In;
    [Tooltip("要比对的仓库的ID——出库方")]
    public List<string> CompareInventory_Out_ID;
    [Tooltip("要比对的物品的ID——出库方")]
    public string CompareItemID_Out;
    [Tooltip("要比对的物品的数量——出库方")]
    public List<EventUnit_Inventory> CompareInventory_Out;
    public bool Able;
    [Tooltip("对应的按钮")]
    public EventUnit_Transport_Out CurrectOut;
    [Tooltip("对应的序列化按钮")]
    public EventUnit_SerializationAction CurrectSerialization;
    /// <summary>
    /// Makes the inventory scan run once, on the first Update rather than in Start. After that the
    /// comparison lists are fixed, so inventories added to GlobalInventory later are never
    /// compared.
    /// </summary>
    private bool GetCurrectInventory;
    void Start()
    {
        ActionLv = 0;
        if (WorkShop_Manager.Instance != null)
        {
            CurrectLvUpInfo = QuestData_Calculator.Instance.Cmd_ReturnCurrectLvUpInfo(CurrectLvUpInfoID);
            if (CurrectLvUpInfo == null)
            {
                Debug.LogError("未找到升级项" + CurrectLvUpInfoID);
            }
            // A missing upgrade is logged and then treated as level 0 rather than ending Start.
            // HoldSpeed_Final is therefore still computed.
            int Data = CurrectLvUpInfo == null ? 0 : (CurrectLvUpInfo.NowLv - LvUpDelay);
            if (Data < 0) { Data = 0; }
            if (Data > 0)
            {
                ActionLv = Data;
            }
        }
        // Example: base 1, 0.5 per level and ActionLv 2 give a speed of 2. When WorkShop_Manager
        // is absent, ActionLv stays 0 and the speed equals the base.
        HoldSpeed_Final = HoldSpeed_Base + HoldSpeed_PlusPerLv * ActionLv;
    }

    // Update is called once per frame
    void Update()
    {
        if (!GetCurrectInventory)
        {
            foreach (var item in GlobalInventory.Instance.InventoryList)
            {
                // Matches are appended to whatever the lists already hold. An inventory whose ID
                // appears in both ID lists is added to both sides.
                if (CompareInventory_In_ID.Contains(item.InventoryID))
                {
                    CompareInventory_In.Add(item);
                }
                if (CompareInventory_Out_ID.Contains(item.InventoryID))
                {
                    CompareInventory_Out.Add(item);
                }
            }
            GetCurrectInventory = true;
        }

        // HoldTime is a fixed threshold and HoldSpeed_Final scales how fast the timer fills. With
        // HoldTime 3 and speed 1.5, one period takes 2 seconds.
        HoldTimer += HoldSpeed_Final * Time.deltaTime;
        if (HoldTimer >= HoldTime)
        {
            HoldTimer = 0;

            Able = false;
            int count1 = 0; int count1_tra = 0;
            foreach (var item in CompareInventory_In)
            {
                // Sums the current count and the capacity of the target item across every
                // receiving inventory. Empty lists give totals of 0, which never trigger.
                Data_Trans data = item.Cmd_SearchCurrectItem(CompareItemID_In, 0);
                count1 += data.Count;
                count1_tra += data.MaxCount;
            }
            int count2 = 0;
            foreach (var item in CompareInventory_Out)
            {
                Data_Trans data = item.Cmd_SearchCurrectItem(CompareItemID_Out, 0);
                count2 += data.Count;
            }

            // Example: capacity 10 with 4 stored on the receiving side and 5 on the sending side
            // gives 10-4-5=1, which fires. With 6 on the sending side the result is -1, and the
            // component waits for the next period.
            if (count1_tra - count1 - count2 > 0)
            {
                Able = true;
            }

            if (Able)
            {
                // The button is refilled only if it is usable and its previous count is used up.
                // Otherwise the period passes without touching it.
                if (CurrectOut != null && CurrectOut.AbleUse && CurrectOut.LeftCount <= 0)
                {
                    if(CurrectOut.CurrectSoundEffect != null)
                    {
                        GlobalInventory.Instance.SoundEffectPlayer.PlayOneShot(CurrectOut.CurrectSoundEffect);
                    }
                    CurrectOut.LeftCount = CurrectOut.ActiveCount;
                }
                // Clicked every period while Able is true, whether or not the button above was
                // refilled.
                if (CurrectSerialization != null)
                {
                    CurrectSerialization.Cmd_ButtonDown_Active();
                }
            }
        }
    }
}
