/*
 * Moves a gear along a set of UI points and refills transport actions as it passes through their
 * ranges. Start hides the gear and parks it on MovePoints[0]; only a positive effective upgrade
 * level shows it and sets MoveSpeed. Each frame, if any listed action has AbleUse set, the gear
 * advances from StartPos toward EndPos. Cmd_ActionActive then tops up any action whose LeftCount
 * has run out when the gear enters its range. When a leg ends, Cmd_MovePosConfirm picks the next
 * leg from the current position.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LvUp_CheseAndBread : MonoBehaviour
{

    [Header("升级项关联部分————————————————")]
    [Tooltip("对应的升级项的ID")]
    public string CurrectLvUpInfoID;
    [Tooltip("对应的升级项")]
    [HideInInspector]
    public LvUpInfo CurrectLvUpInfo;
    [Tooltip("升级延迟，等级结算时减去这个值")]
    public int LvUpDelay;

    [Header("芝士面包补货装置关联部分—————————————")]
    [Tooltip("装置启动")]
    public bool GearActive;
    [Tooltip("装置元件")]
    public GameObject Gear_Unit;
    [Tooltip("装置的UI坐标系")]
    public RectTransform Gear_Rect;
    [Tooltip("装置的移动点位")]
    public List<RectTransform> MovePoints;

    [Header("装置移动相关——————————")]
    [Tooltip("基础移动速度")]
    public float BasicMoveSpeed;
    [Tooltip("移动速度每级加多少")]
    public float MoveSpeedGrow_Lv;
    [Tooltip("移动速度")]
    public float MoveSpeed;
    [Tooltip("检测方向")]
    public int ChackWay;

    [Tooltip("移动距离")]
    [HideInInspector]
    public float MoveDis;
    [Tooltip("当前移动距离")]
    [HideInInspector]
    public float NowMoveDis;
    [Tooltip("起点")]
    [HideInInspector]
    public Vector2 StartPos;
    [Tooltip("终点")]
    [HideInInspector]
    public Vector2 EndPos;

    [Header("装置执行效果相关————————")]
    public List<ActionRangeInfo> ActionInfoList;
    public bool AbleAction;





    void Start()
    {
        //开始前先关闭装置，未达到升级等级时不开放自动补货功能
        GearActive = false;
        Gear_Unit.SetActive(false);
        Gear_Rect.anchoredPosition = MovePoints[0].anchoredPosition;

        if (QuestData_Calculator.Instance != null)
        {
            //尝试获得对应的升级项
            CurrectLvUpInfo = QuestData_Calculator.Instance.Cmd_ReturnCurrectLvUpInfo(CurrectLvUpInfoID);
            if (CurrectLvUpInfo == null)
            {
                return;
            }

            int FinalLevel = CurrectLvUpInfo.NowLv - LvUpDelay;
            if (FinalLevel < 0)
                FinalLevel = 0;

            if (FinalLevel > 0)
            {
                GearActive = true;
                Gear_Unit.SetActive(true);

                int LvByApply = FinalLevel;
                int Gear_Multi = 1;
                // At max level, one level is traded for double speed. For example, base 100,
                // growth 20 and max level 3 with no delay give LvByApply 2, so (100 + 20*1) * 2 =
                // 240 instead of 100 + 20*2 = 140.
                if (CurrectLvUpInfo.NowLv == CurrectLvUpInfo.MaxLv)
                {
                    LvByApply -= 1;
                    Gear_Multi += 1;
                }

                MoveSpeed = (BasicMoveSpeed + (MoveSpeedGrow_Lv * (LvByApply - 1))) * Gear_Multi;
            }
        }

    }



    void Update()
    {
        if (GearActive)
        {
            //先判断装置是否可用，再移动装置并检测点位是否满足执行条件
            Cmd_AbleActionConfirm();


            //开始移动并检测激活条件
            if (AbleAction)
            {
                Cmd_GearAction();
                Cmd_ActionActive();
            }

        }
    }





    /// <summary>
    /// 装置行为。移动装置位置
    /// </summary>
    public void Cmd_GearAction()
    {
        // Before the first leg, MoveDis and NowMoveDis are both 0, so the first call sets up a leg
        // through Cmd_MovePosConfirm. NowMoveDis can overshoot MoveDis, but Lerp clamps t to 1, so
        // the gear stops on EndPos.
        if (NowMoveDis < MoveDis)
        {
            NowMoveDis += MoveSpeed * Time.deltaTime;
            Gear_Rect.anchoredPosition = Vector2.Lerp(StartPos, EndPos, NowMoveDis / MoveDis);
        }
        else
        {
            Cmd_MovePosConfirm();
        }
    }


    /// <summary>
    /// 装置行为结束后，确认移动方向
    /// </summary>
    public void Cmd_MovePosConfirm()
    {
        // The new leg starts at the nearest point, normally the one just reached, and ends at the
        // farthest one. With two points, the gear shuttles back and forth.
        Vector2 NowPos = Gear_Rect.anchoredPosition;

        float Dis_EndPos = 0;
        float Dis_StartPos = float.PositiveInfinity;
        foreach (RectTransform MovePoint in MovePoints)
        {
            if (Vector2.Distance(NowPos, MovePoint.anchoredPosition) > Dis_EndPos)
            {
                Dis_EndPos = Vector2.Distance(NowPos, MovePoint.anchoredPosition);
                EndPos = MovePoint.anchoredPosition;
            }

            if (Vector2.Distance(NowPos, MovePoint.anchoredPosition) < Dis_StartPos)
            {
                Dis_StartPos = Vector2.Distance(NowPos, MovePoint.anchoredPosition);
                StartPos = MovePoint.anchoredPosition;
            }
        }
        NowMoveDis = 0;
        MoveDis = Vector2.Distance(StartPos, EndPos);
    }



    public void Cmd_AbleActionConfirm()
    {
        bool AnyActionUse = false;
        foreach (ActionRangeInfo ActionInfo in ActionInfoList)
        {
            // AbleAction is true while at least one action can be used. With an empty list it
            // stays false and the gear never moves.
            if (ActionInfo.CurrectAction.AbleUse)
            {
                AnyActionUse = true;
                break;
            }
        }



        //两者一致的场合不执行
        if (AnyActionUse != AbleAction)
        {
            AbleAction = AnyActionUse;
        }
    }



    /// <summary>
    /// 激活满足位置的效果
    /// </summary>
    public void Cmd_ActionActive()
    {
        float nowPos;
        //横向或纵向激活
        if (ChackWay != 1)
        {
            nowPos = Gear_Rect.anchoredPosition.x;
        }
        else
        {
            nowPos = Gear_Rect.anchoredPosition.y;
        }


        foreach (ActionRangeInfo ActionInfo in ActionInfoList)
        {
            //激活效果
            if (ActionInfo.NowActive == false && nowPos > ActionInfo.Range.x && nowPos < ActionInfo.Range.y)
            {
                //剩余数量用完时补充
                if (ActionInfo.CurrectAction.AbleUse && ActionInfo.CurrectAction.LeftCount <= 0)
                {
                    if (ActionInfo.CurrectAction.CurrectSoundEffect != null)
                    {
                        GlobalInventory.Instance.SoundEffectPlayer.PlayOneShot(ActionInfo.CurrectAction.CurrectSoundEffect);
                    }
                    // ActiveCount is added only when LeftCount is zero or below. A pass through
                    // the range of an action that still has stock just marks it active.
                    ActionInfo.CurrectAction.LeftCount += ActionInfo.CurrectAction.ActiveCount;
                }

                ActionInfo.NowActive = true;
            }


            //执行完效果后，如果当前范围不满足，则取消激活
            if (ActionInfo.NowActive)
            {
                if (nowPos < ActionInfo.Range.x || nowPos > ActionInfo.Range.y)
                {
                    ActionInfo.NowActive = false;
                }
            }
        }
    }
}







[Serializable]
public class ActionRangeInfo
{
    [Tooltip("执行效果的区间")]
    public Vector2 Range;
    [Tooltip("现在是否激活")]
    public bool NowActive;
    [Tooltip("对应的操作脚本")]
    public EventUnit_Transport_Out CurrectAction;
}
