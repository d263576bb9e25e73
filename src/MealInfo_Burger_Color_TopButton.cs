/*
 * Swaps the top and bottom art of a colored burger to its selected color once
 * MealInfo_Burger_Color reports BurgerComplete, and back to BaseSprite when it no longer does.
 * Update polls on every frame, and RefreshColor makes each direction run only once per change. The
 * sprite set comes from the workshop, rogue or menu source, with rogue taking precedence.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MealInfo_Burger_Color_TopButton : MonoBehaviour
{
    public string Color_LocalSave;
    public MealInfo_Burger_Color ColorUnit;
    public List<Sprite> BaseSprite;
    public UI_IconCountChangeShow TopArt;
    public UI_IconCountChangeShow ButtonArt;
    public bool RefreshColor;//换色完成

    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if(ColorUnit.BurgerComplete==true && RefreshColor==false)
        {
            RefreshColor=true;
            // Keeps the color used for this swap.
            Color_LocalSave = ColorUnit.SelectColor;

            int Mode = 0;
            if (WorkShop_Manager.Instance.Active == true)
                Mode = 1;//开发模式
            if (RogueMode_DataTransmitter.Instance.RogueMode_Active == true)
                Mode = 2;//工廠模式
            Sprite[] BurgerSource = Mode switch
            {
                1 => WorkShop_Manager.Instance.NowSelectBurgerSource_WS,
                2 => RogueMode_DataTransmitter.Instance.NowSelectBurgerSource_WS,
                _ => MenuPanel_MealDataConfirm.Instance.NowSelectBurgerSource,
            };
            // A sprite must contain both the color and the top or bottom tag. Each match
            // overwrites every CompareData entry, so the last match in the array wins.
            foreach (Sprite Art in BurgerSource)
            {
                //抽取对应的色彩
                if (Art.name.Contains(Color_LocalSave))
                {
                    if (Art.name.Contains("顶部"))
                    {
                        foreach (CompareData Data in TopArt.CompareItemData)
                        {
                            Data.CurrectSprite = Art;
                        }
                    }

                    if (Art.name.Contains("底部"))
                    {
                        foreach (CompareData Data in ButtonArt.CompareItemData)
                        {
                            Data.CurrectSprite = Art;
                        }
                    }
                }
            }
        }

        if (ColorUnit.BurgerComplete == false && RefreshColor==true)
        {
            RefreshColor = false;
            foreach (CompareData Data in TopArt.CompareItemData)
            {
                // BaseSprite needs at least two entries: index 0 for the top and index 1 for the
                // bottom.
                Data.CurrectSprite = BaseSprite[0];
            }
            foreach (CompareData Data in ButtonArt.CompareItemData)
            {
                Data.CurrectSprite = BaseSprite[1];
            }
        }
    }
}
