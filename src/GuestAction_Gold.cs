/*
 * Decides at scene start whether this guest also acts as a grill master, then gives him a
 * three-item order and lets a button hand the grill to him. Start rolls Active from the linked
 * upgrade level, and Update reacts once to Active. Cmd_ButtonDown_GoldCoverBBQConfirm sets
 * CoverBBQ and activates BBQCoverEvent, and GuestAction_Spine_Gold reads both flags to choose
 * animations and to leave phase 15.
 */
using UnityEngine;

public class GuestAction_Gold : MonoBehaviour
{
    [Header("升级项关联部分————————————————")]
    [Tooltip("对应的升级项的ID")] 
    public string CurrectLvUpInfoID;
    [Tooltip("对应的升级项")] [HideInInspector]
    public LvUpInfo CurrectLvUpInfo;
    [Tooltip("升级延迟，等级结算时减去这个值")] 
    public int LvUpDelay;   
    
    [Header("金哥逻辑关联部分————————————————")]
    [Tooltip("金哥的基础逻辑")] 
    public GuestAction CurrectAction;
    public GuestAction_Spine_Gold CurrectSpine;
     
    [Tooltip("金哥作为烧烤师傅登场")] 
    public bool Active;


    [Tooltip("金哥开始管理烤肉台")]
    public bool CoverBBQ;
    [Tooltip("金哥作为客人登场时，确认订单")]
    public bool OrderConfirm;

    [Tooltip("金哥掌控烤肉台事件")] 
    public PremiseEventInfo BBQCoverEvent;

    void Start()
    {
        if (QuestEventManager.Instance == null)
        {
            this.enabled = false;
            return;
        }
        
        Active = false;
        BBQCoverEvent.Cmd_LoadEvent();
        
        if (QuestData_Calculator.Instance != null) //使用动态计算方式确定开启概率
        {
            CurrectLvUpInfo = QuestData_Calculator.Instance.Cmd_ReturnCurrectLvUpInfo(CurrectLvUpInfoID);
            
            if (CurrectLvUpInfo == null)
            {
                return;
            }
            
            // The chance is 25 percent per level above LvUpDelay. NowLv 3 and LvUpDelay 1 give
            // LvPow 2 and Randm 50, so Active turns on for rolls 0 to 49 out of 0 to 99; LvPow 4
            // or more always activates.
            int LvPow = CurrectLvUpInfo.NowLv - LvUpDelay;
            if (LvPow < 0)
            {
                LvPow = 0;
            }
            
            if (LvPow > 0)
            {
                int Randm = 25*LvPow;
                if (Random.Range(0, 100) < Randm)
                {
                    Active = true;
                }
            }
        }


    }

    void Update()
    {
        // OrderConfirm limits this to a single run, on the first frame after Active turns true.
        if (Active && !OrderConfirm)
        {
            CurrectAction.MaxOrderCount = 3;
            CurrectAction.GuestOrder = OrderManager.Instance.Cmd_TotalRandomOrder(3);
            
            CurrectAction.GetComponentInChildren<GuestAction_UI_Order>().Cmd_ShowOrderInfo();

            OrderConfirm = true;
        }
    }

    public virtual void Cmd_ButtonDown_GoldCoverBBQConfirm()    //金哥管理烤架确认
    {
        if (CurrectAction.GuestPhase == 15 && CurrectAction.TopLineActive && Active && !CoverBBQ)
        {
            CurrectAction.OrderComplete = true; //作为客人的时候检测到此属性，会转为等待
            CoverBBQ = true;    //金哥开始管理烤架

            // When this pass ends in phase 15 with CoverBBQ set, GuestAction_Spine_Gold moves the
            // guest to phase 2.
            CurrectSpine.CurrectSpine.AnimationState.SetAnimation(0, "金哥开始管理烤台",false);
            
            transform.localEulerAngles = Vector3.zero;  //归位
            
            BBQCoverEvent.PremiseEvent.Active = true;
        }
    }
}
