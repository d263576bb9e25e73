/*
 * Spawns items under Units_Grid while GameStatus is 2 through two running systems. The first plays
 * group patterns parsed from strings, and the second spawns fire stones on an interval that
 * shrinks over time. Update refreshes both once the status returns to 1 after play, using the
 * RefreshActiveInfo flag set in status 2. Cmd_LoadAllGroupEvent must run before Cmd_LoadAction,
 * because the parsed group lists are what it indexes.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using static Dragon_FlyUnitCreator;  

/// <summary>
/// Spawns items in play: group patterns and fire stones while status is 2, and resets its counters after returning
/// to status 1.
/// </summary>
public class Dragon_FlyUnitCreator : MonoBehaviour
{
    [Tooltip("生成点位")]
    public Transform[] CreatPoints;
    [Tooltip("生成元件")]
    public GameObject[] CreatUnits;
    [Tooltip("生成元件存储网格")]
    public Transform Units_Grid;

    [Tooltip("刷新对应事件的频率")]
    private bool RefreshActiveInfo;
    [Tooltip("额外触发事件的列表")]
    public List<DragonEventInfo> ActiveInfo;
    [Tooltip("生成周期计时器")]
    public float CreatTimer;

    [Tooltip("额外触发事件的列表")]
    public List<DragonEventInfo> ActiveInfo_Time;
    public List<DragonGroupEventInfo> EventList;
    /// <summary>
    /// The group chosen last time, kept so the next pick can skip it.
    /// </summary>
    private DragonGroupEventInfo BeforeEvent;
    [Tooltip("当前选取的组")]
    private DragonGroupEventInfo SelectingGroup;
    public int GroupActionStatus;

    [Tooltip("火石")]
    public GameObject FireStone_CreatUnit;
    [Tooltip("初始生成时间")]
    public float FireStone_CreatTime_Base;
    [Tooltip("火石最少生成时间")]
    public float FireStone_CreatTime_Min;
    [Tooltip("火石生成时间缩短周期")]
    public float FireStone_MinusTime;
    [Tooltip("火石生成时间缩短计时器")]
    [HideInInspector] public float FireStone_MinusTimer;
    [Tooltip("火石生成时间")]
    [HideInInspector] public float FireStone_CreatTime_Now;
    [Tooltip("火石生成计时器")]
    [HideInInspector] public float FireStone_CreatTimer;
    // Start is called before the first frame update
    void Start()
    {
        BeforeEvent = null;
        SelectingGroup = null;
        RefreshActiveInfo = false;
        Cmd_LoadAllGroupEvent();
        Cmd_RefreshAllEvent();
        CreatTimer = 0;
    }

    // Update is called once per frame
    void Update()
    {
        switch (Dragon_Manager.Instance.GameStatus)
        {
            default:
                CreatTimer = 0;
                break;
            // Reset happens only on the first status-1 frame after a status-2 run, because
            // RefreshActiveInfo is cleared here and set only in status 2.
            case 1:
                if (RefreshActiveInfo)
                {
                    RefreshActiveInfo = false;
                    Cmd_RefreshAllEvent();
                }

                if(FireStone_MinusTimer != 0)
                {
                    FireStone_MinusTimer = 0;
                }
                break;
            case 2:
                RefreshActiveInfo = true;

                Cmd_LoadAction();
                Cmd_CreatUnit_FireSton();
                break;

        }
    }

    /// <summary>
    /// Restarts both spawn systems. GroupActionStatus 0 forces a fresh group pick, and the
    /// fire-stone interval returns to its base.
    /// </summary>
    public void Cmd_RefreshAllEvent()
    {
        GroupActionStatus = 0;
        FireStone_MinusTimer = 0;
        FireStone_CreatTimer = 0;
        FireStone_CreatTime_Now = FireStone_CreatTime_Base;
        foreach (var e in ActiveInfo)
        {
            // The int overload of Random.Range excludes its upper bound, so the +1 makes the count
            // range inclusive; EventRate (3,5) yields 3, 4 or 5.
            e.EventCount = Random.Range(e.EventRate.x, e.EventRate.y + 1);
        }
        foreach (var e in ActiveInfo_Time)
        {
            // TimerRate is float, so this value lies anywhere between x and y+1.
            e.EventTimer = Random.Range(e.TimerRate.x, e.TimerRate.y + 1);
        }
        foreach (var e in EventList)
        {
            e.EventTimer = 0;
        }
    }

    public void Cmd_LoadAction()
    {
        switch (GroupActionStatus)
        {
            // Picks a random group, leaving out the previous one whenever at least two exist.
            // EventList must hold at least one group, or indexing the empty ChooseList fails.
            case 0:
                // 选择新事件
                BeforeEvent = SelectingGroup;
                List<DragonGroupEventInfo> ChooseList = new List<DragonGroupEventInfo>();
                ChooseList.AddRange(EventList);
                if (BeforeEvent != null && ChooseList.Count > 1)
                {
                    ChooseList.Remove(BeforeEvent);
                }
                SelectingGroup = ChooseList[Random.Range(0, ChooseList.Count)];
                SelectingGroup.KeepTimer = 0;
                SelectingGroup.EventTimer = 0;
                GroupActionStatus = 1;
                break;
            case 1:
                // 执行数据
                float NowCutDown = Time.deltaTime * Dragon_Manager.Instance.NowSpeedUpRate;
                if (Dragon_Manager.Instance.SpeedDown)
                {
                    NowCutDown *= Dragon_Manager.Instance.SpeedDownRate;
                }
                SelectingGroup.KeepTimer += NowCutDown;
                SelectingGroup.EventTimer += NowCutDown;
                // Example: CreatSpeed_Now 0.5 and DelayCount 2 spawn after 1 scaled second.
                // EventTimer resets on each spawn, so every delay counts from the previous spawn,
                // and at most one item spawns per frame.
                if (SelectingGroup.EventTimer >= Dragon_Manager.Instance.CreatSpeed_Now * SelectingGroup.EventList[0].DelayCount)
                {
                    SelectingGroup.EventTimer = 0;
                    Transform fPos = CreatPoints[SelectingGroup.EventList[0].Pos];
                    GameObject SpawnObj = Instantiate(CreatUnits[SelectingGroup.EventList[0].Event], Units_Grid);
                    SpawnObj.transform.position = fPos.position;
                    // The spawned entry moves to the back of the list, which cycles the pattern.
                    // The list stays rotated, so a group picked again resumes where it stopped.
                    DragonGroupEvent OldE = SelectingGroup.EventList[0];
                    SelectingGroup.EventList.RemoveAt(0);
                    SelectingGroup.EventList.Add(OldE);
                }
                // KeepTime is also scaled by CreatSpeed_Now. Once it is exceeded the group ends,
                // and the next call picks a new one.
                if (SelectingGroup.KeepTimer > Dragon_Manager.Instance.CreatSpeed_Now * SelectingGroup.KeepTime)
                {
                    SelectingGroup.EventTimer = 0;
                    GroupActionStatus = 0;
                }
                break;
        }
    }

    /// <summary>
    /// Spawns at a random point. Index 0 is the normal item, and the first ActiveInfo entry whose
    /// count has reached 0 swaps in its EventID and re-rolls its count. Counts fall only after
    /// normal spawns, so EventRate (3,5) places a special after 3–5 normal items.
    /// </summary>
    public void Cmd_CreatUnit()
    {
        int NowCount = 0;
        foreach (var actionList in ActiveInfo)
        {
            if (actionList.EventCount <= 0)
            {
                NowCount = actionList.EventID;
                actionList.EventCount = Random.Range(actionList.EventRate.x, actionList.EventRate.y + 1);
                break;
            }
        }
        Transform FPos = CreatPoints[Random.Range(0, CreatPoints.Length)];
        GameObject SpawnObj = Instantiate(CreatUnits[NowCount], Units_Grid);
        SpawnObj.transform.position = FPos.position;
        if (NowCount == 0)
        {
            foreach (var e in ActiveInfo)
            {
                e.EventCount--;
            }
        }
    }

    /// <summary>
    /// Ticks each timed entry in turn and stops at the first one that expires, so later entries
    /// don't tick on that frame. An ID of 0 spawns nothing.
    /// </summary>
    public void Cmd_CreatUnit_Time()
    {
        int NowCount = 0;
        foreach (var actionList in ActiveInfo_Time)
        {
            actionList.EventTimer -= Time.deltaTime;
            if (actionList.EventTimer <= 0)
            {
                NowCount = actionList.EventID;
                actionList.EventTimer = Random.Range(actionList.TimerRate.x, actionList.TimerRate.y + 1);
                break;
            }
        }
        if (NowCount == 0)
        {
            return;
        }
        Transform FPos = CreatPoints[Random.Range(0, CreatPoints.Length)];
        GameObject SpawnObj = Instantiate(CreatUnits[NowCount], Units_Grid);
        SpawnObj.transform.position = FPos.position;
    }

    /// <summary>
    /// Example: Base 10, Min 4, MinusTime 30. Every 30 s the interval drops by 1, reaching 4 after
    /// 180 s.
    /// </summary>
    public void Cmd_CreatUnit_FireSton()
    {
        FireStone_MinusTimer += Time.deltaTime;
        if(FireStone_MinusTimer >= FireStone_MinusTime)
        {
            FireStone_MinusTimer = 0;
            FireStone_CreatTime_Now--;
            if(FireStone_CreatTime_Now < FireStone_CreatTime_Min)
            {
                FireStone_CreatTime_Now = FireStone_CreatTime_Min;
            }
        }

        FireStone_CreatTimer += Time.deltaTime;
        if(FireStone_CreatTimer >= FireStone_CreatTime_Now)
        {
            // The timer resets to 0 instead of subtracting the interval, so any overshoot past the
            // interval is dropped.
            FireStone_CreatTimer = 0;
            Transform FPos = CreatPoints[Random.Range(0, CreatPoints.Length)];
            GameObject SpawnObj = Instantiate(FireStone_CreatUnit, Units_Grid);
            SpawnObj.transform.position = FPos.position;
        }
    }

    /// <summary>
    /// Parses each EventString as "/"-separated entries of pos_event_delay. Example:
    /// "0_1_0.5/2_3_1" gives two entries. A malformed part makes Parse throw.
    /// </summary>
    public void Cmd_LoadAllGroupEvent()
    {
        foreach(var aE in EventList)
        {
            aE.EventList = new List<DragonGroupEvent>();
            string[] eS = aE.EventString.Split("/");
            foreach(var s in eS)
            {
                string[] sN = s.Split("_");
                int n0 = int.Parse(sN[0]);
                int n1 = int.Parse(sN[1]);
                // The invariant culture makes "." the decimal separator on every system locale.
                float n2 = float.Parse(sN[2], CultureInfo.InvariantCulture);
                DragonGroupEvent GroupE = new DragonGroupEvent();
                GroupE.Pos = n0;
                GroupE.Event = n1;
                GroupE.DelayCount = n2;
                aE.EventList.Add(GroupE);
            }
        }
    }

    [System.Serializable]
    public class DragonEventInfo
    {
        [Tooltip("事件的描述，用于编辑时快速确认此事件是什么")]
        public string EventInfo;
        [Tooltip("事件的ID")]
        public int EventID;
        [Tooltip("事件的触发频率区间")]
        public Vector2Int EventRate;
        [Tooltip("事件的触发计数")]
        public int EventCount;
        [Tooltip("事件的触发时间范围")]
        public Vector2 TimerRate;
        [Tooltip("事件的触发计时器")]
        public float EventTimer;
        [Tooltip("事件的类型\n0：单体事件  1：组合事件")]
        public int EventType;
    }

    [System.Serializable]
    public class DragonGroupEventInfo
    {
        [Tooltip("事件的描述，用于编辑时快速确认此事件是什么")]
        public string EventInfo;
        [Tooltip("事件字符串")]
        public string EventString;
        [Tooltip("事件持续时间")]
        public float KeepTime;
        [Tooltip("事件的执行内容")]
        public List<DragonGroupEvent> EventList;
        [Tooltip("执行内容持续时间")]
        public float EventTimer;
        [Tooltip("事件的累计执行时间")]
        public float KeepTimer;
    }

    /// <summary>
    /// Pos indexes CreatPoints, Event indexes CreatUnits, and DelayCount multiplies CreatSpeed_Now
    /// to give the wait before this entry spawns.
    /// </summary>
    [System.Serializable]
    public class DragonGroupEvent
    {
        [Tooltip("生成位置")]
        public int Pos;
        [Tooltip("洞触发的事件")]
        public int Event;
        [Tooltip("事件延迟的排序")]
        public float DelayCount;
    }
}
