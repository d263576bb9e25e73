/*
 * Holds one shared instance that keeps lists of item move animations and icon range displays. A
 * second instance removes only its own component and never becomes the shared one.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GlobalItemMoveAnimation : MonoBehaviour
{
    [Tooltip("单例化全局移动动画管理器")]
    public static GlobalItemMoveAnimation Instance;

    [Tooltip("场景内所有移动动画管理器的列表")]
    public List<UI_ItemMoveAnimation> AnimationList;

    [Tooltip("物品的刷新事件列表")]
    public List<UI_IconRangeShow> IconRangeShowList;

    private void Awake()
    {
        // The list is created before the singleton check, so even a duplicate resets its own list.
        AnimationList = new List<UI_ItemMoveAnimation>();
        //单例化
        if (Instance != null)
        {
            Destroy(this);
            return;
        }

        Instance = this;
    }
}
