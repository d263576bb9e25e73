/*
 * Lists the current map's decorations as icons and lets the player either unlock a locked one with
 * candy canes or copper coins, or toggle an unlocked one on or off. Icons call
 * Cmd_SelectDecoration. A locked pick the player can afford is held in UnlockingDeco and shown on
 * the confirmation panel, whose buttons call Cmd_UnlockDoubleChack or Cmd_CloseDoubleChack. Each
 * change refreshes every icon from the shared LootManager data and saves both loot and decoration
 * data. Warnings go through Cmd_TipLogic and hide again one second later in Update.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DecorationPanel : MonoBehaviour
{
    public GameObject DecoIcon_Prefab;
    public GameObject DecoIcon_Grid;
    public List<Decoration_Icon> DecoList;
    [Tooltip("尝试解锁的升级项")] public LootInfo_Decoration UnlockingDeco;
    [Tooltip("二次确认面板")] public GameObject DoubleChackPanel;
    public Text DoubleChack_Show;
    public Text TipWord;
    private float Timer;
    void Start()
    {
        DoubleChackPanel.SetActive(false);
        Cmd_RefreshDecoIcon();
        TipWord.enabled = false;
    }




    void Update()
    {
        // Cmd_TipLogic sets this to 1, so a new tip restarts the full second even if one is
        // already showing.
        if(Timer > 0)
        {
            Timer -= Time.deltaTime;
            if(Timer <= 0)
            {
                TipWord.enabled = false;
            }
        }
    }

    public void Cmd_RefreshDecoIcon()
    {
        // Children are removed from the last index down, so each remaining index stays valid.
        for (int i = DecoIcon_Grid.transform.childCount - 1; i >= 0; i--)
        {
            Destroy(DecoIcon_Grid.transform.GetChild(i).gameObject);
        }
        DecoList = new List<Decoration_Icon>();
        foreach(LootInfo_Decoration NowDeco in LootManager.Instance.DecoList)
        {
            if(NowDeco.CurrectMap == QuestData_Calculator.Instance.NowPlayMap)
            {
                GameObject NowItem = Instantiate(DecoIcon_Prefab, DecoIcon_Grid.transform);
                NowItem.transform.localScale = new Vector3(1f,1f,1f);
                NowItem.GetComponent<RectTransform>().localEulerAngles = new Vector3(0f,0f,0f);
                Decoration_Icon NowDecoIcon = NowItem.GetComponent<Decoration_Icon>();
                // Panel and CurrectDeco must be set before Cmd_FirstRefresh, because that method
                // reads the decoration to fill in the icon.
                NowDecoIcon.Panel = this;
                NowDecoIcon.CurrectDeco = NowDeco;
                NowDecoIcon.Cmd_FirstRefresh();
                DecoList.Add(NowDecoIcon);
            }
        }
    }
    
    public void Cmd_SelectDecoration(LootInfo_Decoration Selection)
    {
        if (Selection.Unlock != true)
        {
            // CostType 0 is paid in candy canes and 1 in copper coins; any other value does
            // nothing here. Nothing is deducted yet, because the cost is only taken in
            // Cmd_UnlockDoubleChack after confirmation.
            switch (Selection.CostType)
            {
                case 0:
                    if (LootManager.Instance.CandyCount >= Selection.Cost)
                    {
                        UnlockingDeco = Selection;
                        DoubleChack_Show.text = "确定消耗" + UnlockingDeco.Cost.ToString() + "拐杖糖解锁" + UnlockingDeco.DecoName + "吗？";
                        DoubleChackPanel.SetActive(true);
                    }
                    else
                    {
                        Cmd_TipLogic("拐杖糖数量不足，无法解锁");
                    }
                    break;
                case 1:
                    if (LootManager.Instance.ChinaCoinCount >= Selection.Cost)
                    {
                        UnlockingDeco = Selection;
                        DoubleChack_Show.text = "确定消耗" + UnlockingDeco.Cost.ToString() + "铜币解锁" + UnlockingDeco.DecoName + "吗？";
                        DoubleChackPanel.SetActive(true);
                    }
                    else
                    {
                        Cmd_TipLogic("铜币数量不足，无法解锁");
                    }
                    break;
            }
        }
        else
        {
            // The old state is captured before every decoration in the same map and position slot
            // is cleared. A selected decoration therefore ends up deselected, and an unselected
            // one ends up as the only selected one in its slot.
            bool ChangeTo = Selection.Selecting;
            foreach (LootInfo_Decoration NowDeco in LootManager.Instance.DecoList)
            {
                if(NowDeco.CurrectMap == Selection.CurrectMap && NowDeco.CurrectPos == Selection.CurrectPos)
                {
                    NowDeco.Selecting = false;
                }
            }
            Selection.Selecting = !ChangeTo;
        }
        // This also runs after a refused or pending unlock, so the icons and the saved data are
        // redone on every click.
        foreach(Decoration_Icon NowIcon in DecoList)
        {
            NowIcon.Cmd_DecoStatusConfirm();
        }
        LootManager.Instance.Cmd_SaveLootInfo();
        LootManager.Instance.Cmd_SaveDecorationData();
    }

    public void Cmd_UnlockDoubleChack()
    {
        if(UnlockingDeco != null)
        {
            // The balance was checked when the panel opened, so here the cost is just subtracted:
            // 50 candy with a cost of 30 leaves 20. The newly unlocked decoration is not selected.
            switch (UnlockingDeco.CostType)
            {
                case 0:
                    UnlockingDeco.Unlock = true;
                    LootManager.Instance.CandyCount -= UnlockingDeco.Cost;
                    break;
                case 1:
                    UnlockingDeco.Unlock = true;
                    LootManager.Instance.ChinaCoinCount -= UnlockingDeco.Cost;
                    break;
            }
        }
        foreach(Decoration_Icon NowIcon in DecoList)
                {
                    NowIcon.Cmd_DecoStatusConfirm();
                }
        LootManager.Instance.Cmd_SaveLootInfo();
        LootManager.Instance.Cmd_SaveDecorationData();
        DoubleChackPanel.SetActive(false);
    }
    public void Cmd_CloseDoubleChack()
    {
        // With no pending choice, a later confirm call only refreshes and saves, and it deducts
        // nothing.
        UnlockingDeco = null;
        DoubleChackPanel.SetActive(false);
    }
    public void Cmd_TipLogic(string TipWordInfo)
    {
        TipWord.text = TipWordInfo;
        TipWord.enabled = true;
         Timer = 1f;
    }
}
