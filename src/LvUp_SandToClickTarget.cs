/*
 * When its upgrade is active, a left click on an unpaused frame raycasts the UI under the cursor.
 * If a guest was hit, and the guest under the spatula is in phase 1 with its top line active, the
 * component tries to deliver that guest's order. Cmd_SandOrderToClickGuest gathers the guest's
 * unfilled order types and walks GlobalInventory's inventories for a usable workstation or shelf
 * whose ID contains one of those types. It then asks the guest to compare that inventory against
 * its order. On the first success, a shelf's GameObject is destroyed and, in mode 0,
 * SeaGod_OrderQuest is told which inventory was given.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

// 升级项：电动沙漏
public class LvUp_SandToClickTarget : MonoBehaviour
{
    [Header("升级项关联部分————————————————")]
    [Tooltip("对应的升级项的ID")]
    public string CurrectLvUpInfoID;
    [Tooltip("对应的升级项"), HideInInspector]
    public LvUpInfo CurrectLvUpInfo;
    [Tooltip("升级延迟，等级结算时减去这个值")]
    public int LvUpDelay;
    [Header("输出按钮关联部分—————————————————")]
    [Tooltip("是否激活")]
    public bool Active;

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
            else
            {
                int TrueLv = CurrectLvUpInfo.NowLv - LvUpDelay;
                if (TrueLv < 0)
                {
                    TrueLv = 0;
                }
                // Any positive level activates the component, but PlayerMode 1 then forces it off
                // regardless of level.
                if (TrueLv > 0)
                {
                    Active = true;
                }
                if (QuestData_Calculator.Instance.PlayerMode == 1)
                {
                    Active = false;
                }
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (Active && Input.GetMouseButtonDown(0) && Time.timeScale > 0)
        {
            GameObject TempPos = null;
            // Every GraphicRaycaster in the scene is queried on each click, and all results go
            // into one shared list. TempPos therefore ends as list[0], the first hit appended by
            // the first raycaster (in FindObjectsOfType order) that hit anything.
            GraphicRaycaster[] gr = GameObject.FindObjectsOfType<GraphicRaycaster>();
            PointerEventData eventData = new PointerEventData(EventSystem.current);
            eventData.pressPosition = Input.mousePosition;
            eventData.position = Input.mousePosition;
            List<RaycastResult> list = new List<RaycastResult>();
            foreach (GraphicRaycaster item in gr)
            {
                item.Raycast(eventData, list);
                if (list.Count > 0)
                {
                    TempPos = list[0].gameObject;
                }
            }
            if (TempPos != null)
            {
                // The raycast hit only gates the action; the guest served is read from
                // UI_MouseSpatula.PointUnit, not from the hit object.
                if (TempPos.GetComponent<GuestAction>() != null)
                {
                    //判断当前接触客户
                    GuestAction ClickUnit = UI_MouseSpatula.PointUnit.GetComponent<GuestAction>();
                    if (ClickUnit.GuestPhase == 1 && ClickUnit.TopLineActive)
                    {
                        //执行背包查找
                        Cmd_SandOrderToClickGuest(ClickUnit, 0);
                    }
                }
            }
        }
    }

    /// <summary>
    /// 功能：根据点击实体将道具递送到仓库
    /// ActiveType：0：直接输出 1：仅查找不输出
    /// </summary>
    public void Cmd_SandOrderToClickGuest(GuestAction ClickUnit, int ActiveType)
    {
        // Unfilled types are de-duplicated, so each type is tested once per inventory.
        List<string> OrderList = new List<string>();
        foreach (OrderInfo item in ClickUnit.GuestOrder.Info)
        {
            if (item.Get == false)
            {
                if (OrderList.Contains(item.OrderType) == false)
                {
                    OrderList.Add(item.OrderType);
                }
            }
        }
        string Order = "";
        for (int j = 0; j < OrderList.Count; j++)
        {
            Order = Order + OrderList[j] + ",";
        }

        if (OrderList.Count > 0)
        {
            // The loop breaks on the first successful compare, so at most one inventory is
            // delivered per call. ActiveType 1 still runs the compare and the shelf destruction,
            // and only skips the SeaGod_OrderQuest call.
            bool OK = false;
            foreach (EventUnit_Inventory item in GlobalInventory.Instance.InventoryList)
            {
                //这里只处理操作台，以及货架
                if (item.UnableUse == false && (item.InventoryID.Contains("_操作台") || item.InventoryID.Contains("_货架")))
                {
                    bool ReadCondition = false;
                    foreach(string CurrectOrder in OrderList)
                    {
                        // An order type matches by substring of InventoryID, for example type X
                        // matches "X_货架". The type "随机" accepts every inventory that passed the
                        // workstation and shelf filter.
                        if (item.InventoryID.Contains(CurrectOrder) || CurrectOrder == "随机")
                        {
                            ReadCondition = true;
                        }
                    }
                    if (ReadCondition)
                    {
                        OK = ClickUnit.Cmd_CompareOrderInventory(item);
                    }
                    if (OK)
                    {
                        //找到则交付并删除从货架得到的物品
                        if (item.InventoryID.Contains("_货架"))
                        {
                            // The shelf's GameObject is destroyed at once, and the loop exits
                            // right after through the break below.
                            GameObject.DestroyImmediate(item.gameObject);
                        }
                        //非查找状态则直接输出
                        if ((SeaGod_OrderQuest.Instance != null) && ActiveType == 0)
                        {
                            SeaGod_OrderQuest.Instance.Cmd_OrderGiveInfo(item.InventoryID);
                        }
                        break;
                    }
                }
            }
        }
    }
}
