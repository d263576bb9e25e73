/*
 * Holds a list of Data_Trans items, applies store and outbound events from EventCenter to them,
 * and keeps the availability events' Active flags matching whether storing or taking is currently
 * possible. Each instance registers in GlobalInventory in Start. On its first Update it resolves
 * its event references and, if its ID ends in a numeric segment, joins a group of registered
 * inventories that share the ID prefix. Cmd_EventConfirm_TransType applies active events, either
 * to this inventory alone (EventChangeType 1) or to a chosen group member (2);
 * GlobalInventory.ActiveGroupList stops several members from handling the same event.
 * Cmd_EventConfirm_Event refreshes the availability flags, and lookup and fullness helpers follow.
 */
using System.Collections.Generic;
using UnityEngine;

public class EventUnit_Inventory : MonoBehaviour
{
    [Tooltip("此仓库对应的ID")]public string InventoryID;
    [Tooltip("此仓库的物品列表")]public List<Data_Trans> ItemList;

    [Header("升级相关变量————————————————————")]
    [Tooltip("是否是特殊仓库类")]public bool SPInventory;
    [Tooltip("对应的升级项ID")] public string CurrectLvUpInfoID;
    [Tooltip("对应的升级项")][HideInInspector] public LvUpInfo CurrectLvUpInfo;
    /// <summary>
    /// For a special inventory, CurrectLvUpInfo.NowLv must reach this level or Awake disables the
    /// component.
    /// </summary>
    [Tooltip("解锁的等级")]public int CurrectLv;
    [Tooltip("是否是样本仓库")]public bool Sample;
    /// <summary>
    /// Overwritten by Cmd_InventoryDataConfirm: 1 for a standalone inventory, 2 for a grouped one.
    /// Both confirm methods branch on this value.
    /// </summary>
    [Tooltip("结算事件切换的方法")]public int EventChangeType;
    /// <summary>
    /// On a standalone inventory this forces the availability events off. In a group, members with
    /// this set are never chosen as targets.
    /// </summary>
    [Tooltip("此仓库现在是否不能使用")]public bool UnableUse;

    [Header("仓库组相关变量————————————————————")]
    private bool InventoryConfirm;
    [Tooltip("仓库组名称")] public string GroupName;
    [Tooltip("仓库组")] public List<EventUnit_Inventory> Group;
    /// <summary>
    /// Inclusive lowest and highest numeric suffix among group members. The group loops visit every
    /// number in between, so missing numbers are looked up and skipped.
    /// </summary>
    [Tooltip("仓库组的编号范围")] public Vector2Int GroupRange;

    [Tooltip("把这个商品提交给客人时的基础价值")]public int BasePrice;
    [Tooltip("把这个商品提交给客人时的额外价值")] public int ExtraPrice;
    /// <summary>
    /// Awake resets this to 1, so any inspector value is replaced.
    /// </summary>
    [Tooltip("把这个商品提交给客人时的价值倍率")] public float PriceRate;

    [Header("动画相关表现————————————————————")]
    [Tooltip("仓库动画状态机")] public Animator InventoryAnimator;
    /// <summary>
    /// One-shot flag: Update plays the bounce clip once and clears it. Grouped transfers set it on
    /// the member whose count changed.
    /// </summary>
    [Tooltip("是否触发弹跳动画")] public bool BounceAction;

    private void Awake()
    {
        if (SPInventory)
        {
            bool UnableToUse = false;

            // Without a QuestData_Calculator the flag stays false and the component is disabled. A
            // component disabled in Awake gets no Start or Update, so it never registers in
            // GlobalInventory and never resolves or sets its events.
            if(QuestData_Calculator.Instance != null)
            {
                CurrectLvUpInfo = QuestData_Calculator.Instance.Cmd_ReturnCurrectLvUpInfo(CurrectLvUpInfoID);

                if (CurrectLvUpInfo.NowLv >= CurrectLv) { UnableToUse = true; }
            }
            
            if (UnableToUse == false) { enabled = false; }
        }

        PriceRate = 1;
    }

