/*
 * A serializable record for one guest type that pairs a special skill's name, description and icon
 * with affection progress. NowLv, NowExp and NowNeedExp are derived from TotalExp.
 */
using UnityEngine;

/// <summary>
/// 客人图鉴数据
/// </summary>
[System.Serializable]
public class GuestData
{
    [Tooltip("客人的类型ID")]
    public int ID;

    [Tooltip("特殊技能名称")]
    public string SPSkillName;

    [Tooltip("特殊技能描述")]
    public string SPSkillDescribe;

    [Tooltip("特殊技能图标")]
    public Sprite SPSkillIcon;

    [Tooltip("当前等级")]
    public int NowLv;

    [Tooltip("当前等级的经验")]
    public int NowExp;

    [Tooltip("升到下一级需要的经验")]
    public int NowNeedExp;

    [Tooltip("总经验")]
    public int TotalExp;
}
