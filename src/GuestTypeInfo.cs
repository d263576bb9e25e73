/*
 * A serializable entry that ties a guest type ID to the level that unlocks it and to its
 * difficulty level.
 */
using UnityEngine;

/// <summary>
/// 客人类型信息
/// </summary>
[System.Serializable]
public class GuestTypeInfo
{
    [Tooltip("客人的类型ID")]
    public int GuestID;

    [Tooltip("解锁的关卡")]
    public int UnlockQuest;

    [Tooltip("客人的难度等级。99代表按关卡随机")]
    public int GuestHardLv;
}
