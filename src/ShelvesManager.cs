/*
 * Finished items are held on shelves as icon objects and handed to guests. An EventCenter change
 * copies a completed worktable inventory into a new icon under the matching shelf and empties the
 * source, and an overload does the same for a given inventory. Selling takes the first usable icon
 * of a shelf. Requests via Cmd_SandItemToGuest_Self wait for the next Update, and guests in
 * TakeGuestList are offered burgers each frame until served or mismatched. A sold icon is detached
 * and destroyed, so a shelf's child count is its stock.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// MaxCount is compared with the icon grid's child count. LimitCount is the least number of entries
/// with "必要" in their ID that a worktable inventory needs.
/// </summary>
[System.Serializable]
public class ShelveData
{
    [Tooltip("此货架对应物品的ID")]
    public string ItemID;
    [Tooltip("此货架对应物品的数量上限")]
    public int MaxCount;
    [Tooltip("此货架对必要素材种类的限制")]
    public int LimitCount;
    [Tooltip("货架上的物品图标列表")]
    public GameObject Icon_Prefab;
    [Tooltip("货架上的物品图标存储位置")]
    public GameObject Icon_Grid;
}

public class ShelvesManager : MonoBehaviour
{
    [Header("存储数量编辑————————————")]
    [Tooltip("货架列表")]
    public List<ShelveData> ShelveList;

    [Header("入货架事件的ID————————————")]
    [Tooltip("入货架事件的ID")]
    public string InEventID;
    [Tooltip("入货架事件")]
    [HideInInspector]
    public EventInfoData InEvent;

    public AudioClip OrderAudio;

    // Start is called before the first frame update
    void Start()
    {
        // The event is looked up once by ID. The listener runs the no-argument overload on every
        // event change, and that overload does nothing unless this event is active.
        InEvent = EventCenter.Instance.Cmd_ReturnCurrectEvent(InEventID);
        EventCenter.Instance.ChangeEvent.AddListener(Cmd_AddToShelvesEvent);
    }

    private void Update()
    {
        // Only one pending request is kept, so two calls in the same frame leave only the second
        // item ID.
        if (TryGive)
        {
            if (Cmd_SandItemToGuest(TryItemID))
            {
                // The quest is told only on a successful give.
                if (SeaGod_OrderQuest.Instance != null)
                {
                    SeaGod_OrderQuest.Instance.Cmd_OrderGiveInfo(TryItemID);
                }
            }
            TryItemID = "";
            TryGive = false;
        }

        // Queued guests are retried each frame while the queue is not empty.
        if (TakeGuestList.Count > 0)
        {
            Cmd_TakeBurgerOrderConfirm();
        }
    }

    private bool TryGive;
    private string TryItemID;
    //将物品给予顾客的外部调用
    public virtual void Cmd_SandItemToGuest_Self(string ItemID)
    {
        TryGive = true;
        TryItemID = ItemID;
    }

    public virtual void Cmd_AddToShelvesEvent()
    {
        if (InEvent.Active)
        {
            foreach (ShelveData sid in ShelveList)
            {
                // A shelf matches when the activator string holds both its item ID and "操作台". Only
                // the first matching shelf is handled, and a full shelf ends the search without
                // adding.
                if (InEvent.EventActiver.Contains(sid.ItemID) && InEvent.EventActiver.Contains("操作台"))
                {
                    if (sid.MaxCount <= sid.Icon_Grid.transform.childCount)
                    {
                        break;
                    }
                    float BestPrice = 0;
                    EventUnit_Inventory CurrectInventory = null;
                    // Among usable inventories whose ID contains the activator string, the highest
                    // price wins: ExtraPrice plus Count × Score over its entries. ExtraPrice 2
                    // with entries 3×1 and 1×4 gives 9. An inventory is skipped if any entry is
                    // below its MaxCount, or if it has fewer "必要" entries than LimitCount.
                    foreach (EventUnit_Inventory invi in GlobalInventory.Instance.InventoryList)
                    {
                        //符合ID，操作台，不为视觉暂存
                        if (invi.InventoryID.Contains(InEvent.EventActiver) && invi.UnableUse == false)
                        {
                            //数量是否足够
                            bool AbleToAdd = true;
                            //价格计量
                            float ThisPrice = invi.ExtraPrice;
                            int xs = 0;
                            foreach (Data_Trans trans in invi.ItemList)
                            {
                                ThisPrice += trans.Count * trans.Score;
                                if (trans.Count < trans.MaxCount)
                                {
                                    AbleToAdd = false;
                                    break;
                                }
                                if (trans.ID.Contains("必要"))
                                {
                                    xs += 1;
                                }
                            }
                            if (xs < sid.LimitCount)
                            {
                                AbleToAdd = false;
                            }

                            // BestPrice starts at 0, so only a total above zero can be chosen, and
                            // ties keep the earlier inventory.
                            if (AbleToAdd && ThisPrice > BestPrice)
                            {
                                CurrectInventory = invi;
                                BestPrice = ThisPrice;
                            }
                        }
                    }

                    //生成对应的图标，并将背包的内容复制过去，且由新的数值标记替换
                    if (CurrectInventory != null)
                    {
                        GameObject Sell_NewIcon = Instantiate(sid.Icon_Prefab, sid.Icon_Grid.transform);
                        EventUnit_Inventory Sell_Inventory = Sell_NewIcon.GetComponent<EventUnit_Inventory>();
                        Sell_Inventory.ExtraPrice = CurrectInventory.ExtraPrice;

                        Sell_Inventory.PriceRate = CurrectInventory.PriceRate;

                        Sell_Inventory.ItemList = new List<Data_Trans>();
                        foreach (Data_Trans itd in CurrectInventory.ItemList)
                        {

                            // The copy runs before the source counts are zeroed below, so it reads
                            // the full counts.
                            Data_Trans Sell_DataTrans = Data_Trans.Cmd_Copy_NoInOut(itd);
                            Sell_Inventory.ItemList.Add(Sell_DataTrans);
                        }

                        //额外颜色赋值
                        if(Sell_Inventory.GetComponent<MealInfo_Burger_Color>() != null)
                        {
                            // The source's selected color is applied on the new icon.
                            Sell_Inventory.GetComponent<MealInfo_Burger_Color>().SelectColor = CurrectInventory.GetComponent<MealInfo_Burger_Color>().SelectColor;
                            Sell_Inventory.GetComponent<MealInfo_Burger_Color>().Cmd_ColorConfirm();
                        }

                        // Zeroing the source counts is what uses up the worktable contents, and
                        // refreshEvent is raised afterwards.
                        foreach (Data_Trans trans in CurrectInventory.ItemList)
                        {
                            //计数清空
                            trans.Count = 0;
                        }
                        GlobalInventory.Instance.refreshEvent = true;
                        // The new icon is linked back to this manager.
                        Sell_NewIcon.GetComponent<EventUnit_SandToGuest>().CurrectShelve = this;
                        if (CurrectInventory.GetComponent<MealInfo_Burger_Color>() != null)
                        {
                            // The source's color changes only after its value was copied to the
                            // icon.
                            CurrectInventory.GetComponent<MealInfo_Burger_Color>().Cmd_ChangeColor();
                        }
                    }
                    break;

                }
            }

            // The flag is cleared whether or not anything was shelved, so one activation adds at
            // most one item.
            InEvent.Active = false;
        }
    }

    /// <summary>
    /// This direct version takes the given inventory onto the first shelf whose ItemID it contains
    /// and that has room, provided every entry has reached its MaxCount. It has no price or
    /// required-entry check, copies no color and does not copy PriceRate.
    /// </summary>
    public virtual void Cmd_AddToShelvesEvent(EventUnit_Inventory CurrectInventory)
    {
        if (CurrectInventory.UnableUse)
        {
            return;
        }
        foreach (ShelveData sid in ShelveList)
        {
            if (CurrectInventory.InventoryID.Contains(sid.ItemID) && sid.MaxCount > sid.Icon_Grid.transform.childCount)
            {
                bool AbleToAdd = true;
                foreach (Data_Trans trans in CurrectInventory.ItemList)
                {
                    // Any entry below its MaxCount blocks the add.
                    if (trans.Count >= trans.MaxCount)
                    {
                        continue;
                    }
                    AbleToAdd = false;
                    break;
                }
                if (AbleToAdd)
                {
                    GameObject Sell_NewIcon = Instantiate(sid.Icon_Prefab, sid.Icon_Grid.transform);
                    EventUnit_Inventory Sell_Inventory = Sell_NewIcon.GetComponent<EventUnit_Inventory>();
                    Sell_Inventory.ItemList = new List<Data_Trans>();
                    Sell_Inventory.ExtraPrice = CurrectInventory.ExtraPrice;

                    foreach (Data_Trans itd in CurrectInventory.ItemList)
                    {

                        Data_Trans Sell_DataTrans = Data_Trans.Cmd_Copy_NoInOut(itd);
                        Sell_Inventory.ItemList.Add(Sell_DataTrans);
                    }


                    foreach (Data_Trans trans in CurrectInventory.ItemList)
                    {
                        //计数清空
                        trans.Count = 0;
                    }
                    GlobalInventory.Instance.refreshEvent = true;
                    Sell_NewIcon.GetComponent<EventUnit_SandToGuest>().CurrectShelve = this;
                }
                // Only the first matching shelf with room is considered, even when the add was
                // blocked.
                break;

            }
        }
    }

    /// <summary>
    /// Sells the first usable icon of the shelf named ItemName to the guest that
    /// EventUnit_FindGuest returns for it. It returns false with no stock, no guest or a
    /// non-matching order.
    /// </summary>
    public virtual bool Cmd_SandItemToGuest(string ItemName)
    {
        bool SucceedAction = false;
        //第一个
        GameObject SellGo = null;
        EventUnit_Inventory SellInventory = null;
        foreach (ShelveData sid in ShelveList)
        {
            // Only the first shelf with that ID and any icons is searched. Icons flagged UnableUse
            // are skipped, and if all of them are, nothing is sold.
            if (sid.ItemID == ItemName && sid.Icon_Grid.transform.childCount > 0)
            {
                for (int i = 0; i < sid.Icon_Grid.transform.childCount; i++)
                {
                    SellGo = sid.Icon_Grid.transform.GetChild(i).gameObject;
                    if (SellGo.GetComponent<EventUnit_Inventory>().UnableUse == false)
                    {
                        SellInventory = SellGo.GetComponent<EventUnit_Inventory>();
                        break;
                    }
                }
                break;
            }
        }
        if (SellInventory == null)
        {
            return false;
        }
        GuestAction CurrectGuest = EventUnit_FindGuest.Cmd_FindCurrectGuest(SellInventory);
        if (CurrectGuest != null)
        {
            SucceedAction = CurrectGuest.Cmd_CompareOrderInventory(SellInventory);
        }
        if (SucceedAction)
        {
            if (OrderAudio != null)
            {
                GlobalInventory.Instance.SoundEffectPlayer.PlayOneShot(OrderAudio);
            }
            // The icon is detached first because Destroy only takes effect at frame end, so the
            // grid's child count drops at once.
            SellGo.transform.SetParent(null);
            Destroy(SellGo);
        }

        return SucceedAction;
    }

    public List<GuestAction> TakeGuestList;
    public virtual void Cmd_TakeBurgerOrderConfirm()
    {
        // Walking backwards keeps RemoveAt from shifting entries not yet visited.
        for (int glc = TakeGuestList.Count - 1; glc >= 0; glc--)
        {
            // Destroyed guests compare equal to null in Unity, so they are dropped here.
            if (TakeGuestList[glc] == null)
            {
                TakeGuestList.RemoveAt(glc);
                continue;
            }
            // Result 1 (served) and result 2 (mismatched) both remove the guest. Result 0 means
            // there is no burger on the shelf yet, so the guest stays queued.
            switch (Cmd_SandItemToCurrectGuest("汉堡", TakeGuestList[glc]))
            {
                //已拿走
                case 1:
                    TakeGuestList.RemoveAt(glc);
                    break;
                //非对应物品
                case 2:
                    TakeGuestList.RemoveAt(glc);
                    break;
                //货架上暂无物品 继续等待
                default:
                    break;
            }

        }
    }

    /// <summary>
    /// Uses the same shelf lookup as Cmd_SandItemToGuest, but for a given guest. It returns 0 with
    /// no usable stock, 1 when the guest accepts and the icon is removed, and 2 when the guest
    /// rejects it and the icon stays.
    /// </summary>
    public virtual int Cmd_SandItemToCurrectGuest(string ItemName, GuestAction CurrectGuest)
    {
        //第一个
        GameObject SellGo = null;
        EventUnit_Inventory SellInventory = null;
        foreach (ShelveData sid in ShelveList)
        {
            if (sid.ItemID == ItemName && sid.Icon_Grid.transform.childCount > 0)
            {
                for (int i = 0; i < sid.Icon_Grid.transform.childCount; i++)
                {
                    SellGo = sid.Icon_Grid.transform.GetChild(i).gameObject;
                    if (SellGo.GetComponent<EventUnit_Inventory>().UnableUse == false)
                    {
                        SellInventory = SellGo.GetComponent<EventUnit_Inventory>();
                        break;
                    }
                }
                break;
            }
        }
        if (SellInventory == null)
        {
            return 0;
        }

        if (CurrectGuest.Cmd_CompareOrderInventory(SellInventory))
        {
            if (SeaGod_OrderQuest.Instance != null)
            {
                // This reports the icon's inventory ID, while the deferred give reports the
                // requested item ID.
                SeaGod_OrderQuest.Instance.Cmd_OrderGiveInfo(SellInventory.InventoryID);
            }
            SellGo.transform.SetParent(null);
            Destroy(SellGo);
            return 1;
        } else
        {
            return 2;
        }
    }
}
