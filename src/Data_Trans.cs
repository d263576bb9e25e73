/*
 * Defines the serializable records that describe items moving in and out of inventories.
 * Data_Trans carries an item's ID, count, limit and score, along with the conditions and the lists
 * of store and outbound actions. Each record has a static Cmd_Copy that builds fresh lists entry
 * by entry, so copies do not share lists with their source. Resolved event references are either
 * cleared or looked up again during copying.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

#region 一些复合数据类型

/// <summary>
/// 自动切换状态的行为
/// </summary>
[Serializable]
public class AutoChangeValue
{
    [Tooltip("前提条件")]
    public string Permise;

    [Tooltip("前提条件的参数")]
    public float PermiseValue;

    [Tooltip("数据的状态发生变化的阈值")]
    public float ChangeValue;

    [Tooltip("数据的状态发生变化的结果")]
    public int ChangeResult;

    /// <summary>
    /// All four fields are copied by value.
    /// </summary>
    public static AutoChangeValue Cmd_Copy(AutoChangeValue Original)
    {
        AutoChangeValue NewCopy = new AutoChangeValue() { Permise = Original.Permise,PermiseValue = Original.PermiseValue,ChangeValue = Original.ChangeValue,ChangeResult = Original.ChangeResult };

        return NewCopy;
    }


}


/// <summary>
/// 基础数据结构
/// </summary>
[Serializable]
public class Data_Trans
{
    #region 基础参数
    [Tooltip("数据的ID")]
    public string ID;

    [Tooltip("数据的数值")]
    public int Count;

    [Tooltip("数据的上限")]
    public int MaxCount;

    [Tooltip("数据的分数")]
    public float Score;
    #endregion

    #region 入库时所需的条件
    //入库时所需的条件
    [Tooltip("仓库内有下述的物品时，才能入库")]
    public List<ExtraItemNeed> ExtraItemNeedList;
    #endregion

    #region 入库、出库事件列表
    [Tooltip("入库事件列表")]
    public List<StoreData> Inventory_In;

    [Tooltip("出库事件列表")]
    public List<OutboundData> Inventory_Out;
    #endregion

    /// <summary>
    /// This is a deep copy: each condition and each store and outbound entry is copied through its
    /// own Cmd_Copy. Each source list must therefore be non-null.
    /// </summary>
    public static Data_Trans Cmd_Copy(Data_Trans Original)
    {
        Data_Trans NewCopy = new Data_Trans();

        NewCopy.ID = Original.ID;
        NewCopy.Count = Original.Count;
        NewCopy.MaxCount = Original.MaxCount;
        NewCopy.Score = Original.Score;

        NewCopy.ExtraItemNeedList = new List<ExtraItemNeed>();
        foreach (ExtraItemNeed i in Original.ExtraItemNeedList)
        {
            NewCopy.ExtraItemNeedList.Add(ExtraItemNeed.Cmd_Copy(i));
        }

        NewCopy.Inventory_In = new List<StoreData>();
        foreach(StoreData i in Original.Inventory_In)
        {
            NewCopy.Inventory_In.Add(StoreData.Cmd_Copy(i));
        }

        NewCopy.Inventory_Out = new List<OutboundData>();
        foreach(OutboundData i in Original.Inventory_Out)
        {
            NewCopy.Inventory_Out.Add(OutboundData.Cmd_Copy(i));
        }

        return NewCopy;
    }

    /// <summary>
    /// The in, out and condition lists are created empty rather than left null, so code that loops
    /// over them works on this copy without copying any entries.
    /// </summary>
    public static Data_Trans Cmd_Copy_NoInOut(Data_Trans Original)
    {
        Data_Trans NewCopy = new Data_Trans();

        NewCopy.ID = Original.ID;
        NewCopy.Count = Original.Count;
        NewCopy.MaxCount = Original.MaxCount;
        NewCopy.Score = Original.Score;

        NewCopy.Inventory_In = new List<StoreData>();
        NewCopy.Inventory_Out = new List<OutboundData>();

        NewCopy.ExtraItemNeedList = new List<ExtraItemNeed>();

        return NewCopy;
    }



}

/// <summary>
/// 额外的物品需求
/// </summary>
[Serializable]
public class ExtraItemNeed
{
    [Tooltip("额外需要比对的物品ID")]
    public string ItemID;

    [Tooltip("比对的方式。0：小于  1：大于")]
    public int Type;

    [Tooltip("额外需要比对的物品的数量")]
    public int ItemCount;

    public static ExtraItemNeed Cmd_Copy(ExtraItemNeed Original)
    {
        ExtraItemNeed NewCopy = new ExtraItemNeed() { ItemID = Original.ItemID,Type = Original.Type,ItemCount = Original.ItemCount};

        return NewCopy;
    }


}

/// <summary>
/// 入库行为的数据结构
/// </summary>
[Serializable]
public class StoreData
{
    [Tooltip("入库事件ID")]
    public string StoreEventID;

    [Tooltip("对应的入库事件")]
    [HideInInspector]public EventInfoData StoreEvent;

    [Tooltip("获得的数量")]
    public int GetCount;

    [Tooltip("入库行为影响的事件")]
    public List<EffectEvent> MaxEvent;

    [Tooltip("触发此事件时播放的音频")]
    public AudioClip CurrectVoice;

    public static StoreData Cmd_Copy(StoreData Original)
    {
        StoreData NewCopy = new StoreData();

        NewCopy.StoreEventID = Original.StoreEventID;
        // The resolved store event is not carried over and is left null on the copy. Only
        // StoreEventID is kept, for a later lookup.
        NewCopy.StoreEvent = null;
        NewCopy.GetCount = Original.GetCount;
        NewCopy.MaxEvent = new List<EffectEvent>();

        foreach(EffectEvent i in Original.MaxEvent)
        {
            EffectEvent Whatever = EffectEvent.Cmd_Copy(i);

            NewCopy.MaxEvent.Add(Whatever);
        }

        NewCopy.CurrectVoice = Original.CurrectVoice;

        return NewCopy;
    }

}

/// <summary>
/// 出库行为的数据结构
/// </summary>
[Serializable]
public class OutboundData
{
    [Tooltip("出库事件ID")]
    public string OutboundEventID;

    [Tooltip("对应的出库事件")]
    [HideInInspector] public EventInfoData OutboundEvent;

    [Tooltip("减少的数量")]
    public int OutCount;

    [Tooltip("出库行为影响的事件")]
    public List<EffectEvent> MinEvent;

    [Tooltip("触发此事件时播放的音频")]
    public AudioClip CurrectVoice;

    public static OutboundData Cmd_Copy(OutboundData Original)
    {
        OutboundData NewCopy = new OutboundData();

        NewCopy.OutboundEventID = Original.OutboundEventID;
        NewCopy.OutboundEvent = null;
        NewCopy.OutCount = Original.OutCount;
        NewCopy.MinEvent = new List<EffectEvent>();

        foreach (EffectEvent i in Original.MinEvent)
        {
            EffectEvent Whatever = EffectEvent.Cmd_Copy(i);

            NewCopy.MinEvent.Add(Whatever);
        }

        NewCopy.CurrectVoice = Original.CurrectVoice;

        return NewCopy;
    }

}

/// <summary>
/// 入库、出库行为会影响的事件数据结构
/// </summary>
[Serializable]
public class EffectEvent
{
    [Tooltip("受影响的事件的ID")]
    public string EventID;

    [Tooltip("受影响的对应的事件")]
    [HideInInspector] public EventInfoData Event;

    public static EffectEvent Cmd_Copy(EffectEvent Original)
    {
        EffectEvent NewCopy = new EffectEvent();

        NewCopy.EventID = Original.EventID;
        // The copy resolves its event again through EventCenter by ID instead of taking the
        // source's reference, so EventCenter.Instance must exist whenever effect events are
        // copied.
        NewCopy.Event = EventCenter.Instance.Cmd_ReturnCurrectEvent(NewCopy.EventID);

        return NewCopy;
    }

}

#endregion


/// <summary>
/// This class has no members; it only holds a descriptive note.
/// </summary>
public class DataType_Trans
{
    /*
     * 介绍：
     * 用于规范系统行为的字段对应的数据结构
     *  1.用于适用行为
     */
}
