/*
 * Shows one order icon. Cmd_RefreshIconStatus hides every visual, then enables the one chosen by
 * IconType: a ball tinted by IceFavor, a cone or box chosen by PackType, or the topping object
 * matching IngredientID. Callers set those fields first and then call the refresh.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;

public class IceGuestAction_UI_OrderIcon : MonoBehaviour
{
    [Tooltip("图标类型。\n0：冰淇淋球  1：包装  2：小料")]
    public int IconType;
    [Tooltip("数量")]
    public int Count;

    [Tooltip("冰淇淋相关变量————————————————")]
    public Image IceImage;
    [Tooltip("冰淇淋口味类型")]
    public int IceFavor;
    public List<Color> FavorColor;

    [Tooltip("包装相关变量—————————————————")]
    public int PackType;
    public Image ConeImage;
    public Image BoxImage;

    [Tooltip("小料相关变量—————————————————")]
    public string IngredientID;
    public GameObject Image_Star;
    public GameObject Image_Waffle;
    public GameObject Image_Cherry;
    public GameObject Image_Banana;

    /// <summary>
    /// 刷新冰淇淋图标的状态
    /// </summary>
    public void Cmd_RefreshIconStatus()
    {
        // Everything is switched off first, so an icon that is refreshed again with a different
        // type keeps no leftover visual.
        IceImage.enabled = false;

        ConeImage.enabled = false;
        BoxImage.enabled = false;


        Image_Star.SetActive(false);
        Image_Waffle.SetActive(false);
        Image_Cherry.SetActive(false);
        Image_Banana.SetActive(false);

        switch (IconType)
        {
            default:break;
            //冰淇淋类型
            case 0:
                IceImage.enabled = true;
                // IceFavor must be a valid index into FavorColor.
                IceImage.color = FavorColor[IceFavor];
                break;
            //包装类型
            case 1:
                // PackType 1 shows the cone and 2 shows the box. Any other value leaves the
                // package icon empty.
                switch (PackType)
                {
                    default: break;
                    case 1:
                        ConeImage.enabled = true;
                        break;
                    case 2:
                        BoxImage.enabled = true;
                        break;
                }
                break;
            //小料类型
            case 2:
                // These are the same four topping IDs that IceGuestAction uses for medal rates. An
                // unknown ID shows nothing.
                switch (IngredientID)
                {
                    default:
                        break;
                    case "冰淇淋星星":
                        Image_Star.SetActive(true);
                        break;
                    case "冰淇淋华夫饼":
                        Image_Waffle.SetActive(true);
                        break;
                    case "冰淇淋樱桃":
                        Image_Cherry.SetActive(true);
                        break;
                    case "冰淇淋香蕉":
                        Image_Banana.SetActive(true);
                        break;
                }
                break;
        }
    }
}
