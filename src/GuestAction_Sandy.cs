using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The Sandy guest in the restaurant: picks one item at Start and hands it over to the item bar once
/// phase 7 ends. The upgrade level sets which items she can give, and her skin level adds one to the
/// amount and a chance at a second item.
/// </summary>
public class GuestAction_Sandy : MonoBehaviour
{
    [Tooltip("引用对应的角色行动")]
    public GuestAction CurrectGuestAction;
    [Tooltip("对应的物品图标")]
    public GameObject ItemIcon;
    [Tooltip("珊迪的道具列表")]
    public List<SandyGetItemInfo> ItemList;
    [Tooltip("选取的道具")]
    public SPItem SelectItem;
    [Tooltip("另一个道具")]
    public SPItem AnotherItem;
    [Tooltip("选取道具的获取数量")]
    public int Count;
    [Tooltip("另一个道具的获取数量")]
    public int AnotherCount;
    [Tooltip("对应的图标")]
    public Image CurrectIcon;

    public GameObject StartPos;

    public bool BeenGive;

    [Tooltip("皮肤技能等级")]
    public int SkinSkill01_Lv;

    [Header("升级项——————————————————————————")]
    [Tooltip("对应的升级项")]
    [HideInInspector]
    public LvUpInfo CurrectLvUpInfo;
    [Tooltip("对应的升级项ID")]
    public string CurrectLvUpInfoID;

    void Start()
    {
        // Without a quest event manager (the ice mode) the component turns itself off.
        if (QuestEventManager.Instance == null)
        {
            enabled = false;
            return;
        }
        Cmd_ItemCountConfirm();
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
            // The second item is the first candidate that is not the chosen one.
            foreach (var item in TrueItemList)
            {
                if (item != SelectItem)
                {
                    AnotherItem = item;
                    break;
                }
            }
            foreach (var item in ItemList)
            {
                if (item.ItemID == SelectItem.ItemID)
                {
                    Count = item.ItemCount;
                }
                if (AnotherItem != null && item.ItemID == AnotherItem.ItemID)
                {
                    AnotherCount = item.ItemCount;
                }
            }
        }
    }

    void Update()
    {
        // Phase 7 is the hand-over phase; with nothing to give the guest goes straight to phase 2.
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
                    CurrectGuestAction.GuestPhase = 2;
                }
            }
        }
        // The item is granted once, on the first frame after phase 7 ends.
        if (CurrectGuestAction.GuestPhase != 7)
        {
            if (ItemIcon.activeSelf && SelectItem != null)
            {
                if (BeenGive)
                {
                    BeenGive = false;
                    ItemIcon.SetActive(false);
                    int Num = Count;
                    if (SkinSkill01_Lv > 0)
                    {
                        Num = Count + 1;
                    }
                    SandyItemManager.Instance.Cmd_AddItem(SelectItem.ItemID, Num, StartPos);
                    if (AnotherItem != null)
                    {
                        // 10% per skin level, e.g. level 3 gives a 30% chance.
                        if (UnityEngine.Random.Range(0, 100) < SkinSkill01_Lv * 10)
                        {
                            SandyItemManager.Instance.Cmd_AddItem(AnotherItem.ItemID, AnotherCount, StartPos);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Unlocks item counts by upgrade level: level 1 gives one of item 0, level 2 adds one of item 1,
    /// level 3 raises item 0 to two. Without the upgrade the Inspector counts stay.
    /// </summary>
    public virtual void Cmd_ItemCountConfirm()
    {
        if (QuestData_Calculator.Instance != null)
        {
            CurrectLvUpInfo = QuestData_Calculator.Instance.Cmd_ReturnCurrectLvUpInfo(CurrectLvUpInfoID);
            if (CurrectLvUpInfo == null)
            {
                return;
            }
            int LvInt = CurrectLvUpInfo.NowLv;
            if (LvInt >= 1)
            {
                ItemList[0].ItemCount = 1;
            }
            if (LvInt >= 2)
            {
                ItemList[1].ItemCount = 1;
            }
            if (LvInt >= 3)
            {
                ItemList[0].ItemCount = 2;
            }
        }
    }

    //珊迪的道具信息
    [Serializable]
    public class SandyGetItemInfo
    {
        [Tooltip("道具ID")]
        public string ItemID;
        [Tooltip("道具获取数量")]
        public int ItemCount;
    }
}
