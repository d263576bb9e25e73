/*
 * Serializable upgrade data: a saved pair of numeric ID and level, the full upgrade definition
 * with type, level cap, prerequisite and per-level entries, and the per-level name, description
 * and icon entries.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
[System.Serializable]
public class Mole_LvUpInfo_Save
{
    [Tooltip("升级项的数字ID")]
    public int IDNum;

    [Tooltip("升级项的当前等级")]
    public int NowLv;
}

[System.Serializable]
public class Mole_LvUpInfo
{
    [Tooltip("升级项的名字")]
    public string Name;

    [Tooltip("升级项的描述")]
    public string Describe;

    [Tooltip("升级项的类型\n0：道具  1：效果升级  2：次数升级  3：空格升级")]
    public int Type;

    [Tooltip("升级项的ID")]
    public string ID;

    [Tooltip("升级项的数字ID")]
    public int IDNum;

    /// <summary>
    /// The random draw offers an item of type other than 0 only while NowLv is below this cap, or
    /// at any level when the cap is -1.
    /// </summary>
    [Tooltip("升级项的最高等级。-1代表无限升级")]
    public int MaxLv;

    [Tooltip("升级项的当前等级")]
    public int NowLv;

    [Tooltip("升级项的图标信息")]
    public Sprite CurrectSprite;

    [Tooltip("升级项等级和名称描述的关联")]
    public List<Mole_NameLvInfo> NameLvInfo;

    /// <summary>
    /// Matched against the IDNum of already chosen upgrades; types 1 and 2 are offered only when
    /// such a match exists.
    /// </summary>
    [Tooltip("前置升级项")]
    public int PremireLvUp;
}

[System.Serializable]
public class Mole_NameLvInfo
{
    [Tooltip("对应的等级")]
    public int Lv;

    [Tooltip("对应的名字")]
    public string Name;

    [Tooltip("对应的描述")]
    public string Describe;

    [Tooltip("对应的图标")]
    public Sprite Icon;
}
