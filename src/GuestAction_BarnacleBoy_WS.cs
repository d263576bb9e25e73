/*
 * Workshop variant of barnacle boy with the same once-only keep-time scaling and linked departure.
 * It chooses Type00 or Type01 values from the workshop's NowSelectCookerType instead of
 * PlayerMode. It matches its mermaid man partner by a tag taken from its own object name.
 */
using UnityEngine;

public class GuestAction_BarnacleBoy_WS : GuestAction_BarnacleBoy
{
    /// <summary>
    /// Declares its own flag, because the base class keeps its Find private.
    /// </summary>
    [Tooltip("是否找到美人鱼战士的脚本逻辑")]
    [HideInInspector]
    private bool Find;

    // Start is called before the first frame update
    void Start()
    {
        if (QuestEventManager.Instance == null)
        {
            this.enabled = false;
        }
        else
        {
            if (WorkShop_Manager.Instance.NowSelectCookerType == 1)
            {
                KeepTimeRate = KeepTimeRate_Type01;
                EatingTime = EatingTime_Type01;
            }
            else
            {
                KeepTimeRate = KeepTimeRate_Type00;
                EatingTime = EatingTime_Type00;
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (KeepTimeConfirm == false)
        {
            KeepTimeConfirm = true;

            CurrectGuestAction.BaseKeepTime = CurrectGuestAction.BaseKeepTime * KeepTimeRate;
        }

        if (Find == false)
        {
            if (MermaidManLogic == null)
            {
                //找到顾客标记
                string TagString = this.gameObject.name.Split("_")[3];

                GameObject MermaidActionObj = GameObject.Find("WS_顾客预制体_美人鱼战士(Clone)_" + TagString);

                if (MermaidActionObj != null)
                {
                    MermaidManLogic = MermaidActionObj.GetComponent<GuestAction_MermaidMan>();

                    Find = true;
                }
            }
        }

        if (MermaidManLogic != null)
        {
            if (CurrectGuestAction.GuestPhase == 2 && MermaidManLogic.CurrectGuestAction.GuestPhase != 2)
            {
                MermaidManLogic.CurrectGuestAction.GuestPhase = 2;
            }
        }
        else
        {
            if (Find && CurrectGuestAction.GuestPhase != 2)
            {
                CurrectGuestAction.GuestPhase = 2;
            }
        }
    }
}
