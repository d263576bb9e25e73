/*
 * Tints a customer's Spine graphic each frame according to its place in the queue. The head of the
 * line, or a customer not found in any line, uses the near colour. Otherwise the customer's index
 * in the first Manager.GuestLineList line containing it, divided by MaxCount and capped at 1,
 * blends from the near colour toward the far colour. The colour pair comes from CurrectColorInfo
 * at index Type.
 */
using System.Collections.Generic;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;

public class IceGuestAction_Shadow: MonoBehaviour
{
    public IceGuestAction Action;
    [Tooltip("位于后排时加载的阴影")]
    public SkeletonGraphic UnitSpine;
    [Tooltip("最大统计到几号位")]
    public int MaxCount;
    [Tooltip("关卡类型")]
    public int Type;

    [Serializable]
    public class ColorInfo
    {
        [Tooltip("叠加的颜色_最近")]
        public Color ShadowColor_Near;
        [Tooltip("叠加的颜色_最远")]
        public Color ShadowColor_Far;
    }
    [Tooltip("不同关卡下叠加的颜色的差别")]
    public List<ColorInfo> CurrectColorInfo;
    [Tooltip("叠加的颜色_最近")]
    [HideInInspector] public Color ShadowColor_Near;
    [Tooltip("叠加的颜色_最远")]
    [HideInInspector] public Color ShadowColor_Far;

    private void Start()
    {
        // Type is forced to 0 here, so the first CurrectColorInfo entry is used, and the list
        // needs at least one entry.
        Type = 0;
        ShadowColor_Near = CurrectColorInfo[Type].ShadowColor_Near;
        ShadowColor_Far = CurrectColorInfo[Type].ShadowColor_Far;
    }
    private void Update()
    {
        if(Action.TopLineActive == true)
        {
            UnitSpine.color = ShadowColor_Near;
        }
        else
        {
            int Count = 0;
            int Order = 0;
            foreach (IceGuestLine Line in Action.Manager.GuestLineList)
            {
                //找到了，记录一下总数和自己的位置，然后退出查询
                if (Line.GuestList.Contains(Action))
                {
                    Count = Line.GuestList.Count;
                    Order = Line.GuestList.IndexOf(Action);
                    break;
                }
            }
            if(Count > 0)
            {
                // With MaxCount 4, index 2 gives 0.5, halfway between the two colours, and index 6
                // is capped at the far colour.
                float Rate = (float)Order / (float)MaxCount;
                if(Rate > 1)
                {
                    Rate = 1;
                }
                Color result = Color.Lerp(ShadowColor_Near, ShadowColor_Far, Rate);
                UnitSpine.color = result;
            }
            else
            {
                // A customer that is not in any line is drawn with the near colour.
                UnitSpine.color = ShadowColor_Near;
            }
        }
    }
}
