using System;
using UnityEngine;

/// <summary>
/// One kind of item on the item bar: its ID, how many the player holds, its icon art and the script
/// that carries out its effect.
/// </summary>
[Serializable]
public class SPItem
{
    [Tooltip("道具ID")]
    public string ItemID;
    [Tooltip("道具持有数量")]
    public int Count;
    [Tooltip("道具图标")]
    public Sprite CurrectIcon;
    [Tooltip("道具图标大小")]
    public Vector2 IconSize;
    [Tooltip("道具效果脚本")]
    public SandyItem CurrectScript;
}
