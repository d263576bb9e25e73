/*
 * Holds one reward as a serializable record: what was won, its rank and count, and the level and
 * value before and after it was applied.
 */
using UnityEngine;

[System.Serializable]
public class LotteryInfo
{
    [Tooltip("奖励的类型")]
    public int LotteryType;
    [Tooltip("奖励的ID")]
    public int LotteryID;
    [Tooltip("皮肤的ID")]
    public string SkinID;


    [Tooltip("获得前的等级")]
    public int BeforeLv;
    [Tooltip("获得前的数值")]
    public int BeforeValue;
    [Tooltip("获得后的等级")]
    public int AfterLv;
    [Tooltip("获得后的数值")]
    public int AfterValue;

    [Tooltip("获得计数")]
    public int Count;

    public int Rank;
}
