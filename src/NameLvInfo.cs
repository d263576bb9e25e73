/*
 * A serializable per-level entry for an upgrade, giving the name, description, icon and special
 * value that apply at level Lv.
 */
using UnityEngine;

/// <summary>
/// 升级项等级对应的名称、描述和图标
/// </summary>
[System.Serializable]
public class NameLvInfo
{
    [Tooltip("对应的等级")]
    public int Lv;

    [Tooltip("对应的名字")]
    public string Name;

    [Tooltip("对应的描述")]
    public string Describe;

    [Tooltip("对应的特殊数值（特殊花费）")]
    public int SpecialValue;

    [Tooltip("对应的图标")]
    public Sprite Icon;
}
