/*
 * Recolours every Image under this object, the object included, from ShadowColor. Ordinary images
 * take index 0, or 1 when ShadowActive is set. Images named "冰淇淋球_遮罩" take 3, or 2 when shadowed.
 * Images named "冰淇淋球_美术" keep their colour. ShadowColor needs at least four entries.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class EventUnit_IcecreamInventory_ColorEdit : MonoBehaviour
{
    public Image[] ImageList;
    public List<Color> ShadowColor;
    public bool ShadowActive;

    public void Cmd_AddShadowColor()
    {
        // Children are looked up again on each call, so scoops added since the last call are
        // included.
        ImageList = GetComponentsInChildren<Image>();
        foreach (Image img in ImageList)
        {
            if (ShadowActive)
            {
                switch (img.gameObject.name)
                {
                    case "冰淇淋球_美术":
                        break;
                    case "冰淇淋球_遮罩":
                        img.color = ShadowColor[2];
                        break;
                    default:
                        img.color = ShadowColor[1];
                        break;
                }
            }
            else
            {
                switch (img.gameObject.name)
                {
                    case "冰淇淋球_美术":
                        break;
                    case "冰淇淋球_遮罩":
                        img.color = ShadowColor[3];
                        break;
                    default:
                        img.color = ShadowColor[0];
                        break;
                }
            }
        }
    }
}
