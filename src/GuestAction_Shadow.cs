/***********************************
 * 组件功能：根据顾客的排列情况，展示对应的阴影
***********************************/

using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;

/// <summary>
/// Tints the shadow Spine every frame. A guest in the top line gets the near colour. Any other
/// guest gets a blend from near toward far, based on how deep it stands in its queue.
/// </summary>
public class GuestAction_Shadow : MonoBehaviour
{
    /// <summary>
    /// Provides TopLineActive and, through Manager.GuestLineList, the queues that are searched to
    /// find this guest's position.
    /// </summary>
    public GuestAction Action;
    [Tooltip("位于后排时加载的阴影")]
    public SkeletonGraphic UnitSpine;
    [Tooltip("最大统计到几号位")]
    public int MaxCount;
    [Tooltip("关卡类型")]
    public int Type;
    [Tooltip("不同关卡下叠加的颜色的差别")]
    public List<ColorInfo> CurrectColorInfo;

    [Tooltip("叠加的颜色_最近"), HideInInspector]
    public Color ShadowColor_Near;
    [Tooltip("叠加的颜色_最远"), HideInInspector]
    public Color ShadowColor_Far;

    [System.Serializable]
    public class ColorInfo
    {
        [Tooltip("叠加的颜色_最近")]
        public Color ShadowColor_Near;
        [Tooltip("叠加的颜色_最远")]
        public Color ShadowColor_Far;
    }

    // Start is called before the first frame update
    void Start()
    {
        // Dining car mode is checked before beach mode, so it wins when both flags are set. The
        // resulting Type is used as an index, so CurrectColorInfo must have an entry at that index
        // (three entries cover every case).
        if (QuestData_Calculator.Instance.SelectQuestData.DiningCarMode)
            Type = 2;
        else if (QuestData_Calculator.Instance.SelectQuestData.BeachMode)
            Type = 1;
        else
            Type = 0;

        // The colours are copied once at Start. Editing CurrectColorInfo later does not change
        // this shadow.
        ShadowColor_Near = CurrectColorInfo[Type].ShadowColor_Near;
        ShadowColor_Far = CurrectColorInfo[Type].ShadowColor_Far;
    }

    // Update is called once per frame
    void Update()
    {
        if (Action.TopLineActive)
        {
            UnitSpine.color = ShadowColor_Near;
        }
        else
        {
            // If the guest is found in no line, TargetLine stays 0 and the else branch below falls
            // back to the near colour.
            var TargetLine = 0;
            var SelfIndex = 0;
            foreach (var item in Action.Manager.GuestLineList)
            {
                if (item.GuestList.Contains(Action))
                {
                    TargetLine = item.GuestList.Count;
                    SelfIndex = item.GuestList.IndexOf(Action);
                    break;
                }
            }

            if (TargetLine > 0)
            {
                // Worked example: SelfIndex 2 with MaxCount 4 gives 0.5, a colour halfway between
                // near and far. SelfIndex 6 gives 1.5, which is clamped to 1 and shows the far
                // colour. The first guest in a line, at index 0, always gets the near colour.
                var Percent = (float)SelfIndex / (float)MaxCount;
                if (Percent > 1f)
                {
                    Percent = 1f;
                }
                //Color中最近最远两个颜色，这里是通过SelfIndex和MaxCount的比例实时计算应该显示的颜色
                var ShadowColor = Color.Lerp(ShadowColor_Near, ShadowColor_Far, Percent);
                UnitSpine.color = ShadowColor;
            }
            else
            {
                UnitSpine.color = ShadowColor_Near;
            }
        }
    }
}
