/*
 * Periodically arms an output button, or presses a serialized button, while the receiving
 * inventories still have room for an item after counting what waits on the sending side. Start
 * enables it when the upgrade's NowLv exceeds LvUpDelay. On its first enabled frame, Update
 * resolves both inventory lists by ID from GlobalInventory. Every HoldTime seconds after that, it
 * recomputes Able and acts on the result.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using Spine;
using UnityEngine.UIElements;
using EventType = EventCenter.EventType;
using UnityEngine.UI;
using System;
using System.Runtime.CompilerServices;

/// <summary>
/// 升级项关联脚本——点按钮触发
/// </summary>
public class LvUp_AutoAdd : MonoBehaviour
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

    [Tooltip("是否触发")]

    public bool Action;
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

    /// <summary>
    /// Recomputed each period; true when free space on the In side exceeds the count held on the
    /// Out side.
    /// </summary>
    public bool Able;

    [Tooltip("对应的按钮")]
    public EventUnit_Transport_Out CurrectOut;

    [Tooltip("对应的序列化按钮")]
    public EventUnit_SerializationAction CurrectSerialization;

    /// <summary>
    /// Guards the one-time lookup, so the inventory lists are not appended to again every frame.
    /// </summary>
    bool GetCurrectInventory;


    // Start is called before the first frame update
    void Start()
    {
        if (QuestData_Calculator.Instance != null)
        {
            CurrectLvUpInfo = QuestData_Calculator.Instance.Cmd_ReturnCurrectLvUpInfo(CurrectLvUpInfoID);
            if (CurrectLvUpInfo == null)
            {
                return;
            }
            int Lv = CurrectLvUpInfo.NowLv - LvUpDelay;
            if (Lv < 0)
            {
                Lv = 0;
            }
            if (Lv > 0)
            {
                Action = true;
            }
        }
        
    }

    // Update is called once per frame
    void Update()
    {
        if(Action==true && GetCurrectInventory==false)
        {
            // The lookup waits until Action is true, so inventories registered with
            // GlobalInventory after Start are still found; an inventory whose ID is in both lists
            // lands in both.
            foreach(EventUnit_Inventory Items in GlobalInventory.Instance.InventoryList)
            {
                if(CompareInventory_In_ID.Contains(Items.InventoryID))
                {
                    CompareInventory_In.Add(Items);
                }
                if (CompareInventory_Out_ID.Contains(Items.InventoryID))
                {
                    CompareInventory_Out.Add(Items);
                }
            }
            GetCurrectInventory = true;
        }

        if(Action==true)
        {
            HoldTimer += Time.deltaTime;
            if(HoldTimer>= HoldTime)
            {
                HoldTimer = 0;
                Able = false;
                int InventoryItemCount = 0;
                int InventoryMaxItemCount = 0;

                foreach (EventUnit_Inventory Items in CompareInventory_In)
                {
                    // Inventories marked UnableUse add neither count nor capacity on the In side.
                    if (Items.UnableUse == false)
                    {
                        Data_Trans Item = Items.Cmd_SearchCurrectItem(CompareItemID_In, 0);
                        InventoryItemCount = InventoryItemCount + Item.Count;
                        InventoryMaxItemCount = InventoryMaxItemCount + Item.MaxCount;
                    }

                }
                int Out = 0;

                // Out inventories are counted whatever their UnableUse flag.
                foreach (EventUnit_Inventory Items in CompareInventory_Out)
                {
                    Data_Trans Item = Items.Cmd_SearchCurrectItem(CompareItemID_Out, 0);
                    Out = Out + Item.Count;
                    
                }


                // This is the room left after pending items: In capacity 20, held 12 and Out 5
                // gives 3, so Able is true; with Out 8 it gives 0 and nothing happens this period.
                if (InventoryMaxItemCount - InventoryItemCount - Out > 0)
                {
                    Able = true;

                }

                if(Able == true)
                {
                    if (CurrectOut != null)
                    {
                        if (CurrectOut.AbleUse == true)
                        {
                            // The button is reloaded to ActiveCount only after its previous batch
                            // has run out.
                            if (CurrectOut.LeftCount <= 0)
                            {
                                if (CurrectOut.CurrectSoundEffect != null)
                                {
                                    GlobalInventory.Instance.SoundEffectPlayer.PlayOneShot(CurrectOut.CurrectSoundEffect);

                                }
                                CurrectOut.LeftCount = CurrectOut.ActiveCount;
                            }
                        }
                    }
                    // The serialized button is pressed in every period where Able is true,
                    // whatever the output button's state.
                    if(CurrectSerialization != null)
                    {
                        CurrectSerialization.Cmd_ButtonDown_Active();
                    }
                }

            }
        }
    }

    public void Cmd_RefreshAbleStatus()
    {


    }
}
