/*
 * Gives the player one Sandy item when the IceGuestAction guest enters phase 7. Start picks a
 * random SandyItemManager item whose configured count is positive and reads that count. Update
 * shows the icon on entering phase 7, and once the phase changes again it hides the icon and adds
 * the items at StartPos.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class IceGuestAction_Sandy : MonoBehaviour
{
    [Tooltip("引用对应的角色行动")]
    public IceGuestAction CurrectGuestAction;
    [Tooltip("对应的物品图标")]
    public GameObject ItemIcon;
    [Tooltip("珊迪的道具列表")]
    public List<SandyGetItemInfo> ItemList;
    [Tooltip("选取的道具")]
    public SPItem SelectItem;
    [Tooltip("选取道具的获取数量")]
    public int Count;
    [Tooltip("对应的图标")]
    public Image CurrectIcon;

    public GameObject StartPos;

    public bool BeenGive;

    // Start is called before the first frame update
    void Start()
    {
        // Without an IceQuestEventManager the component disables itself and gives nothing.
        if (IceQuestEventManager.Instance == null)
        {
            enabled = false;
            return;
        }
        ItemIcon.SetActive(false);
        SelectItem = null;
        List<string> TrueIDList = new List<string>();
        foreach (var item in ItemList)
        {
            if (item.ItemCount > 0)
            {
                TrueIDList.Add(item.ItemID);
            }
        }
        List<SPItem> TrueItemList = new List<SPItem>();
        // Candidates keep SandyItemManager's order, and IDs listed with count 0 or absent from
        // ItemList are never picked.
        foreach (var item in SandyItemManager.Instance.SPItemList)
        {
            if (TrueIDList.Contains(item.ItemID))
            {
                TrueItemList.Add(item);
            }
        }
        if (TrueItemList.Count > 0)
        {
            SelectItem = TrueItemList[UnityEngine.Random.Range(0, TrueItemList.Count)];
            CurrectIcon.sprite = SelectItem.CurrectIcon;
            CurrectIcon.GetComponent<RectTransform>().sizeDelta = SelectItem.IconSize;
            foreach (var item in ItemList)
            {
                if (item.ItemID == SelectItem.ItemID)
                {
                    Count = item.ItemCount;
                    break;
                }
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (CurrectGuestAction.GuestPhase == 7)
        {
            if (!ItemIcon.activeSelf)
            {
                if (SelectItem != null)
                {
                    ItemIcon.SetActive(true);
                    BeenGive = true;
                }
                else
                {
                    // With no item selected, the guest skips giving and goes to phase 2.
                    CurrectGuestAction.GuestPhase = 2;
                }
            }
        }
        if (CurrectGuestAction.GuestPhase != 7)
        {
            if (ItemIcon.activeSelf && SelectItem != null)
            {
                // BeenGive limits the grant to once per phase-7 visit, and it also requires the
                // icon to be active with an item selected.
                if (BeenGive)
                {
                    BeenGive = false;
                    ItemIcon.SetActive(false);
                    SandyItemManager.Instance.Cmd_AddItem(SelectItem.ItemID, Count, StartPos);
                }
            }
        }
    }
    //珊迪的道具信息
    [System.Serializable]
    public class SandyGetItemInfo
    {
        [Tooltip("道具ID")]
        public string ItemID;
        /// <summary>
        /// A count of 0 keeps the item out of the selection.
        /// </summary>
        [Tooltip("道具获取数量")]
        public int ItemCount;
    }
}
