/*
 * Makes the guest hand out orders in time with its Spine animation. On the first frame of phase 0
 * it draws up a queue of "技能" and "待机" steps. Each time an animation completes while the guest
 * waits at the front, the next step is played, and a "技能" step deals a random order to this guest
 * and to waiting guests on adjacent stay points. Update also keeps OrderCount in step with the
 * guest's order list, moving ExtraRate by 0.05 per order, and keeps the plus mark last in the
 * order icon grid.
 */
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity; //这是 SkeletonAnimation 引用的命名空间
using UnityEngine.UI;
using Spine;

public class GuestAction_Mayor_WS : MonoBehaviour
{
    [Tooltip("对应的角色脚本")]
    public GuestAction CurrectAction;
    public GuestAction_Spine_Mayor CurrectSpine;
    [Tooltip("是否触发")]
    public bool Active;


    [Tooltip("确认周期")]
    public float ConfirmTime = 5f;
    public float Timer;
    public bool FiretFrame;
    public GameObject PlusMark_Prefab;
    public List<string> ActionList;
    public int OrderCount;
    public GameObject PlusMark_Unit;
    public float Rate;
    // Start is called before the first frame update
    void Start()
    {
        //防止报错,不初始化
        if (QuestEventManager.Instance == null)
        {
            //MiniGame_Control主动撤回
            this.enabled = false;
            return;
        }

        CurrectAction.GuestOrder.Info.Clear();

        Active = false;
        // A GuestAction_Spine_Mayor wired here listens on the same AnimationState, so both
        // handlers react to each completed animation, including each finished loop of a looping
        // one.
        CurrectSpine.CurrectSpine.AnimationState.Complete += delegate (TrackEntry trackEntry)
        {
            Cmd_ChangeHoldingAnimation();
        };
        OrderCount = 0;
    }

    // Update is called once per frame
    void Update()
    {
        if (!FiretFrame && CurrectAction.GuestPhase == 0)
        {
            FiretFrame = true;
            // Two steps per whole 2.133 of BaseKeepTime: 10 gives 10 / 2.133 ≈ 4.69, which is
            // truncated to 4, so 8 steps follow the leading "技能".
            int ActiveCount = (int)(CurrectAction.BaseKeepTime / 2.133f) * 2;
            Cmd_CreatActionList(ActiveCount);
            if (PlusMark_Unit == null)
            {
                // The plus mark is created only once per component and is reused on later visits.
                PlusMark_Unit = Instantiate(PlusMark_Prefab, CurrectAction.GetComponentInChildren<GuestAction_UI_Order>().Icon_Grid.transform);
            }
        }
        else
        {
            // Moves one step per frame: with OrderCount 3 and one order left, ExtraRate drops by
            // 0.05 on each of the next two frames.
            if (OrderCount > CurrectAction.GuestOrder.Info.Count)
            {
                OrderCount--;
                CurrectAction.ExtraRate -= 0.05f;
            }

            if (OrderCount < CurrectAction.GuestOrder.Info.Count)
            {
                OrderCount++;
                CurrectAction.ExtraRate += 0.05f;
            }
        }

            // Leaving re-arms FiretFrame, so the next arrival in phase 0 builds a fresh queue.
            if (FiretFrame && CurrectAction.GuestPhase == 2)
        {
            FiretFrame = false;
        }

        if (PlusMark_Unit != null)
        {
            this.Timer += Time.deltaTime;
            // Every 0.2 seconds the mark is moved to the end of the grid, so it stays after any
            // order icons added since.
            if (Timer > 0.2f)
            {
                Timer = 0f;
                PlusMark_Unit.transform.SetAsLastSibling();
            }
        }

    }


    public void Cmd_CreatActionList(int ActiveCount)
    {
        ActionList = new List<string>();
        ActionList.Add("技能");
        for (int i = 0; i < ActiveCount; i++)
        {
            // Each step is "技能" when Random.Range(0, 100) gives 0..9, a 10 in 100 chance;
            // otherwise it is "待机".
            if (Random.Range(0, 100) < 10)
            {
                ActionList.Add("技能");
            }
            else
            {
                ActionList.Add("待机");
            }
        }
    }

    public void Cmd_GetOrder()
    {
        OrderInfo obj = OrderManager.Instance.Cmd_GetRandomOrderInfo();
        foreach (GameObject unit in PlayerDataManager.Instance.GuestList)
        {
            if (unit != null)
            {
                GuestAction Action = unit.GetComponent<GuestAction>();
                // Recipients are this guest and any guest waiting at the front in phase 1 whose
                // StayPoint is one less or one more than this guest's.
                if (Action == CurrectAction ||
                    (Action.TopLineActive == true && Action.GuestPhase == 1 && ((Action.StayPoint + 1 == CurrectAction.StayPoint) || (Action.StayPoint - 1 == CurrectAction.StayPoint))))
                {
                    // With no order returned, nobody gets one, yet the SeaGod quest below is still
                    // created.
                    if (obj != null)
                    {
                        OrderInfo info = OrderInfo.Cmd_Copy(obj);
                        Action.GuestOrder.Info.Add(info);
                        Action.GetComponentInChildren<GuestAction_UI_Order>().Cmd_ShowOrderInfo();
                    }
                }
            }
        }

        if (SeaGod_OrderQuest.Instance != null)
        {
            SeaGod_OrderQuest.Instance.Cmd_CreatQuest();
        }
    }

    public void Cmd_ChangeHoldingAnimation()
    {
        // Outside phase 1 at the front line, completions leave the queue untouched.
        if (CurrectAction.GuestPhase == 1 &&
            CurrectAction.TopLineActive == true)
        {
            if (ActionList.Count > 0)
            {
                switch (ActionList[0])
                {
                    case "技能":
                        Cmd_GetOrder();
                        CurrectSpine.CurrectSpine.AnimationState.SetAnimation(0, "技能", true);
                        CurrectSpine.transform.localEulerAngles = new Vector3(0, 0, 0);
                        break;
                    case "待机":
                        CurrectSpine.CurrectSpine.AnimationState.SetAnimation(0, "待机", true);
                        CurrectSpine.transform.localEulerAngles = new Vector3(0, 0, 0);
                        break;
                }

                // Steps are taken from the front; once the queue is empty, the guest just idles.
                ActionList.RemoveAt(0);
                
            }
            else
            {
                CurrectSpine.CurrectSpine.AnimationState.SetAnimation(0, "待机", true);
                CurrectSpine.transform.localEulerAngles = new Vector3(0, 0, 0);
            }
        }
    }


}
