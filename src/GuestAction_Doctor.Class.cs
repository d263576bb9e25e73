/*
 * Implements the doctor guest's skill. While in phase 1 at the front of its line, the skill fires
 * once when the patience ratio reaches TrueActiveRate. It then plays the Spine skill animation,
 * sets SkillMode and rewrites the orders of the front guests in the two neighbouring lines into
 * salads. TrueActiveRate is chosen from the Type00 or Type01 value by PlayerMode at Start.
 * Cmd_ResetOrderWhenChange separately keeps this guest's own orders at NowOrderCount salads.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class GuestAction_Doctor : MonoBehaviour
{
    public GuestAction Action;

    [Tooltip("对应的Spine动画脚本")]
    public GuestAction_Spine_Doctor CurrectSpine;

    [Header("海绵宝宝模式：技能触发相关————————————————————")]
    [Tooltip("初始触发技能的耐心百分比")]
    public float ActiveRate_Type00;

    [Header("金哥模式：技能触发相关————————————————————")]
    [Tooltip("初始触发技能的耐心百分比")]
    public float ActiveRate_Type01;

    /// <summary>
    /// Threshold on Timer / KeepTime. For example, 0.5 with a KeepTime of 20 fires at a Timer of
    /// 10.
    /// </summary>
    public float TrueActiveRate;

    /// <summary>
    /// Nothing in this class clears this flag, so the skill fires at most once per guest.
    /// </summary>
    public bool Active;

    private float ConfirmTimer;

    public float ConfirmTime = 0.2f;

    /// <summary>
    /// Target number of this guest's own salad orders. Cmd_ResetOrderWhenChange lowers it to match
    /// when the list holds fewer orders.
    /// </summary>
    public int NowOrderCount;

    private float ResetConfirmTimer;

    // Start is called before the first frame update
    void Start()
    {
        if(QuestEventManager.Instance == null)
        {
            this.enabled = false;
        }
        else
        {
            Cmd_ActiveValueConfirm();
            ConfirmTimer = 0;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (Action.GuestPhase == 1 && Active == false && Action.TopLineActive == true && Action.Timer / Action.KeepTime >= TrueActiveRate)
        {
            Active = true;
            CurrectSpine.Cmd_SkillActive();
            Action.SkillMode = true;
            Cmd_ChangeBurgerToSalad();
        }
    }

    /// <summary>
    /// Only the first guest of each affected line is changed, and empty lines are skipped.
    /// </summary>
    public void Cmd_ChangeBurgerToSalad()
    {
        List<GuestAction> AffectGest = new List<GuestAction> { };

        //寻找当前技能发动下，可以影响的对象
        foreach (GuestLine TheLine in PlayerDataManager.Instance.GuestLineList)
        {
            // Only lines whose LineCount is exactly one above or one below this guest's StayPoint
            // are affected.
            if(TheLine.LineCount == Action.StayPoint + 1 || TheLine.LineCount == Action.StayPoint - 1)
            {
                if(TheLine.GuestList.Count > 0)
                {
                    AffectGest.Add(TheLine.GuestList[0]);
                }
            }
        }

        foreach(GuestAction SingleGuest in AffectGest)
        {
            //当前移除了几个订单
            int RemoveCount = 0;

            // Walking backwards keeps RemoveAt from shifting indexes that are still to be visited.
            for(int i = SingleGuest.GuestOrder.Info.Count - 1; i >= 0; i --)
            {
                //检测当前订单种类
                if (SingleGuest.GuestOrder.Info[i].OrderType == "汉堡")
                {
                    // Counts the entries in OrderList. A "汉堡" with three or more entries is
                    // removed, one with up to two stays, and orders of any other type are always
                    // removed.
                    int TransCount = 0;

                    foreach (Data_Trans TransSingle in SingleGuest.GuestOrder.Info[i].OrderList)
                    {
                        TransCount++;
                    }
                    //超出种类大于2的会被替换为沙拉
                    if (TransCount > 2)
                    {
                        RemoveCount++;
                        SingleGuest.GuestOrder.Info.RemoveAt(i);
                    }

                }
                else
                {
                    SingleGuest.GuestOrder.Info.RemoveAt(i);
                    RemoveCount++;
                }
            }

            // Example: a 3-entry "汉堡", a 2-entry "汉堡" and one order of another type give a
            // RemoveCount of 2. The list ends as the 2-entry burger followed by two new salads.
            // The order UI refreshes only when something changed.
            if(RemoveCount > 0)
            {
                //补个沙拉
                for(int i = 0; i < RemoveCount; i ++)
                {
                    SingleGuest.GuestOrder.Info.Add(OrderManager.Instance.Cmd_GetSaladOrder());
                }

                SingleGuest.GetComponentInChildren<GuestAction_UI_Order>().Cmd_ShowOrderInfo();
            }
        }
    }

    /// <summary>
    /// Does its work only after more than 0.1 s of accumulated deltaTime, so it has to be called
    /// every frame. It only counts out-of-range orders. If any exist, the whole list is rebuilt as
    /// NowOrderCount salads.
    /// </summary>
    public void Cmd_ResetOrderWhenChange()
    {
        ResetConfirmTimer = ResetConfirmTimer + Time.deltaTime;

        if (ResetConfirmTimer > 0.1f)
        {
            ResetConfirmTimer = 0;

            int OutOfRangCount = 0;

            for (int i = Action.GuestOrder.Info.Count - 1; i >= 0; i--)
            {
                //检测当前订单种类
                if (Action.GuestOrder.Info[i].OrderType == "汉堡")
                {
                    int TransCount = 0;

                    foreach (Data_Trans TransSingle in Action.GuestOrder.Info[i].OrderList)
                    {
                        TransCount++;
                    }
                    //超出种类大于2的会被替换为沙拉
                    if (TransCount > 2)
                    {
                        OutOfRangCount++;
                    }

                }
                else
                {
                    OutOfRangCount++;
                }
            }

            //会影响模式需求
            if (OutOfRangCount > 0)
            {
                //重置为目标数量的沙拉种类
                Action.GuestOrder.Info.Clear();

                for (int i = 0; i < NowOrderCount; i++)
                {
                    Action.GuestOrder.Info.Add(OrderManager.Instance.Cmd_GetSaladOrder());
                }

                Action.GetComponentInChildren<GuestAction_UI_Order>().Cmd_ShowOrderInfo();
            }
            else
            {
                //不影响模式正常运行
                if(NowOrderCount < Action.GuestOrder.Info.Count)
                {
                    Action.GuestOrder.Info.Clear();

                    for (int i = 0; i < NowOrderCount; i++)
                    {
                        Action.GuestOrder.Info.Add(OrderManager.Instance.Cmd_GetSaladOrder());
                    }

                    Action.GetComponentInChildren<GuestAction_UI_Order>().Cmd_ShowOrderInfo();
                }
                else if (NowOrderCount > Action.GuestOrder.Info.Count)
                {
                    NowOrderCount = Action.GuestOrder.Info.Count;
                }
            }
        }
    }

    /// <summary>
    /// PlayerMode 1 uses the Type01 rate; any other mode value uses Type00.
    /// </summary>
    public void Cmd_ActiveValueConfirm()
    {
        if (QuestData_Calculator.Instance.PlayerMode == 1)
        {
            TrueActiveRate = ActiveRate_Type01;
        }
        else
        {
            TrueActiveRate = ActiveRate_Type00;
        }
    }
}
