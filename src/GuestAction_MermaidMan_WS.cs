/*
 * Workshop version of the MermaidMan guest: the same refresh and partner logic, but the partner is
 * looked up by a name carrying the same suffix as this object, so each guest pairs with the
 * partner bearing its suffix. It declares its own Find flag, separate from the parent's.
 */
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using Spine;

public class GuestAction_MermaidMan_WS : GuestAction_MermaidMan
{
    bool Find;

    void Start()
    {
        if (QuestEventManager.Instance == null)
        {
            enabled = false;
            return;
        }
        RefreshTimer = Random.Range(RefreshTime.x, RefreshTime.y);
    }
    public override void Cmd_RefreshOrder()
    {
        RefreshTimer = Random.Range(RefreshTime.x, RefreshTime.y);
        CurrectGuestAction.CurrectGuestInfo.GuestHard = PlayerDataManager.Instance.Cmd_HardInfoConfirm();
        CurrectGuestAction.GuestOrder = OrderManager.Instance.Cmd_RandomOrder(CurrectGuestAction.CurrectGuestInfo.GuestHard);
        CurrectGuestAction.GetComponentInChildren<GuestAction_UI_Order>().Cmd_ShowOrderInfo();
        CurrectGuestAction.MaxOrderCount = CurrectGuestAction.CurrectGuestInfo.GuestHard;
    }

    void Update()
    {
        if (!Find && BarnacleBoyLogic == null)
        {
            // Requires at least four underscore-separated parts: for a name A_B_C_7 the suffix is
            // 7, and the search is for the workshop clone name ending in _7.
            string[] NameList2 = gameObject.name.Split("_");
            string LastCheck = NameList2[3];
            if (GameObject.Find("WS_顾客预制体_企鹅男孩(Clone)_" + LastCheck) != null)
            {
                BarnacleBoyLogic = GameObject.Find("WS_顾客预制体_企鹅男孩(Clone)_" + LastCheck).GetComponent<GuestAction_BarnacleBoy>();
                Find = true;
            }

        }
        // The order re-rolls whenever the countdown runs out during phase 1.
        if (CurrectGuestAction.GuestPhase == 1)
        {
            RefreshTimer -= Time.deltaTime;
            if (RefreshTimer <= 0)
            {
                Cmd_RefreshOrder();
            }
        }
        if (BarnacleBoyLogic != null)
        {
            if (CurrectGuestAction.GuestPhase == 2 && BarnacleBoyLogic.CurrectGuestAction.GuestPhase != 2)
            {
                BarnacleBoyLogic.CurrectGuestAction.GuestPhase = 2;
                BarnacleBoyLogic.GetComponent<GuestAction>().HideOrder = true;
            }
        }
        else
        {
            // Once a partner was found, its loss sends this guest to phase 2.
            if (Find)
            {
                if (CurrectGuestAction.GuestPhase != 2)
                {
                    CurrectGuestAction.GuestPhase = 2;
                }
            }

        }
        Guest_Audio.Cmd_SoundConfimr(CurrectGuestAction, AudioList);
    }
}
