/*
 * Builds the event manager's TimeEventList from GuestCount "正常营业" events, spread evenly over
 * QuestTime minus one second with random jitter.
 */
using UnityEngine;

public class IceQuestCombiner : MonoBehaviour
{
    [Tooltip("引用关卡事件管理器")]
    public IceQuestEventManager Manager;

    void Start()
    {
        Cmd_EventCombine();
    }

    public void Cmd_EventCombine()
    {
        Manager.TimeEventList = new System.Collections.Generic.List<TimeEvent>();
        float LocalTime = Manager.QuestTime - 1f;
        int LocalCount = Manager.GuestCount;
        // For example, QuestTime 61 and GuestCount 5 give LocalTime 60 and a spacing of 10.
        float LocalValue = LocalTime / (LocalCount + 1);
        float LocalAdd = 0;
        for (int i = 0; i < LocalCount; i++)
        {
            LocalAdd += LocalValue;
            float TimeValue = LocalAdd + Random.Range(-2f, 2f);
            // The jitter carries forward into later times, because the unclamped value becomes the
            // next base. Results below 0 become 0.2, and results above LocalTime are capped at
            // LocalTime.
            LocalAdd = TimeValue;
            if(TimeValue < 0)
            {
                TimeValue = 0.2f;
            }
            if(TimeValue > LocalTime)
            {
                TimeValue = LocalTime;
            }
            TimeEvent Local = new TimeEvent();
            Local.EventType = "正常营业";
            Local.TimeValue = TimeValue;
            Manager.TimeEventList.Add(Local);
        }
    }
}
