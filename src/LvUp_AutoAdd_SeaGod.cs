/*
 * Presses a linked output button and serialization action on a timer, but only while the inbound
 * inventories still have room for an item. Start turns the upgrade level, less LvUpDelay, into
 * ActionLv and a final timer speed. The first Update collects the inbound and outbound inventories
 * from GlobalInventory by ID. Each later cycle adds up capacity and stock before deciding whether
 * to trigger.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

//唯一子代常规向
//该脚本只激活一次，激活之后它会启动周期触发，对应托盘自动输入物品的功能
//应用场景：触发盘子的食用
public class LvUp_AutoAdd_SeaGod : MonoBehaviour
{
    [Header("升级项关联部分————————————————")]
    [Tooltip("对应的升级项的ID")] public string CurrectLvUpInfoID;
    /// <summary>
    /// Filled in Start from QuestData_Calculator using CurrectLvUpInfoID; it stays null if no item
    /// matches.
    /// </summary>
    [Tooltip("对应的升级项")] [HideInInspector] public LvUpInfo CurrectLvUpInfo;
    [Tooltip("升级延迟，等级结算时减去这个值")] public int LvUpDelay;

    [Header("输出按钮关联部分—————————————————")]
    [Tooltip("对应的等级")] public int ActionLv; //对应的等级
    [Tooltip("触发周期速度")] public float HoldSpeed_Base; //触发周期速度
    [Tooltip("触发周期速度_每级加多少")] public float HoldSpeed_PlusPerLv; //触发周期速度_每级加多少
    /// <summary>
    /// Set in Start to HoldSpeed_Base + HoldSpeed_PlusPerLv * ActionLv; it scales how fast
    /// HoldTimer reaches HoldTime.
    /// </summary>
    [Tooltip("最终的触发周期速度")] public float HoldSpeed_Final; //最终的触发周期速度
    [Tooltip("触发周期时间")] public float HoldTime; //触发周期时间
    [Tooltip("触发周期计时器")] public float HoldTimer; //触发周期计时器

    [Tooltip("要比对的仓库的ID——入库方")] public List<string> CompareInventory_In_ID;
    [Tooltip("要比对的物品的ID——入库方")] public string CompareItemID_In; //要比对的物品的ID——入库方
    /// <summary>
    /// Filled during the first Update from GlobalInventory entries whose InventoryID appears in
    /// CompareInventory_In_ID.
    /// </summary>
    [Tooltip("要比对的物品的数量——入库方")] public List<EventUnit_Inventory> CompareInventory_In;

    [Tooltip("要比对的仓库的ID——出库方")] public List<string> CompareInventory_Out_ID;
    [Tooltip("要比对的物品的ID——出库方")] public string CompareItemID_Out; //要比对的物品的ID——出库方
    [Tooltip("要比对的物品的数量——出库方")] public List<EventUnit_Inventory> CompareInventory_Out;

    /// <summary>
    /// Recomputed every cycle; it is true only when inbound room remains after outbound stock is
    /// counted.
    /// </summary>
    public bool Able;

    [Tooltip("对应的按钮")] public EventUnit_Transport_Out CurrectOut;
    [Tooltip("对应的序列化按钮")] public EventUnit_SerializationAction CurrectSerialization;

    /// <summary>
    /// Set once the first Update has collected the inventories, so the collection runs a single
    /// time.
    /// </summary>
    bool GetCurrectInventory;

    // Start is called before the first frame update
    void Start()
    {
        // ActionLv stays 0 if the calculator or the upgrade item is missing, which leaves the
        // speed at HoldSpeed_Base.
        ActionLv = 0;
        if (QuestData_Calculator.Instance != null)
        {
            CurrectLvUpInfo = QuestData_Calculator.Instance.Cmd_ReturnCurrectLvUpInfo(CurrectLvUpInfoID);
            if (CurrectLvUpInfo == null)
            {
                Debug.LogError("未找到升级项" + CurrectLvUpInfoID);
            }
            else
            {
                //带入延迟
                int value = CurrectLvUpInfo.NowLv - LvUpDelay;
                // Example: NowLv 3 with LvUpDelay 5 gives -2, which is clamped to 0, so ActionLv
                // stays 0.
                if (value < 0)
                {
                    value = 0;
                }

                if (value > 0)
                {
                    ActionLv = value;
                }
            }
        }

        // Example: a base of 1, 0.5 per level and ActionLv 2 give 2, so the timer fills twice as
        // fast as at level 0.
        HoldSpeed_Final = HoldSpeed_Base + HoldSpeed_PlusPerLv * ActionLv;
    }

    // Update is called once per frame
    void Update()
    {
        if (!GetCurrectInventory)
        {
            // This runs in Update rather than Start, so GlobalInventory.Instance has to exist by
            // the first frame.
            foreach (var each in GlobalInventory.Instance.InventoryList)
            {
                if (CompareInventory_In_ID.Contains(each.InventoryID))
                {
                    CompareInventory_In.Add(each);
                }

                if (CompareInventory_Out_ID.Contains(each.InventoryID))
                {
                    CompareInventory_Out.Add(each);
                }
            }

            GetCurrectInventory = true;
        }

        // The timer grows by speed times frame time; with HoldTime 4 and a speed of 2, one cycle
        // takes about 2 seconds.
        HoldTimer += HoldSpeed_Final * Time.deltaTime;
        if (HoldTimer >= HoldTime)
        {
            // The timer is reset to zero, so any time beyond HoldTime is dropped.
            HoldTimer = 0f;
            Able = false;

            //如果不能添加
            int AlreadyItemCount = 0;
            int MaxItemCount = 0;
            foreach (var each in CompareInventory_In)
            {
                var data = each.Cmd_SearchCurrectItem(CompareItemID_In);
                AlreadyItemCount = AlreadyItemCount + data.Count;
                MaxItemCount = MaxItemCount + data.MaxCount;
            }
            int OutItemCount = 0;
            foreach (var each in CompareInventory_Out)
            {
                var data = each.Cmd_SearchCurrectItem(CompareItemID_Out);
                OutItemCount = OutItemCount + data.Count;
            }
            // Free room is capacity minus inbound stock minus outbound stock. Example: max 10,
            // already 6 and out 3 give 1, so the trigger fires; with out 4 the result is 0 and
            // nothing fires.
            int CalculateValue = MaxItemCount - AlreadyItemCount - OutItemCount;
            if (CalculateValue > 0)
            {
                Able = true;
            }

            if (Able)
            {
                //有则进行先进入
                if (CurrectOut != null)
                {
                    // LeftCount is refilled to ActiveCount only when the output is usable and its
                    // previous run is used up; the sound plays once per refill.
                    if (CurrectOut.AbleUse && CurrectOut.LeftCount <= 0)
                    {
                        if (CurrectOut.CurrectSoundEffect != null)
                        {
                            GlobalInventory.Instance.SoundEffectPlayer.PlayOneShot(CurrectOut.CurrectSoundEffect);
                        }
                        CurrectOut.LeftCount = CurrectOut.ActiveCount;
                    }
                }

                if (CurrectSerialization != null)
                {
                    // Pressed whenever Able is true, whether or not CurrectOut was refilled.
                    CurrectSerialization.Cmd_ButtonDown_Active();
                }
            }

        }
    }
}
