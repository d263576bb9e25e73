/*
 * Drives a UI gear that shuttles between move points while at least one linked action can be used,
 * and refills actions as the gear passes through their ranges. Start hides the gear and parks it
 * on the first move point. If the upgrade level minus the delay is above zero, Start also shows
 * the gear and sets its speed from that level. While GearActive, each Update first refreshes
 * AbleAction and only then moves the gear and tests the ranges. When a leg ends,
 * Cmd_MovePosConfirm chooses the next start and end points, and ChackWay picks the axis the ranges
 * are read on.
 */
using System.Collections.Generic;
using UnityEngine;

public class LvUp_CheseAndBread_WS : MonoBehaviour
{
    #region 升级项关联部分
    [Tooltip("对应的升级项的ID"), Header("升级项关联部分————————————————")]
    public string CurrectLvUpInfoID;
    [Tooltip("对应的升级项"), HideInInspector]
    public LvUpInfo CurrectLvUpInfo;
    [Tooltip("升级延迟，等级结算时减去这个值")]
    public int LvUpDelay;
    #endregion

    #region 芝士面包补货装置关联部分
    [Tooltip("装置启动"), Header("芝士面包补货装置关联部分—————————————")]
    public bool GearActive;

    [Tooltip("装置元件")]
    public GameObject Gear_Unit;
    [Tooltip("装置的UI坐标系")]
    public RectTransform Gear_Rect;
    [Tooltip("装置的移动点位")]
    public List<RectTransform> MovePoints;

    [Tooltip("基础移动速度"),Header("装置移动相关——————————")]
    public float BasicMoveSpeed;
    [Tooltip("移动速度每级加多少")]
    public float MoveSpeedGrow_Lv;

    #region 自动赋值相关

    [Tooltip("移动速度")]
    public float MoveSpeed;
    [Tooltip("检测方向")]
    public int ChackWay;

    [Tooltip("移动距离"), HideInInspector]
    public float MoveDis;

    [Tooltip("当前移动距离"), HideInInspector]
    public float NowMoveDis;

    [Tooltip("起点"), HideInInspector]
    public Vector2 StartPos;
    [Tooltip("终点"), HideInInspector]
    public Vector2 EndPos;

    #endregion
    [Header("装置执行效果相关————————")]
    public List<ActionRangeInfo> ActionInfoList;
    public bool AbleAction;
    #endregion

