/*
 * A serializable growth record for one character: its type name and numeric ID, total experience,
 * an extra level granted by an equipped skin, and the level that unlocks it.
 */
using UnityEngine;

/// <summary>
/// 角色成长信息
/// </summary>
[System.Serializable]
public class LvUpCharacterInfo
{
    [Tooltip("角色的类型")]
    public string Type;

    [Tooltip("角色的数字ID")]
    public int TypeID;

    [Tooltip("角色当前的总经验")]
    public int NowExp;

    [Tooltip("额外等级（装备皮肤的加成）")]
    public int ExLv;

    [Tooltip("解锁的关卡")]
    public int UnlockLayer;
}