    private void Start()
    {
        // Registering here lets group members find each other in Cmd_InventoryDataConfirm;
        // OnDestroy removes the entry.
        GlobalInventory.Instance.InventoryList.Add(this);
    }

    private void Update()
    {
        // This setup waits for the first Update so that inventories present at scene start have
        // already registered in their Start. Group building then sees them, and the availability
        // flags are set once after event references are resolved.
        if (!InventoryConfirm)
        {
            InventoryConfirm = true;
            Cmd_InventoryDataConfirm();
            Cmd_EventConfirm_Event();
        }

        if (BounceAction)
        {
            BounceAction = false;

            if (InventoryAnimator != null)
            {
                InventoryAnimator.Play("通用_弹跳");
            }
        }
    }

    /// <summary>
    /// Chooses standalone or grouped mode from the last underscore segment of InventoryID. It then
    /// replaces every event ID in the item list's store and outbound entries with the event object
    /// that EventCenter returns.
    /// </summary>
    public void Cmd_InventoryDataConfirm()
    {
        EventChangeType = 1;
        string[] CurrectString = InventoryID.Split("_");

        int IceNum = 0;
        // "Sand_2" parses to 2, which gives GroupName "Sand" and mode 2. "Sand" does not parse, so
        // the inventory stays in mode 1 with no group built.
        if(int.TryParse(CurrectString[CurrectString.Length - 1], out IceNum))
        {
            GroupName = InventoryID.Replace("_" + IceNum.ToString(), "");

            EventChangeType = 2;
            Group = new List<EventUnit_Inventory>();
            // These starting bounds are beaten by the first member found; members 1, 2 and 4 give
            // (1, 4). This inventory is itself registered, so it joins its own group.
            GroupRange = new Vector2Int(999, -999);

            foreach(var i in GlobalInventory.Instance.InventoryList)
            {
                // Matching is by prefix, so any ID starting with GroupName and ending in a
                // numeric segment joins.
                if (i.InventoryID.StartsWith(GroupName))
                {
                    string[] ItemString = i.InventoryID.Split("_");
                    if (!int.TryParse(ItemString[ItemString.Length - 1], out int ItemID)) { continue; }

                    Group.Add(i);
                    if (GroupRange.x > ItemID) { GroupRange.x = ItemID; }
                    if (GroupRange.y < ItemID) { GroupRange.y = ItemID; }

                    // A member other than number 1 replaces its own ItemList with
                    // Data_Trans.Cmd_Copy results of member 1's items; member 1 keeps its list.
                    // This works only if member 1 is already in InventoryList at this point.
                    if(CurrectString[CurrectString.Length - 1] != "1" && ItemString[ItemString.Length - 1] == "1")
                    {
                        ItemList = new List<Data_Trans>();
                        foreach (var Data in i.ItemList)
                        {
                            Data_Trans SaveData = Data_Trans.Cmd_Copy(Data);
                            ItemList.Add(SaveData);
                        }
                    }
                }
            }
        }

        // Event resolution runs after any replacement above, so a replaced list also gets its
        // references set.
        foreach (var i in ItemList)
        {
            foreach (var j in i.Inventory_In)
            {
                j.StoreEvent = EventCenter.Instance.Cmd_ReturnCurrectEvent(j.StoreEventID);

                foreach(var k in j.MaxEvent)
                {
                    k.Event = EventCenter.Instance.Cmd_ReturnCurrectEvent(k.EventID);
                }
            }

            foreach (var j in i.Inventory_Out)
            {
                j.OutboundEvent = EventCenter.Instance.Cmd_ReturnCurrectEvent(j.OutboundEventID);

                foreach (var k in j.MinEvent)
                {
                    k.Event = EventCenter.Instance.Cmd_ReturnCurrectEvent(k.EventID);
                }
            }
        }
    }