    // Start is called before the first frame update
    void Start()
    {
        GearActive = false;
        Gear_Unit.SetActive(false);
        // MovePoints must hold at least one point. MoveDis and NowMoveDis both start at 0, so the
        // first Cmd_GearAction call takes its else branch and picks the first leg before any
        // movement.
        Gear_Rect.anchoredPosition = MovePoints[0].anchoredPosition;

        //初始化
        if (WorkShop_Manager.Instance != null)
        {
            CurrectLvUpInfo = QuestData_Calculator.Instance.Cmd_ReturnCurrectLvUpInfo(CurrectLvUpInfoID);
            if (CurrectLvUpInfo == null)
            {
                Debug.LogError("未找到升级项" + CurrectLvUpInfoID);
                return;
            }

            //计算出对应等级
            int SureLv = CurrectLvUpInfo.NowLv - LvUpDelay;
            // The level is clamped at zero: NowLv 2 with LvUpDelay 3 gives 0, which leaves the
            // gear hidden and GearActive false.
            if (SureLv < 0)
            {
                SureLv = 0;
            }

            if (SureLv > 0)
            {
                GearActive = true;
                Gear_Unit.SetActive(true);

                int CalculLv = SureLv;

                int LanchCount = 1;
                // At max level the formula uses one level lower but doubles the result. For
                // example SureLv 3 at max gives CalculLv 2 and LanchCount 2.
                if (CurrectLvUpInfo.NowLv == CurrectLvUpInfo.MaxLv)
                {
                    CalculLv--;
                    LanchCount++;
                }

                // Worked example: BasicMoveSpeed 100, MoveSpeedGrow_Lv 20, SureLv 3, not at max:
                // speed 100 + 20 * 2 = 140. At max it becomes (100 + 20 * 1) * 2 = 240.
                MoveSpeed = (BasicMoveSpeed + MoveSpeedGrow_Lv * (CalculLv - 1)) * LanchCount;
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (GearActive)
        {
            //检测范围是否生效
            Cmd_AbleActionConfirm();

            if (AbleAction)
            {
                Cmd_GearAction();
                Cmd_ActionActive();
            }
        }
    }

    public void Cmd_GearAction()
    {
        // Progress is tracked as distance along the leg. Vector2.Lerp clamps its factor to 0..1,
        // so an overshoot in the last frame still leaves the gear exactly on EndPos.
        if (NowMoveDis < MoveDis)
        {
            NowMoveDis += MoveSpeed * Time.deltaTime;
            Gear_Rect.anchoredPosition = Vector2.Lerp(StartPos, EndPos, NowMoveDis / MoveDis);
        }
        else
        {
            // The frame that finishes a leg does not move the gear; it only picks the next leg,
            // and movement resumes on the following frame.
            Cmd_MovePosConfirm();
        }
    }
    public void Cmd_MovePosConfirm()
    {
        //最大距离起点重制为此点
        Vector2 MovePos = Gear_Rect.anchoredPosition;
        // One pass over the points sets the farthest point as EndPos and the nearest as StartPos.
        // The gear rests where the last leg ended, so it turns round toward the farthest point;
        // with two points it ping-pongs. Strict comparisons keep the earlier point on ties.
        float MaxDis = 0;
        float StartDis = Mathf.Infinity;
        foreach (RectTransform Point in MovePoints)
        {
            if (Vector2.Distance(MovePos, Point.anchoredPosition) > MaxDis)
            {
                MaxDis = Vector2.Distance(MovePos, Point.anchoredPosition);
                EndPos = Point.anchoredPosition;
            }
            if (Vector2.Distance(MovePos, Point.anchoredPosition) < StartDis)
            {
                StartDis = Vector2.Distance(MovePos, Point.anchoredPosition);
                StartPos = Point.anchoredPosition;
            }
        }

        NowMoveDis = 0;
        // With a single point, start and end coincide and MoveDis is 0. NowMoveDis < MoveDis is
        // then never true, so the gear stays put and this method runs again every frame.
        MoveDis = Vector2.Distance(StartPos, EndPos);
    }
    public void Cmd_AbleActionConfirm()
    {
        // AbleAction becomes true as soon as any action reports AbleUse. An empty list keeps it
        // false and pauses the gear.
        bool AbleCheck = false;
        foreach (ActionRangeInfo Unit in ActionInfoList)
        {
            if (Unit.CurrectAction.AbleUse)
            {
                AbleCheck = true;
                break;
            }
        }

        if (AbleCheck != AbleAction)
        {
            AbleAction = AbleCheck;
        }
    }

    public void Cmd_ActionActive()
    {
        float ReadPos;
        // ChackWay 1 reads y; 0 and every other value read x.
        switch (ChackWay)
        {
            case 0:
            default:
                ReadPos = Gear_Rect.anchoredPosition.x;
                break;
            case 1:
                ReadPos = Gear_Rect.anchoredPosition.y;
                break;
        }

        foreach (ActionRangeInfo Unit in ActionInfoList)
        {
            // Both range bounds are exclusive. NowActive latches the entry, so each pass through a
            // range can trigger at most once. A refill adds ActiveCount only when the action is
            // usable and its LeftCount is at or below zero.
            if (Unit.NowActive == false && ReadPos > Unit.Range.x && ReadPos < Unit.Range.y)
            {
                if (Unit.CurrectAction.AbleUse && Unit.CurrectAction.LeftCount <= 0)
                {
                    //播放音效
                    if (Unit.CurrectAction.CurrectSoundEffect != null)
                    {
                        GlobalInventory.Instance.SoundEffectPlayer.PlayOneShot(Unit.CurrectAction.CurrectSoundEffect);
                    }
                    Unit.CurrectAction.LeftCount += Unit.CurrectAction.ActiveCount;
                }
                // The latch is set even when no refill happened, so later frames of the same pass
                // don't refill once LeftCount drops.
                Unit.NowActive = true;
            }
            if (Unit.NowActive)
            {
                // The latch clears only when the position is strictly outside the range. A
                // position exactly on a bound neither enters nor leaves.
                if (ReadPos < Unit.Range.x || ReadPos > Unit.Range.y)
                {
                    Unit.NowActive = false;
                }
            }
        }

    }
}
