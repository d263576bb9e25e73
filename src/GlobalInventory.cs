using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 全局仓库管理器：保存场景内所有仓库，在事件变化后统一结算库存事件。
/// </summary>
public class GlobalInventory : MonoBehaviour
{
    [Tooltip("单例化全局仓库管理器")]
    public static GlobalInventory Instance;

    [Tooltip("场景内所有仓库的列表（仓库在Start中自行加入）")]
    public List<EventUnit_Inventory> InventoryList;

    [Tooltip("本轮结算中已经处理过事件的仓库组成员记录")]
    public List<ActiveGroup> ActiveGroupList;

    [Tooltip("音效播放器")]
    public AudioSource SoundEffectPlayer;

    [Tooltip("语音播放器")]
    public AudioSource SpeakEffectPlayer;

    [Tooltip("为真时，在本帧末尾执行一次库存事件结算")]
    public bool refreshEvent;

    private void Awake()
    {
        Instance = this;
        InventoryList = new List<EventUnit_Inventory>();
        ActiveGroupList = new List<ActiveGroup>();
    }

    void Start()
    {
        // Every change of stock or events asks for one settlement at the end of the frame.
        EventCenter.Instance.ChangeEvent.AddListener(Cmd_RefreshEventActive);
    }

    /// <summary>
    /// Settles in LateUpdate, so every Update of the frame has seen an event before it is closed,
    /// and every inventory has resolved its events in its first Update.
    /// </summary>
    private void LateUpdate()
    {
        if (refreshEvent)
        {
            refreshEvent = false;
            Cmd_InventoryEventConfirm();
        }
    }

    //库存变化请求
    void Cmd_RefreshEventActive()
    {
        refreshEvent = true;
    }

    /// <summary>
    /// 库存事件结算：先按激活的存入/取出事件修改库存，再关闭被消耗的事件，最后刷新上限/下限事件。
    /// 有事件状态变化时广播一次ChangeEvent。
    /// </summary>
    public void Cmd_InventoryEventConfirm()
    {
        List<EventInfoData> AllEvent = EventCenter.Instance.EventList;
        List<bool> BeforeStatus = new List<bool>();
        foreach (EventInfoData i in AllEvent)
        {
            BeforeStatus.Add(i.Active);
        }

        //1.按激活的事件修改库存
        foreach (EventUnit_Inventory i in InventoryList)
        {
            i.Cmd_EventConfirm_TransType();
        }

        //2.激活的事件仍在时，请求图标范围刷新
        if (GlobalItemMoveAnimation.Instance != null)
        {
            foreach (UI_IconRangeShow i in GlobalItemMoveAnimation.Instance.IconRangeShowList)
            {
                i.Cmd_CreatItemIcon_Active();
            }
        }

        ActiveGroupList.Clear();

        //3.关闭被消耗的事件
        foreach (EventInfoData i in AllEvent)
        {
            if (i.Close)
            {
                i.Close = false;
                i.Active = false;
            }
        }

        //4.按新的库存刷新上限/下限事件
        foreach (EventUnit_Inventory i in InventoryList)
        {
            i.Cmd_EventConfirm_Event();
        }

        // Only a real change is broadcast: grouped inventories close their store events every pass,
        // so counting closes would settle again on every frame.
        bool HaveChange = false;
        for (int i = 0; i < AllEvent.Count; i++)
        {
            if (i >= BeforeStatus.Count || AllEvent[i].Active != BeforeStatus[i])
            {
                HaveChange = true;
            }
        }

        if (HaveChange)
        {
            EventCenter.Instance.ChangeEvent.Invoke();
        }
    }
}
