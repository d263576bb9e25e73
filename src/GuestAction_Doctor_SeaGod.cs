/*
 * Sea god variant of the doctor. At Start it sets NowOrderCount from Cmd_HardInfoConfirm and
 * replaces this guest's orders with that many salads. Its one-time skill converts every non-"沙拉"
 * order of the neighbouring front guests, then asks SeaGod_OrderQuest for a quest when an instance
 * exists. Every frame, Update also runs Cmd_ResetOrderWhenChange, which keeps this guest's own
 * list made up of salads only.
 */
using System.Collections.Generic;
using UnityEngine;

public class GuestAction_Doctor_SeaGod : MonoBehaviour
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

    public float TrueActiveRate;

    public bool Active;

    private float ConfirmTimer;

    public float ConfirmTime = 0.2f;

    public int NowOrderCount;

    private float ResetConfirmTimer;

    // Start is called before the first frame update
    void Start()
    {
        if (QuestEventManager.Instance == null)
        {
            this.enabled = false;
        }
        else
        {
            Cmd_ActiveValueConfirm();
            ConfirmTimer = 0;

            //初始化部分参数
            NowOrderCount = PlayerDataManager.Instance.Cmd_HardInfoConfirm();  
            // Clearing first leaves exactly NowOrderCount salads, whatever orders the guest had
            // before.
            Action.GuestOrder.Info.Clear();

            for (int i = 0; i < NowOrderCount; i++)
            {
                Action.GuestOrder.Info.Add(OrderManager.Instance.Cmd_GetSaladOrder());
            }
            Action.GetComponentInChildren<GuestAction_UI_Order>().Cmd_ShowOrderInfo();
        }
    }

    // Update is called once per frame
    void Update()
    {
        //耐心小于了指定时间
        if (Action.GuestPhase == 1 && Active == false && Action.TopLineActive == true)
        {
            if (Action.Timer / Action.KeepTime >= TrueActiveRate)
            {
                Active = true;
                CurrectSpine.Cmd_SkillActive();
                Action.SkillMode = true;
                Cmd_ChangeBurgerToSalad();
            }
        }

        // Called on every frame; the method's own 0.2 s timer throttles the real work.
        Cmd_ResetOrderWhenChange();
    }

    public void Cmd_ChangeBurgerToSalad()
    {
        List<GuestAction> AffectGest = new List<GuestAction> { };

        //寻找当前技能发动下，可以影响的对象
        foreach (GuestLine TheLine in PlayerDataManager.Instance.GuestLineList)
        {
            if (TheLine.LineCount == Action.StayPoint + 1 || TheLine.LineCount == Action.StayPoint - 1)
            {
                if (TheLine.GuestList.Count > 0)
                {
                    AffectGest.Add(TheLine.GuestList[0]);
                }
            }
        }

        foreach (GuestAction SingleGuest in AffectGest)
        {
            //当前移除了几个订单
            int RemoveCount = 0;

            // Walks backwards so RemoveAt skips nothing. Every order whose type is not "沙拉" is
            // removed and counted, so each one is later replaced one-for-one by a salad.
            for (int i = SingleGuest.GuestOrder.Info.Count - 1; i >= 0; i--)
            {
                //检测当前订单种类
                if (SingleGuest.GuestOrder.Info[i].OrderType != "沙拉")
                {
                    SingleGuest.GuestOrder.Info.RemoveAt(i);
                    RemoveCount++;
                }
            }

            //补订单
            if (RemoveCount > 0)
            {
                //补个沙拉
                for (int i = 0; i < RemoveCount; i++)
                {
                    SingleGuest.GuestOrder.Info.Add(OrderManager.Instance.Cmd_GetSaladOrder());
                }

                SingleGuest.GetComponentInChildren<GuestAction_UI_Order>().Cmd_ShowOrderInfo();
            }
        }
        // The quest is requested after the loop even when no order was changed.
        if (SeaGod_OrderQuest.Instance != null)
        {
            SeaGod_OrderQuest.Instance.Cmd_CreatQuest();
        }
    }

    /// <summary>
    /// Every 0.2 s, non-salad orders are removed as they are counted. Any removal still triggers a
    /// full rebuild to NowOrderCount salads.
    /// </summary>
    public void Cmd_ResetOrderWhenChange()
    {
        ResetConfirmTimer = ResetConfirmTimer + Time.deltaTime;

        if (ResetConfirmTimer > 0.2f)
        {
            ResetConfirmTimer = 0;

            int OutOfRangCount = 0;

            for (int i = Action.GuestOrder.Info.Count - 1; i >= 0; i--)
            {
                //检测当前订单种类
                if (Action.GuestOrder.Info[i].OrderType != "沙拉")
                {
                    Action.GuestOrder.Info.RemoveAt(i);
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
                if (NowOrderCount < Action.GuestOrder.Info.Count)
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
    /// Mode 1 selects ActiveRate_Type01 and any other mode value selects Type00.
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
