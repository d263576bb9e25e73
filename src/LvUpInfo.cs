/*
 * A serializable definition and state of one upgrade: display text, shop category, string and
 * numeric IDs, level range, costs, per-level names in NameLvInfoList, and the string IDs of
 * prerequisite upgrades. LvUpSave carries only this record's IDNum and NowLv.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 升级项信息
/// </summary>
[System.Serializable]
public class LvUpInfo
{
    [Tooltip("升级项的名字")]
    public string Name;

    [Tooltip("升级项的描述")]
    public string Describe;

    [Tooltip("升级项的类型（商店中的分类）")]
    public string Type;

    [Tooltip("升级项的ID")]
    public string ID;

    [Tooltip("升级项的数字ID")]
    public int IDNum;

    [Tooltip("升级项的最高等级")]
    public int MaxLv;

    [Tooltip("升级项的当前等级")]
    public int NowLv;

    [Tooltip("无法获得的升级项，重置时保留等级")]
    public bool UnAbleGet;

    [Tooltip("解锁这个升级项的地图")]
    public int UnlcokMap;

    [Tooltip("升级项的图标")]
    public Sprite Icon;

    [Tooltip("升级项等级和名称描述的关联")]
    public List<NameLvInfo> NameLvInfoList;

    [Tooltip("升级的基础花费")]
    public int Cost_Base;

    [Tooltip("当前的升级花费")]
    public int NowCost;

    [Tooltip("前置升级项的ID列表")]
    public List<string> PremiseLvUpInfo;
}
