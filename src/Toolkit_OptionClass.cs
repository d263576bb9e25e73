/*
 * Serializable data holders that the Unity inspector can edit: one lists guest actions per
 * position number, and the other maps a guest type to its prefab.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class GuestLine
{
    [Tooltip("位置编号")]//鼠标悬浮时显示
    public int LineCount;
    [Tooltip("客人列表")]
    public List<GuestAction> GuestList;
}
[System.Serializable]
public class GuestPerfabInfo
{
    [Tooltip("顾客类型")]
    public int GuestType;
    [Tooltip("顾客的预制体")]
    public GameObject GuestPrefab_Unit;
}
