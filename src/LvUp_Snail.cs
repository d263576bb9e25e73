/*
 * Drives a UI snail that, when its upgrade level is above 0, shuttles between waypoints and
 * reduces the Timer of guests it touches. Start, and Cmd_RefreshLvUpInfo which repeats the same
 * setup, hide the snail and skip scenes named "WS_…". Otherwise they set its speed from the
 * effective level. Each Update lerps it from StartPos to EndPos, and on arrival Cmd_MovePosConfirm
 * picks a new route. Spine completion events switch between two move animations.
 */
using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;

//升级项：树朗涡轮
public class LvUp_Snail : LvUpUnit
{
    [Header("升级项关联部分————————————————")]
    [Tooltip("对应的升级项的ID")]
    public string CurrectLvUpInfoID;
    [Tooltip("对应的升级项"), HideInInspector]
    public LvUpInfo CurrectLvUpInfo;
    [Tooltip("升级延迟，等级结算时减去这个值")]
    public int LvUpDelay;
    [Header("小蜗关联部分————————————————")]
    [Tooltip("小蜗启动")]
    public bool SnailActive;
    [Tooltip("小蜗元件")]
    public GameObject Snail_Unit;
    [Tooltip("小蜗的UI坐标系")]
    public RectTransform Snail_Rect;
    [Tooltip("小蜗的移动点位")]
    public List<RectTransform> MovePoints;
    [Header("小蜗动画部分————————————————")]
    [Tooltip("对应的Spine元件")]
    public SkeletonGraphic CurrectSpine;
    public AudioClip SnailMeowSE;
    public bool MeowActive;
    [Header("小蜗移动相关——————————")]
    [Tooltip("基础移动速度")]
    public float BasicMoveSpeed;
    [Tooltip("移动速度每级加多少")]
    public float MoveSpeedGrow_Lv;
    [Tooltip("移动速度")]
    public float MoveSpeed;
    /// <summary>
    /// MoveDis and NowMoveDis both start at 0, so the first active Update goes straight to
    /// Cmd_MovePosConfirm to choose a route.
    /// </summary>
    [Tooltip("移动距离"), HideInInspector]
    public float MoveDis;
    [Tooltip("当前移动距离"), HideInInspector]
    public float NowMoveDis;
    [Tooltip("起点"), HideInInspector]
    public Vector2 StartPos;
    [Tooltip("终点"), HideInInspector]
    public Vector2 EndPos;
    [Tooltip("冷静百分比")]
    public float CalmRate;

