/*
 * Holds serializable data for an item whose integer phase changes by itself over time.
 * Cmd_AutoChangePhace adds elapsed frame time to a counter and checks each rule in ChangeList
 * against the current phase. Cmd_Copy produces an instance with its own rule list.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

/// <summary>
/// 用于自动状态制定的数据
/// </summary>
[Serializable]
public class Data_Auto
{
    #region 基础参数
    [Header("基础参数——————————————")]
    [Tooltip("数据的ID")]
    public string ID;

    [Tooltip("是否拥有此物品")]
    public bool have;
    #endregion

    #region 存储参数
    [Header("存储参数——————————————")]
    [Tooltip("数据的数值")]
    public int Count;

    [Tooltip("数据的上限")]
    public int MaxCount;
    #endregion

    #region 状态参数
    [Header("状态参数——————————————")]
    [Tooltip("数据的状态")]
    public int Phace;

    [Tooltip("数据状态发生变化的计数器")]
    public float ChangeValue_Counter;

    [Tooltip("数据状态的变化条件列表")]
    public List<AutoChangeValue> ChangeList;
    #endregion

    #region 事件参数
    [Header("事件参数——————————————")]
    [Tooltip("收入事件对应的ID")]
    public string EventID_In;

    [Tooltip("输出事件对应的ID")]
    public string EventID_Out;
    #endregion

    public void Cmd_AutoChangePhace()
    {
        // The counter grows by Time.deltaTime on each call, so the thresholds in ChangeValue are
        // measured in seconds of scaled time only when this is called once per frame.
        ChangeValue_Counter += Time.deltaTime;

        // Rules are checked in list order, and Permise picks the comparison: greater than, less
        // than, equal or not equal. Any other string is ignored. Example: Phace 0, rule "等于" with
        // PermiseValue 0, ChangeValue 2 and ChangeResult 1; once the counter reaches 2, Phace
        // becomes 1 and the counter returns to 0. A later rule in the same call sees the new phase
        // but a zero counter.
        foreach (AutoChangeValue i in ChangeList)
        {
            switch (i.Permise)
            {
                default:
                    break;

                case "大于":
                    {
                        if (Phace > i.PermiseValue && ChangeValue_Counter >= i.ChangeValue)
                        {
                            ChangeValue_Counter = 0;
                            Phace = i.ChangeResult;
                        }
                    }
                    break;

                case "小于":
                    {
                        if (Phace < i.PermiseValue && ChangeValue_Counter >= i.ChangeValue)
                        {
                            ChangeValue_Counter = 0;
                            Phace = i.ChangeResult;
                        }
                    }
                    break;

                case "等于":
                    {
                        if (Phace == i.PermiseValue && ChangeValue_Counter >= i.ChangeValue)
                        {
                            ChangeValue_Counter = 0;
                            Phace = i.ChangeResult;
                        }
                    }
                    break;

                case "不等于":
                    {
                        if (Phace != i.PermiseValue && ChangeValue_Counter >= i.ChangeValue)
                        {
                            ChangeValue_Counter = 0;
                            Phace = i.ChangeResult;
                        }
                    }
                    break;

            }
        }


    }

    /// <summary>
    /// The rule list is rebuilt entry by entry through AutoChangeValue.Cmd_Copy, so changing the
    /// copy's rules leaves the original's untouched.
    /// </summary>
    public static Data_Auto Cmd_Copy(Data_Auto Original)
    {
        Data_Auto NewCopy = new Data_Auto();

        NewCopy.ID = Original.ID;
        NewCopy.Count = Original.Count;
        NewCopy.MaxCount = Original.MaxCount;

        NewCopy.Phace = Original.Phace;
        NewCopy.ChangeValue_Counter = Original.ChangeValue_Counter;

        NewCopy.ChangeList = new List<AutoChangeValue>();
        foreach(AutoChangeValue i in Original.ChangeList)
        {
            NewCopy.ChangeList.Add(AutoChangeValue.Cmd_Copy(i));
        }

        return NewCopy;
    }
}
