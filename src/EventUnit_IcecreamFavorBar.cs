/*
 * Fills an image with an ice cream's NowFavorCount over TotalFaverCount, and shows an empty bar
 * when the total is zero or negative.
 */
using UnityEngine;
using UnityEngine.UI;

public class EventUnit_IcecreamFavorBar : MonoBehaviour
{
    public EventUnit_IcecreamInventory CurrectIcecream;
    public Image FavorBar;

    void Start()
    {

    }

    void Update()
    {
        if (CurrectIcecream.TotalFaverCount > 0)
        {
            FavorBar.fillAmount = CurrectIcecream.NowFavorCount / CurrectIcecream.TotalFaverCount;
        }
        else
        {
            FavorBar.fillAmount = 0;
        }

    }

}
