/*
 * The saved form of an upgrade, holding its numeric ID and level only.
 */
using UnityEngine;

/// <summary>
/// 升级项的存档形式：数字ID加当前等级
/// </summary>
[System.Serializable]
public class LvUpSave
{
    [Tooltip("升级项的数字ID")]
    public int IDNum;

    [Tooltip("升级项的当前等级")]
    public int NowLv;
}
