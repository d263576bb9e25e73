/*
 * Hands out packaging to the ice cream inventories in IcecreamList. Each frame it sets
 * PackageAbleEvent to whether any inventory is still unpackaged. When the cone or box event is
 * raised, it packages the first unpackaged inventory in list order and lowers the event again, so
 * one raise packages one ice cream.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

// 冰淇淋包装事件单元
public class EventUnit_IcecreamInventory_Package : MonoBehaviour
{
    [Tooltip("冰淇淋仓库列表")]
    public List<EventUnit_IcecreamInventory> IcecreamList;
    [Tooltip("可以放置包装的事件")]
    public PremiseEventInfo PackageAbleEvent;
    [Tooltip("放置甜筒的事件")]
    public PremiseEventInfo AddConeEvent;
    [Tooltip("放置包装盒的事件")]
    public PremiseEventInfo AddBoxEvent;

    private void Start()
    {
        PackageAbleEvent.Cmd_LoadEvent();
        AddConeEvent.Cmd_LoadEvent();
        AddBoxEvent.Cmd_LoadEvent();
    }
    private void Update()
    {
        // The status check runs before the add events are handled, so packaging done in this frame
        // shows in PackageAbleEvent on the next frame.
        Cmd_IcecreamStatusConfirm();
        if (AddConeEvent.PremiseEvent.Active)
        {
            Cmd_AddPackage(1);
            AddConeEvent.PremiseEvent.Active = false;
        }
        if (AddBoxEvent.PremiseEvent.Active)
        {
            Cmd_AddPackage(2);
            AddBoxEvent.PremiseEvent.Active = false;
        }
    }

    // 渲染可使用的包装事件
    private void Cmd_IcecreamStatusConfirm()
    {
        bool CanBeUse = false;
        foreach (var Ice in IcecreamList)
        {
            if (Ice.PackageStatus == 0)
            {
                CanBeUse = true;
                break;
            }
        }

        // The event is written only when the value changes.
        if (PackageAbleEvent.PremiseEvent.Active != CanBeUse)
        {
            PackageAbleEvent.PremiseEvent.Active = CanBeUse;
        }
    }


    // 包装添加逻辑
    private void Cmd_AddPackage(int packageType)
    {
        // 检测未使用的第一个仓库
        foreach (var Ice in IcecreamList)
        {
            // If no inventory is unpackaged, the request is dropped, but the alpha reset below
            // still runs.
            if (Ice.PackageStatus == 0)
            {
                Ice.PackageStatus = packageType;
                Ice.Cmd_PackageConfirm();
                // The base inventory is rebuilt so its ID becomes the cone or box name.
                EventUnit_IcecreamInventory_SandLogic.Instance.Cmd_ChangeIcecreamInventoryToBaseInventory(Ice.GetComponent<EventUnit_Inventory>(), Ice);
                break;
            }
        }


        EventUnit_IcecreamInventory_SetAlpha.Instance.Cmd_SetIcecreamAlpha(null);
    }






}
