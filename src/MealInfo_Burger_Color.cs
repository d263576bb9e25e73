/*
 * Holds a burger's randomly chosen color and the sprites that match it. Cmd_ChangeColor picks a
 * color other than the current one, and Cmd_ColorConfirm filters ColorSprites down to names
 * containing that color. Once MealInfo_Burger_Color_Complete sets BurgerComplete,
 * Cmd_ChangeColorAction swaps an Image to the matching colored sprite.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MealInfo_Burger_Color : MonoBehaviour
{
    [Tooltip("可选取的颜色")]
    public List<string> SelectableColor;
    [Tooltip("选取的颜色")]
    public string SelectColor;
    public bool DontRefreshColor;//不要更新颜色
    public bool BurgerComplete;
    [Tooltip("是否启用")]
    public bool Active;
    [Tooltip("汉堡色彩元件")]
    public Sprite[] ColorSprites;
    [Tooltip("对应的Sprite资源")]
    public List<Sprite> CurrectSprite;//对应的Sprite资源

    void Start()
    {
        // Sprites load from Resources only when the Inspector array is empty; Cmd_ColorConfirm
        // repeats this check whatever Active is.
        if (Active == true && ColorSprites.Length == 0)
            ColorSprites = Resources.LoadAll<Sprite>("InventoryIcon/汉堡_操作台/彩色汉堡");

        if (DontRefreshColor == false)
            Cmd_ChangeColor();
    }
    void Update()
    {
    }
    public void Cmd_ChangeColor()
    {
        //把目前有的颜色剔除掉
        List<string> CanSelect = new List<string>();
        CanSelect.AddRange(SelectableColor);
        // Remove drops one occurrence of the current color, so with distinct colors the new pick
        // always differs from the old one.
        CanSelect.Remove(SelectColor);

        //从剩下的颜色随机
        SelectColor = CanSelect[UnityEngine.Random.Range(0, CanSelect.Count)];
        Cmd_ColorConfirm();
    }

    public void Cmd_ColorConfirm()
    {
        //重新确认色彩元件
        if (ColorSprites.Length == 0)
            ColorSprites = Resources.LoadAll<Sprite>("InventoryIcon/汉堡_操作台/彩色汉堡");

        CurrectSprite = new List<Sprite>();
        foreach (Sprite Art in ColorSprites)
        {
            //抽取对应的色彩
            if (Art.name.Contains(SelectColor))
                CurrectSprite.Add(Art);
        }
    }

    public void Cmd_ChangeColorAction(Image ChangeColorUnit)
    {
        if (BurgerComplete)
            foreach (Sprite Art in CurrectSprite)
            {
                //抽取对应的色彩
                if (Art.name.Contains(ChangeColorUnit.sprite.name))
                {
                    ChangeColorUnit.sprite = Art;
                    break;
                }
            }
    }
}