    /// <summary>
    /// Applies every store and outbound entry whose event is Active. Mode 1 changes this
    /// inventory's counts. Mode 2 picks a group member, changes that member's count, and records
    /// the event in ActiveGroupList.
    /// </summary>
    public void Cmd_EventConfirm_TransType()
    {
        foreach (var i in ItemList)
        {
            foreach (var j in i.Inventory_In)
            {
                switch (EventChangeType)
                {
                    case 1:
                        if (j.StoreEvent.Active)
                        {
                            // Extra requirement rule: Type 0 fails when the matching item's Count
                            // is above ItemCount, and Type 1 fails when it is below. Only the
                            // first item with that ID is checked, and a requirement whose item is
                            // absent passes. Type 1 with ItemCount 3 and Count 2 blocks the store.
                            bool CanCount = true;
                            foreach(var Extra in i.ExtraItemNeedList)
                            {
                                foreach(var Item in ItemList)
                                {
                                    if(Item.ID == Extra.ItemID)
                                    {
                                        switch (Extra.Type)
                                        {
                                            case 0:
                                                if (Item.Count > Extra.ItemCount) { CanCount = false; }
                                                break;
                                            case 1:
                                                if (Item.Count < Extra.ItemCount) { CanCount = false; }
                                                break;
                                        }

                                        break;
                                    }
                                }
                                if(!CanCount) { break; }
                            }

                            if(CanCount)
                            {
                                i.Count += j.GetCount;
                                // Clamp example: Count 4 plus GetCount 3, with MaxCount 5, ends at
                                // 5.
                                if (i.Count > i.MaxCount) { i.Count = i.MaxCount; }

                                BounceAction = true;

                                if (j.CurrectVoice != null) { GlobalInventory.Instance.SoundEffectPlayer.PlayOneShot(j.CurrectVoice); }
                            }

                            // The event is closed whether or not the requirements allowed the
                            // count to change.
                            j.StoreEvent.Close = true;
                        }
                        break;
                    case 2:
                        if (j.StoreEvent.Active)
                        {
                            bool CheckGroupActive = false;
                            foreach(var _checkItem in GlobalInventory.Instance.ActiveGroupList)
                            {
                                // Group IDs are matched by prefix, so an entry recorded for this
                                // event by any member, this one included, stops the transfer here.
                                if(_checkItem.EventID == j.StoreEvent.EventID && _checkItem.GroupID.StartsWith(GroupName))
                                {
                                    CheckGroupActive = true;
                                }
                            }
                            // continue moves to the next store entry, so this member does not set
                            // the event's Close flag below.
                            if(CheckGroupActive) { continue; }
                            // Starts at -1 so that a member whose items total 0 can still be
                            // chosen.
                            int NowCount = -1;
                            Data_Trans SaveItem = null;
                            EventUnit_Inventory Obj = null;

                            for(int GroupRangeNow = GroupRange.x; GroupRangeNow < GroupRange.y + 1; GroupRangeNow++)
                            {
                                int ItemCount = 0;
                                bool CanStore = false;
                                Data_Trans SaveCanItem = null;
                                EventUnit_Inventory CurrectInventory = Cmd_SearchInventory(GroupRangeNow);

                                if (CurrectInventory == null) { continue; }

                                if (CurrectInventory.UnableUse) { continue; }
                                bool CanCount = true;
                                // The requirements come from this inventory's entry i but are
                                // checked against the candidate member's own counts.
                                foreach (var Extra in i.ExtraItemNeedList)
                                {
                                    foreach (var Item in CurrectInventory.ItemList)
                                    {
                                        if (Item.ID == Extra.ItemID)
                                        {
                                            switch (Extra.Type)
                                            {
                                                case 0:
                                                    if (Item.Count > Extra.ItemCount) { CanCount = false; }
                                                    break;
                                                case 1:
                                                    if (Item.Count < Extra.ItemCount) { CanCount = false; }
                                                    break;
                                            }

                                            break;
                                        }
                                    }
                                    if (!CanCount) { break; }
                                }

                                foreach(var k in CurrectInventory.ItemList)
                                {
                                    ItemCount += k.Count;

                                    // If several entries share the ID, the last one that has room
                                    // is kept.
                                    if (k.ID == i.ID && k.Count < k.MaxCount)
                                    {
                                        SaveCanItem = k;
                                        CanStore = true;
                                    }
                                }
                                if (CanCount)
                                {
                                    // Picks the eligible member with the largest total item count;
                                    // the strict > keeps the lower number on a tie. Totals of 3
                                    // for member 1 and 5 for member 2, both with room, choose
                                    // member 2.
                                    if (CanStore && ItemCount > NowCount)
                                    {
                                        NowCount = ItemCount;
                                        Obj = CurrectInventory;
                                        SaveItem = SaveCanItem;
                                    }
                                }
                            }

                            if (SaveItem != null)
                            {
                                SaveItem.Count += j.GetCount;
                                if (SaveItem.Count > SaveItem.MaxCount) { SaveItem.Count = SaveItem.MaxCount; }

                                ActiveGroup GroupActive = new ActiveGroup();
                                GroupActive.EventID = j.StoreEvent.EventID;
                                // Recording the chosen member's full ID makes the prefix check
                                // above recognise this event when other members process it.
                                GroupActive.GroupID = Obj.InventoryID;
                                GlobalInventory.Instance.ActiveGroupList.Add(GroupActive);

                                Obj.BounceAction = true;

                                if (j.CurrectVoice != null) { GlobalInventory.Instance.SoundEffectPlayer.PlayOneShot(j.CurrectVoice); }
                            }
                        }

                        // This also runs for inactive events, so each pass closes every store
                        // event it does not skip.
                        j.StoreEvent.Close = true;
                        break;
                }
            }

            foreach (var j in i.Inventory_Out)
            {
                switch (EventChangeType)
                {
                    case 1:
                        if (j.OutboundEvent.Active)
                        {
                            // Count 2 with OutCount 3 would give -1 and is clamped to 0, so the
                            // outbound event still takes effect when stock is short.
                            i.Count -= j.OutCount;


                            if (i.Count < 0) { i.Count = 0; }

                            j.OutboundEvent.Close = true;

                            BounceAction = true;

                            if (j.CurrectVoice != null) { GlobalInventory.Instance.SoundEffectPlayer.PlayOneShot(j.CurrectVoice); }
                        }
                        break;
                    case 2:
                        if (j.OutboundEvent.Active)
                        {
                            bool CheckGroupActive = false;
                            foreach (var _checkItem in GlobalInventory.Instance.ActiveGroupList)
                            {
                                // Outbound skips when any member already handled the
                                // event.
                                if (_checkItem.EventID == j.OutboundEvent.EventID && _checkItem.GroupID.StartsWith(GroupName))
                                {
                                    CheckGroupActive = true;
                                }
                            }
                            if (CheckGroupActive) { continue; }
                            bool CanTransfer = false;
                            // Takes from the first usable member, in number order, whose matching
                            // item holds at least OutCount; at most one member changes per event.
                            for (int GroupRangeNow = GroupRange.x; GroupRangeNow < GroupRange.y + 1; GroupRangeNow++)
                            {
                                EventUnit_Inventory CurrectInventory = Cmd_SearchInventory(GroupRangeNow);
                                if (CurrectInventory == null) { continue; }

                                if (CurrectInventory.UnableUse) { continue; }
                                foreach (var k in CurrectInventory.ItemList)
                                {
                                    if(k.ID == i.ID && k.Count >= j.OutCount)
                                    {
                                        k.Count -= j.OutCount;
                                        if (k.Count < 0) { k.Count = 0; }

                                        CanTransfer = true;

                                        ActiveGroup GroupActive = new ActiveGroup();
                                        GroupActive.EventID = j.OutboundEvent.EventID;
                                        GroupActive.GroupID = CurrectInventory.InventoryID;
                                        GlobalInventory.Instance.ActiveGroupList.Add(GroupActive);

                                        break;
                                    }
                                }

                                if (CanTransfer)
                                {
                                    CurrectInventory.BounceAction = true;

                                    if (j.CurrectVoice != null) { GlobalInventory.Instance.SoundEffectPlayer.PlayOneShot(j.CurrectVoice); }

                                    break;
                                }
                            }

                            // Close is set even when no member could supply the item.
                            j.OutboundEvent.Close = true;
                        }
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Sets the Active flag of each item's MaxEvent and MinEvent entries to show whether storing or
    /// taking is possible right now. It uses the same extra requirement rule as
    /// Cmd_EventConfirm_TransType.
    /// </summary>
    public void Cmd_EventConfirm_Event()
    {
        foreach (var i in ItemList)
        {
            foreach (var j in i.Inventory_In)
            {
                switch (EventChangeType)
                {
                    case 1:
                        bool CanCount01 = true;
                        foreach (var Extra in i.ExtraItemNeedList)
                        {
                            foreach (var Item in ItemList)
                            {
                                if (Item.ID == Extra.ItemID)
                                {
                                    switch (Extra.Type)
                                    {
                                        case 0:
                                            if (Item.Count > Extra.ItemCount) { CanCount01 = false; }
                                            break;
                                        case 1:
                                            if (Item.Count < Extra.ItemCount) { CanCount01 = false; }
                                            break;
                                    }

                                    break;
                                }
                            }
                            if (!CanCount01) { break; }
                        }

                        // Each event is switched on and then off if the item is full, the
                        // inventory has UnableUse set, or a requirement failed. It ends on only
                        // when none of these hold.
                        foreach (EffectEvent EffectEvent in j.MaxEvent)
                        {
                            EffectEvent.Event.Active = true;

                            if (i.Count >= i.MaxCount) { EffectEvent.Event.Active = false; }
                            if (UnableUse) { EffectEvent.Event.Active = false; }
                            if (!CanCount01) { EffectEvent.Event.Active = false; }
                        }
                        break;
                    case 2:
                        string[] SaveString = i.ID.Split("_");
                        bool HaveCan = false;

                        // In mode 2, storing counts as possible when any usable member has an
                        // entry with this item's ID that has room and passes that entry's own
                        // requirements against that member's counts. The search stops at the first
                        // such member.
                        for (int GroupRangeNow = GroupRange.x; GroupRangeNow < GroupRange.y + 1; GroupRangeNow++)
                        {
                            EventUnit_Inventory CheckInventory = Cmd_SearchInventory(GroupRangeNow);
                            // A gap in GroupRange gives null here and is skipped.
                            if (CheckInventory == null) { continue; }
                            if (CheckInventory.UnableUse) { continue; }

                            foreach (var AT in CheckInventory.ItemList) 
                            {
                                if(AT.ID == i.ID)
                                {
                                    bool CanCount = true;
                                    foreach (var Extra in AT.ExtraItemNeedList)
                                    {
                                        foreach (var Item in CheckInventory.ItemList)
                                        {
                                            if (Item.ID == Extra.ItemID)
                                            {
                                                switch (Extra.Type)
                                                {
                                                    case 0:
                                                        if (Item.Count > Extra.ItemCount) { CanCount = false; }
                                                        break;
                                                    case 1:
                                                        if (Item.Count < Extra.ItemCount) { CanCount = false; }
                                                        break;
                                                }

                                                break;
                                            }
                                        }
                                        if (!CanCount) { break; }
                                    }

                                    if (AT.Count < AT.MaxCount && CanCount) { HaveCan = true; }
                                    // Only the first entry with the matching ID in each member is
                                    // considered.
                                    break;
                                }
                            }
                            if(HaveCan) { break; }
                        }

                        if (HaveCan)
                        {
                            foreach (EffectEvent EffectEvent in j.MaxEvent)
                            {
                                EffectEvent.Event.Active = true;
                            }
                        }
                        else
                        {
                            foreach (EffectEvent EffectEvent in j.MaxEvent)
                            {
                                EffectEvent.Event.Active = false;
                            }
                        }
                        break;
                }
            }

            foreach (var j in i.Inventory_Out)
            {
                switch (EventChangeType)
                {
                    case 1:
                        foreach (EffectEvent EffectEvent in j.MinEvent)
                        {
                            EffectEvent.Event.Active = true;

                            // Count 1 with OutCount 2 leaves the MinEvent entries off.
                            if (i.Count < j.OutCount) { EffectEvent.Event.Active = false; }
                            if (UnableUse) { EffectEvent.Event.Active = false; }
                        }
                        break;
                    case 2:
                        string[] SaveString = i.ID.Split("_");
                        bool HaveCan = false;

                        // In mode 2, taking counts as possible when the first entry with this ID
                        // in any usable member holds at least OutCount.
                        for (int GroupRangeNow = GroupRange.x; GroupRangeNow < GroupRange.y + 1; GroupRangeNow++)
                        {
                            EventUnit_Inventory CheckInventory = Cmd_SearchInventory(GroupRangeNow);
                            if (CheckInventory == null) { continue; }
                            if (CheckInventory.UnableUse) { continue; }

                            foreach (var AT in CheckInventory.ItemList)
                            {
                                if (AT.ID == i.ID)
                                {
                                    if (AT.Count >= j.OutCount) { HaveCan = true; }

                                    break;
                                }
                            }
                            if (HaveCan) { break; }
                        }
                        if (HaveCan)
                        {
                            foreach (EffectEvent EffectEvent in j.MinEvent)
                            {
                               EffectEvent.Event.Active = true;
                            }
                        }
                        else
                        {
                            foreach (EffectEvent EffectEvent in j.MinEvent)
                            {
                                EffectEvent.Event.Active = false;
                            }
                        }
                        break;
                }
            }
        }
    }

    private void OnDestroy()
    {
        // The null check covers teardown after GlobalInventory.Instance is gone.
        if(GlobalInventory.Instance != null)
        {
            GlobalInventory.Instance.InventoryList.Remove(this);
        }
    }

    /// <summary>
    /// Returns the first Group member whose ID ends in "_" plus the number, or null when that
    /// number is missing. The underscore stops 1 from matching an ID ending "_11". Group is filled
    /// only in mode 2.
    /// </summary>
    public EventUnit_Inventory Cmd_SearchInventory(int i)
    {
        EventUnit_Inventory Result = null;

        foreach(var j in Group)
        {
            if (j.InventoryID.EndsWith("_" + i.ToString()))
            {
                Result = j;
                break;
            }
        }

        return Result;
    }

    /// <summary>
    /// SearchType 0 returns the first item whose ID starts with ID, and 1 returns the first exact
    /// match. Any other type, or no match, returns null.
    /// </summary>
    public Data_Trans Cmd_SearchCurrectItem(string ID, int SearchType = 0)
    {
        Data_Trans Result = null;

        switch (SearchType)
        {
            case 0:
                foreach (var i in ItemList)
                {
                    if (i.ID.StartsWith(ID))
                    {
                        Result = i;
                        break;
                    }
                }
                break;
            case 1:
                foreach (var i in ItemList)
                {
                    if (i.ID == ID)
                    {
                        Result = i;
                        break;
                    }
                }
                break;
        }

        return Result;
    }

    /// <summary>
    /// Ordinal comparison of InventoryID in the Comparison&lt;T&gt; shape that List.Sort accepts.
    /// </summary>
    public static int Compare(EventUnit_Inventory p, EventUnit_Inventory p1)
    {
        return string.Compare(p.InventoryID, p1.InventoryID, System.StringComparison.Ordinal);
    }

    /// <summary>
    /// True only when the items' MaxCount values add up to more than 2. Two items with MaxCount 1
    /// give 2 and false; an empty list gives 0 and false.
    /// </summary>
    public bool Cmd_IsBurgerConfirm()
    {
        bool Result = true;

        int NowBurger = 0;

        foreach (var i in ItemList)
        {
            NowBurger+=i.MaxCount;
        }

        if(NowBurger <= 2) { Result = false; }

        return Result;
    }

    /// <summary>
    /// True when no item is below its MaxCount, so an empty ItemList counts as full.
    /// </summary>
    public bool Cmd_IsFull()
    {
        bool Result = true;

        foreach(var i in ItemList) 
        {
            if (i.Count < i.MaxCount)
            {
                Result = false;
                break;
            }
        }
        return Result;
    }
}

/// <summary>
/// Pairs an event ID with a bool flag.
/// </summary>
public class InventoryStatus
{
    [Tooltip("对应的事件ID")] public string EventID;
    [Tooltip("对应的事件ID")] public bool EventAble;
}
