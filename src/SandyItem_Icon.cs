using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One icon on the item bar. Tapping it uses the item: when the item's Cmd_ItemUsing returns true,
/// one is taken from the count and the bar is refreshed.
/// </summary>
public class SandyItem_Icon : MonoBehaviour
{
    [Tooltip("道具ID")]
    public string ItemID;
    [Tooltip("道具图标")]
    public Image IconArt;
    [Tooltip("道具数量显示")]
    public Text Count_Show;
    [Tooltip("闪电标志")]
    public GameObject Thunder_Show;
    [Tooltip("闪电标志的显示计时器")]
    public float ThunderIcon_Timer;

    void Update()
    {
        SPItem Item = SandyItemManager.Instance.Cmd_GetItem(ItemID);
        if (Item != null)
        {
            Count_Show.text = Item.Count.ToString();
        }

        // The thunder mark shows while the timer runs down.
        if (ThunderIcon_Timer > 0)
        {
            ThunderIcon_Timer -= Time.deltaTime;
        }
        Thunder_Show.SetActive(ThunderIcon_Timer > 0);
    }

    /// <summary>
    /// Refreshes the art from the item data.
    /// </summary>
    public void Cmd_RefreshIcon(SPItem Item)
    {
        ItemID = Item.ItemID;
        IconArt.sprite = Item.CurrectIcon;
        IconArt.GetComponent<RectTransform>().sizeDelta = Item.IconSize;
        Count_Show.text = Item.Count.ToString();
    }

    public void Cmd_ButtonDown_UseItem()
    {
        SPItem Item = SandyItemManager.Instance.Cmd_GetItem(ItemID);
        if (Item == null || Item.Count <= 0)
        {
            return;
        }
        if (Item.CurrectScript.Cmd_ItemUsing())
        {
            Item.Count -= 1;
            SandyItemManager.Instance.Cmd_RefreshItemIcon();
        }
    }
}
