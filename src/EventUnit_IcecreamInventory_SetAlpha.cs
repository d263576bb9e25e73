/*
 * A shared singleton that dims or shades every ice cream at once. IcecreamList,
 * IcecreamCanvasGroup and ColorEditList are matched by index, so entry i of each must belong to
 * the same ice cream. The loops run over the canvas group or editor count and read IcecreamList at
 * the same index.
 */
using System.Collections.Generic;
using UnityEngine;

public class EventUnit_IcecreamInventory_SetAlpha : MonoBehaviour
{
    public static EventUnit_IcecreamInventory_SetAlpha Instance;
    [Tooltip("冰淇淋仓库列表")]
    public List<EventUnit_IcecreamInventory> IcecreamList;
    [Tooltip("冰淇淋画布组列表")]
    public List<CanvasGroup> IcecreamCanvasGroup;
    [Tooltip("冰淇淋色彩状态刷新脚本")]
    public List<EventUnit_IcecreamInventory_ColorEdit> ColorEditList;

    private void Awake()
    {
        if (Instance != null)
        {
            Destroy(this);
        }
        else
        {
            Instance = this;
        }
    }

    private void Start()
    {
    }

    private void Update()
    {
    }

    // 设置所有冰淇淋的透明度变化：选中的冰淇淋不透明，其他的半透明；null时全部还原
    public void Cmd_SetIcecreamAlpha(EventUnit_IcecreamInventory Icecream)
    {
        for (int i = 0; i < IcecreamCanvasGroup.Count; i++)
        {
            // Example: with three ice creams and the second one passed, the alphas become 0.5, 1,
            // 0.5.
            IcecreamCanvasGroup[i].alpha = Icecream == null || IcecreamList[i] == Icecream ? 1f : 0.5f;
        }
    }
    // 设置所有冰淇淋的阴影变化：选中的冰淇淋以外都加上阴影；null时全部还原
    public void Cmd_SetIcecreamColor(EventUnit_IcecreamInventory Icecream)
    {
        for (int i = 0; i < ColorEditList.Count; i++)
        {
            // Passing null leaves every ice cream unshadowed. Otherwise only the passed one stays
            // unshadowed.
            ColorEditList[i].ShadowActive = Icecream != null && IcecreamList[i] != Icecream;
            ColorEditList[i].Cmd_AddShadowColor();
        }
    }
}