    // Start is called before the first frame update
    void Start()
    {
        //初始关闭呜嘎
        SnailActive = false;
        Snail_Unit.SetActive(false);
        // Checked before the level lookup, so the snail stays hidden in these scenes whatever the
        // level.
        if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.StartsWith("WS_"))
        {
            return;
        }
        if (QuestData_Calculator.Instance != null)
        {
            CurrectLvUpInfo = QuestData_Calculator.Instance.Cmd_ReturnCurrectLvUpInfo(CurrectLvUpInfoID);
            if (CurrectLvUpInfo == null)
            {
                Debug.LogError("未找到升级项" + CurrectLvUpInfoID);
                return;
            }
            else
            {
                int TrueLv = CurrectLvUpInfo.NowLv - LvUpDelay;
                if (TrueLv < 0)
                {
                    TrueLv = 0;
                }
                if (TrueLv > 0)
                {
                    SnailActive = true;
                    Snail_Unit.SetActive(true);
                    // For example, base 100 and grow 20 at level 3 give 100 + 20*2 = 140 anchored
                    // units per second.
                    MoveSpeed = BasicMoveSpeed + MoveSpeedGrow_Lv * (TrueLv - 1);
                }
            }
            // Subscribed whenever the upgrade is found, even at level 0. Cmd_RefreshLvUpInfo adds
            // another handler on each call.
            CurrectSpine.AnimationState.Complete += (Spine.TrackEntry _) =>
            {
                Cmd_FinishConfirm();
            };
        }
    }

    private void Update()
    {
        if (SnailActive)
        {
            Cmd_SnailAction();
        }
    }

    public void Cmd_SnailAction()
    {
        if (NowMoveDis < MoveDis)
        {
            NowMoveDis += MoveSpeed * Time.deltaTime;
            // The last step can overshoot MoveDis, but Vector2.Lerp clamps the fraction to 1, so
            // the snail stops exactly on EndPos. If MoveDis is 0, as with one waypoint, this
            // branch is never taken and a route is rechosen every frame.
            Snail_Rect.anchoredPosition = Vector2.Lerp(StartPos, EndPos, NowMoveDis / MoveDis);
        }
        else
        {
            Cmd_MovePosConfirm();
        }
    }

    public void Cmd_MovePosConfirm()
    {
        //确认当前锚点位置
        Vector2 TempPos = Snail_Rect.anchoredPosition;
        //找到最远的点，移动到该点
        float MaxMoveDis = 0;
        // The nearest waypoint becomes StartPos, so each leg starts from a waypoint. Since the
        // snail normally stops on the previous EndPos, that point is usually where it already is.
        float MinMoveDis = float.PositiveInfinity;
        foreach (RectTransform TempRect in MovePoints)
        {
            if (Vector2.Distance(TempPos, TempRect.anchoredPosition) > MaxMoveDis)
            {
                MaxMoveDis = Vector2.Distance(TempPos, TempRect.anchoredPosition);
                EndPos = TempRect.anchoredPosition;
            }
            if (Vector2.Distance(TempPos, TempRect.anchoredPosition) < MinMoveDis)
            {
                MinMoveDis = Vector2.Distance(TempPos, TempRect.anchoredPosition);
                StartPos = TempRect.anchoredPosition;
            }
        }
        NowMoveDis = 0;
        MoveDis = Vector2.Distance(StartPos, EndPos);
        // Y rotation is 0 when heading toward smaller x and 180 otherwise, which mirrors the unit
        // to face its direction.
        if (StartPos.x > EndPos.x)
        {
            Snail_Unit.transform.localEulerAngles = new Vector3(0, 0, 0);
        }
        else
        {
            Snail_Unit.transform.localEulerAngles = new Vector3(0, 180, 0);
        }
    }

    public void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.GetComponent<GuestAction>() != null)
        {
            GuestAction TempGuestAction = collision.gameObject.GetComponent<GuestAction>();
            // Only guests in phase 1 with the top line active and not in SkillMode are affected.
            // Each trigger entry takes KeepTime*CalmRate off Timer, for example KeepTime 20 and
            // CalmRate 0.25 remove 5, and the result is clamped at 0 below.
            if (TempGuestAction.TopLineActive && TempGuestAction.GuestPhase == 1 && !TempGuestAction.SkillMode)
            {
                //当前客户正在阅读，呜嘎了
                TempGuestAction.Timer -= TempGuestAction.KeepTime * CalmRate;
                if (TempGuestAction.Timer < 0)
                {
                    TempGuestAction.Timer = 0;
                }
                TempGuestAction.GetComponentInChildren<GuestAction_UI_Timer>().BarAni.Play("耐心条_震动");
                GlobalInventory.Instance.SoundEffectPlayer.PlayOneShot(SnailMeowSE);
                // Plays once on track 0, replacing the move loop; its Complete event runs
                // Cmd_FinishConfirm, which restores a looping move animation.
                CurrectSpine.AnimationState.SetAnimation(0, "小蜗技能2", false);
                MeowActive = true;
            }
        }
    }

    public void Cmd_FinishConfirm()
    {
        // Spine also raises Complete at the end of each loop, so the choice is re-rolled every
        // cycle. Integer Random.Range(0,100) returns 0 to 99, so 76 to 99 (24 in 100) picks "移动2"
        // and the rest pick "移动".
        if (Random.Range(0,100) > 75)
        {
            CurrectSpine.AnimationState.SetAnimation(0, "移动2", true);
        }
        else
        {
            CurrectSpine.AnimationState.SetAnimation(0, "移动", true);
        }
    }

    //重置该技能
    public override void Cmd_RefreshLvUpInfo()
    {
        //初始关闭呜嘎
        SnailActive = false;
        Snail_Unit.SetActive(false);
        // Cmd_RefreshLvUpInfo repeats Start's setup so a changed level takes effect without
        // reloading. Speed is recomputed, and the snail is hidden first so a level that has
        // dropped to 0 leaves it off.
        if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.StartsWith("WS_"))
        {
            return;
        }
        if (QuestData_Calculator.Instance != null)
        {
            CurrectLvUpInfo = QuestData_Calculator.Instance.Cmd_ReturnCurrectLvUpInfo(CurrectLvUpInfoID);
            if (CurrectLvUpInfo == null)
            {
                Debug.LogError("未找到升级项" + CurrectLvUpInfoID);
                return;
            }
            else
            {
                int TrueLv = CurrectLvUpInfo.NowLv - LvUpDelay;
                if (TrueLv < 0)
                {
                    TrueLv = 0;
                }
                if (TrueLv > 0)
                {
                    SnailActive = true;
                    Snail_Unit.SetActive(true);
                    MoveSpeed = BasicMoveSpeed + MoveSpeedGrow_Lv * (TrueLv - 1);
                }
            }
            CurrectSpine.AnimationState.Complete += (Spine.TrackEntry _) =>
            {
                Cmd_FinishConfirm();
            };
        }
    }
}
