/*
 * Serializable data for meal levels and selections. MenuData_Save is the top-level object written
 * to and read from JSON, holding the chosen meal ID for each meal type and one MenuData per type
 * with its experience, level and list of meals.
 */
using System.Collections.Generic;
using System.Numerics;
using UnityEngine;

public class MenuData_Save
{
    [Tooltip("当前选择的餐品")] public List<int> MealIDList;
    [Tooltip("餐品信息")] public List<MenuData> MealDataList;
}

[System.Serializable]
public class MenuData
{
    [Tooltip("餐品类型")] public string MealType;
    [Tooltip("餐品经验")] public int MealExp;
    [Tooltip("现在的经验")]public int NowMealExp;
    [Tooltip("升级所需的经验")] public int NeedMealExp;
    [Tooltip("餐品等级")] public int NowMealLv;

    [Tooltip("餐品详情")] public List<MealInfo> MealInfoList;
}

[System.Serializable]
public class MealInfo
{
    [Tooltip("餐品ID")] public int MealID;
    [Tooltip("餐品名称")] public string MealName;
    [Tooltip("餐品效果描述")] public string MealDescribe;
    [Tooltip("餐品的图标")] public Sprite MealIcon;

    [Tooltip("解锁等级")] public int UnlockLv;
    [System.Serializable]
    [Tooltip("升级项前提条件")] public class SelectPremise
    {
        [Tooltip("对应的升级项ID")]
        public string CurrectLvUpInfo;
        [Tooltip("对应的升级项等级")]
        public int CurrectLvUpLv;
    }
    /// <summary>
    /// Every premise must be met for the meal to be selectable; an empty list sets no condition.
    /// </summary>
    [Tooltip("选取的升级项前提条件")] public List<SelectPremise> SelectPremiseList;
    [Tooltip("无法选取时的提示")]
    public string UnableSelectDescribe;

    [Tooltip("是否解锁")] public bool Unlock;
}
