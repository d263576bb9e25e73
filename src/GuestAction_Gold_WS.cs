/*
 * Runs the same grill-master roll and handover as GuestAction_Gold, but with its own Start and
 * Update. Start gates the roll on WorkShop_Manager rather than QuestData_Calculator, and loads
 * BBQCoverEvent only after the roll.
 */
using UnityEngine;

public class GuestAction_Gold_WS : GuestAction_Gold
{
    void Start()
    {
        if (QuestEventManager.Instance == null)
        {
            this.enabled = false;
            return;
        }
        
        Active = false;
        
        if (WorkShop_Manager.Instance != null) //使用动态计算方式确定开启概率
        {
            CurrectLvUpInfo = QuestData_Calculator.Instance.Cmd_ReturnCurrectLvUpInfo(CurrectLvUpInfoID);
            
            // A missing upgrade item is logged and returns before BBQCoverEvent.Cmd_LoadEvent, so
            // in that case the event is not loaded and Active stays false.
            if (CurrectLvUpInfo == null)
            {
                Debug.LogError("未找到升级项" + CurrectLvUpInfoID);
                return;
            }
            
            int LvPow = CurrectLvUpInfo.NowLv - LvUpDelay;
            if (LvPow < 0)
            {
                LvPow = 0;
            }
            
            if (LvPow > 0)
            {
                // The chance is 25 percent per level above LvUpDelay; for example, LvPow 3 gives
                // Randm 75, which is true for rolls 0 to 74.
                int Randm = 25*LvPow;
                if (Random.Range(0, 100) < Randm)
                {
                    Active = true;
                }
            }
        }
        
        BBQCoverEvent.Cmd_LoadEvent();

    }

    void Update()
    {
        if (Active && !OrderConfirm)
        {
            CurrectAction.MaxOrderCount = 3;
            CurrectAction.GuestOrder = OrderManager.Instance.Cmd_TotalRandomOrder(3);
            
            CurrectAction.GetComponentInChildren<GuestAction_UI_Order>().Cmd_ShowOrderInfo();

            OrderConfirm = true;
        }
    }

    public override void Cmd_ButtonDown_GoldCoverBBQConfirm()
    {
        // Uses the same guard and steps as the base method, so repeated presses after CoverBBQ is
        // set do nothing.
        if (CurrectAction.GuestPhase == 15 && CurrectAction.TopLineActive && Active && !CoverBBQ)
        {
            CurrectAction.OrderComplete = true; //作为客人的时候检测到此属性，会转为等待
            CoverBBQ = true;    //金哥开始管理烤架

            CurrectSpine.CurrectSpine.AnimationState.SetAnimation(0, "金哥开始管理烤台",false);
            
            transform.localEulerAngles = Vector3.zero;  //归位
            
            BBQCoverEvent.PremiseEvent.Active = true;
        }
    }
}
