/*
 * Gives a guest an order that re-rolls on a random timer while it waits in phase 1, and ties its
 * departure to a partner guest found by clone name. When this guest reaches phase 2 the partner is
 * forced to phase 2 with its order hidden; if the partner disappears after being found, this guest
 * is sent to phase 2 itself.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using Spine;

public class GuestAction_MermaidMan : MonoBehaviour
{
    [Tooltip("引用对应的角色行动")]
    public GuestAction CurrectGuestAction;
    public Vector2 RefreshTime;
    public float RefreshTimer;
    public int MaxCompleteCount;
    public int NowCompleteCount;
    bool Find;
    public GuestAction_BarnacleBoy BarnacleBoyLogic;
    public List<GuestAudio> AudioList;

    void Start()
    {
        if (QuestEventManager.Instance == null)
        {
            // Disabling keeps Update from ever running without QuestEventManager.
            enabled = false;
            return;
        }
        RefreshTimer = Random.Range(RefreshTime.x, RefreshTime.y);
    }

    public virtual void Cmd_RefreshOrder()
    {
        // Resets the countdown first, then re-rolls hardness, builds a new order from it, redraws
        // the order UI and sets MaxOrderCount to the hardness.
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
            if(GameObject.Find("顾客预制体_企鹅男孩(Clone)") != null)
            {
                BarnacleBoyLogic = GameObject.Find("顾客预制体_企鹅男孩(Clone)").GetComponent<GuestAction_BarnacleBoy>();
                Find = true;
            }

        }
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
            // Find stays true after a match, so a destroyed partner, which compares equal to null,
            // sends this guest away.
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
