/*
 * Sandy guest variant that hands the player an item when its phase becomes 7. Start sets item
 * counts from the upgrade level, picks one random item with a positive count and may record a
 * second item. Update shows the icon on entering phase 7 and grants the items once the phase moves
 * on. SkinSkill01_Lv, set by the Sandy Spine skin skill, adds one to the granted count and gives a
 * 10% per level chance of the second item.
 */
using Spine;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GuestAction_Sandy_WS : GuestAction_Sandy
{
    // Start is called before the first frame update

    void Start()
    {
        // Without a QuestEventManager the component disables itself, so Update never runs.
        if (QuestEventManager.Instance == null)
        {
            enabled = false;
            return;
        }
        // Counts must be set before the filtering below, because items whose ItemCount is 0 are
        // left out.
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
            // Only the first eligible item is examined. If it is the selected one, AnotherItem is
            // left as it was; otherwise it becomes AnotherItem. Example: with eligible [A, B],
            // picking B sets AnotherItem to A, while picking A sets nothing.
            foreach (var item in TrueItemList)
            {
                if (item == SelectItem)
                {
                    break;
                }
                AnotherItem = item;
                break;
            }
            foreach (var item in ItemList)
            {
                if (item.ItemID == SelectItem.ItemID)
                {
                    Count = item.ItemCount;
                }
                if (AnotherItem != null)
                {
                    if (item.ItemID == AnotherItem.ItemID)
                    {
                        AnotherCount = item.ItemCount;
                    }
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
                    // With nothing to give, the guest is sent straight to phase 2.
                    CurrectGuestAction.GuestPhase = 2;
                }
            }
        }
        if (CurrectGuestAction.GuestPhase != 7)
        {
            if (ItemIcon.activeSelf && SelectItem != null)
            {
                // BeenGive makes the grant happen once per visit to phase 7.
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
                        int RandomNum = UnityEngine.Random.Range(0, 100);
                        // Range(0, 100) yields 0–99, so level 3 gives a 30% chance.
                        if (RandomNum < SkinSkill01_Lv * 10)
                        {
                            SandyItemManager.Instance.Cmd_AddItem(AnotherItem.ItemID, AnotherCount, StartPos);
                        }
                    }
                }
            }
        }
    }
    public override void Cmd_ItemCountConfirm()
    {
        // If the calculator or the upgrade info is missing, the Inspector counts are kept.
        if (QuestData_Calculator.Instance != null)
        {
            CurrectLvUpInfo = QuestData_Calculator.Instance.Cmd_ReturnCurrectLvUpInfo(CurrectLvUpInfoID);
            if (CurrectLvUpInfo == null)
            {
                return;
            }
            int LvInt = CurrectLvUpInfo.NowLv;
            if (LvInt > 0)
            {
                // The levels stack. Level 1 sets the first item to 1, level 2 also sets the second
                // to 1, and level 3 or more raises the first to 2, giving counts [2, 1].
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
    }
}
