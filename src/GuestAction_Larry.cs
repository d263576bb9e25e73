/*
 * Decides, each time its guest reaches phase 10, whether the guest may go on to the special
 * effect, and fires that effect once phase 11 is past its halfway point. Start picks the threshold
 * for the current player mode and places Mark between the two Points. Update then shows Mark while
 * the guest waits at the front and checks the threshold and the quest timing once per wait. A
 * rejected guest is sent to phase 2. Confirm ties each wait to a single check, and Active keeps
 * the effect from repeating.
 */
using System.Collections.Generic;
using UnityEngine;

public class GuestAction_Larry : MonoBehaviour
{
    [Tooltip("对应的角色脚本")]
    public GuestAction CurrectAction;
    [Tooltip("阈值标志")]
    public GameObject Mark;
    [Tooltip("阈值标志区间")]
    public List<RectTransform> Points;

    [Header("海绵宝宝模式：技能相关数值——————————")]
    [Tooltip("拉里触发高峰期的阈值")]
    public float ActiveValue_Type00;

    [Header("金哥模式：技能相关数值————————————")]
    [Tooltip("拉里触发高峰期的阈值")]
    public float ActiveValue_Type01;

    [Tooltip("触发阈值")]
    [HideInInspector]
    public float ActiveValue;

    [Tooltip("是否执行了确认")]
    [HideInInspector]
    public bool Confirm;
    [Tooltip("是否触发")]
    [HideInInspector]
    public bool Active;

    // Start is called before the first frame update
    void Start()
    {
        Confirm = false;
        Active = false;

        //必须排除金哥
        if (QuestData_Calculator.Instance.PlayerMode != 1)
        {
            // Every player mode other than 1, including 0, uses ActiveValue_Type00.
            ActiveValue = ActiveValue_Type00;
        }
        else
        {
            ActiveValue = ActiveValue_Type01;
        }

        // Vector2.Lerp clamps ActiveValue to 0..1, so a threshold of 0.6 with Points at x 0 and x
        // 200 puts Mark at x 120.
        Mark.GetComponent<RectTransform>().anchoredPosition = Vector2.Lerp(Points[0].anchoredPosition, Points[1].anchoredPosition, ActiveValue);
    }

    // Update is called once per frame
    void Update()
    {
        //拉里触发条件
        if (CurrectAction.GuestPhase == 1 &&
            CurrectAction.TopLineActive == true)
        {
            // Clearing Confirm on each front-line frame lets the phase 10 check run again on the
            // guest's next pass.
            if (Confirm == true)
            {
                Confirm = false;
            }
            Mark.SetActive(true);
        }
        else
        {
            Mark.SetActive(false);
        }

        //拉里判断逻辑,判断条件设定为:触发阈值+是否存在未完成的任务线+是否进入了最终一分钟
        if (CurrectAction.GuestPhase == 10 &&
            Confirm == false)
        {
            Confirm = true;
            // Starts true, and any one failing test below clears it, so all three tests must pass
            // for the guest to stay in phase 10.
            bool CanActive = true;
            // Elapsed share of the stay: Timer 6 over KeepTime 10 gives 0.6, which is above a
            // threshold of 0.5 and rejects the guest.
            if (CurrectAction.Timer / CurrectAction.KeepTime > ActiveValue)
            {
                CanActive = false;
            }
            if (QuestEventManager.Instance.QuestStart == false)
            {
                CanActive = false;
            }
            // Also rejected when less than RushHour_Time remains in the quest.
            if (QuestEventManager.Instance.QuestTime - QuestEventManager.Instance.QuestTimer < QuestEventManager.Instance.RushHour_Time)
            {
                CanActive = false;
            }
            if (CanActive == false)
            {
                CurrectAction.GuestPhase = 2;
            }
        }

        //行动执行逻辑
        if (CurrectAction.GuestPhase == 11 &&
            CurrectAction.Timer / CurrectAction.KeepTime > 0.5f &&
            Active == false)
        {
            Active = true;
            //加入SP环节的列表中
            if (CurrectAction.Manager.SPTypeList.Contains(4) == false)
            {
                CurrectAction.Manager.SPTypeList.Add(4);
                CurrectAction.Manager.BeforeSPEvent.Add(4);
                // When the list then holds more than one entry, the oldest is dropped, so [2]
                // becomes [2, 4] and then [4].
                if (CurrectAction.Manager.BeforeSPEvent.Count > 1)
                {
                    CurrectAction.Manager.BeforeSPEvent.RemoveAt(0);
                }
            }
            // TopTimeEvent is restarted on every trigger, even when type 4 was already listed.
            CurrectAction.Manager.TopTimeEvent.Active = true;
            CurrectAction.Manager.TopTimeEvent_Timer = 0;
        }
    }
}
