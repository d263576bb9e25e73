using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Pop-out clock of the whack-a-mole round. While the manager is in state 2 it counts EventTimer up
/// to EventTime and then pops CreatCount units out of free holes. The unit type is the default 0
/// unless an entry of ActiveInfo is armed; every default pop counts all entries down and arms the
/// ones that reach zero.
/// </summary>
public class WhackMole_EventManager : MonoBehaviour
{
    [Tooltip("引用管理器")]
    public WhackMole_Manager Manager;
    [Tooltip("所有的洞")]
    public List<WhackMole_Hole> HoleList;
    [Tooltip("额外触发事件的列表")]
    public List<WhackMoleEveniInfo> ActiveInfo;

    [Tooltip("弹出事件，参数为弹出元件的类型")]
    public UnityEvent<int> CreatEvent = new UnityEvent<int>();
    [Tooltip("击中事件，参数为击中元件的类型")]
    public UnityEvent<int> HitEvent = new UnityEvent<int>();

    // Update is called once per frame
    void Update()
    {
        // Units pop only while the round is being played.
        if (Manager.GameState != 2)
        {
            return;
        }
        Manager.EventTimer += Time.deltaTime;
        if (Manager.EventTimer >= Manager.EventTime)
        {
            Manager.EventTimer = 0;
            Cmd_CreatEvent();
        }
    }

    /// <summary>
    /// Pops up to CreatCount units, each in a random hole that is fully hidden and not cooling down.
    /// </summary>
    public void Cmd_CreatEvent()
    {
        List<WhackMole_Hole> AbleHoles = new List<WhackMole_Hole>();
        foreach (var h in HoleList)
        {
            if ((h.Active_Type == 4 || h.Active_Type == 0) && h.CoolDown <= 0)
            {
                AbleHoles.Add(h);
            }
        }
        for (int i = 0; i < Manager.CreatCount && AbleHoles.Count > 0; i++)
        {
            WhackMole_Hole Hole = AbleHoles[Random.Range(0, AbleHoles.Count)];
            AbleHoles.Remove(Hole);
            Hole.UnitType = Cmd_GetUnitType();
            Hole.Cmd_ActiveConfirm();
        }
    }

    /// <summary>
    /// The first armed entry gives the type and is re-rolled; otherwise the default unit 0 pops and
    /// every entry counts down by one, arming itself at zero.
    /// </summary>
    public int Cmd_GetUnitType()
    {
        foreach (var e in ActiveInfo)
        {
            if (e.Active)
            {
                e.Active = false;
                e.EventCount = Random.Range(e.EventRate.x, e.EventRate.y + 1);
                return e.EventID;
            }
        }
        foreach (var e in ActiveInfo)
        {
            e.EventCount--;
            if (e.EventCount <= 0)
            {
                e.Active = true;
            }
        }
        return 0;
    }

    /// <summary>
    /// Called when a run starts: rolls every entry's count, disarms it and restarts the clock.
    /// </summary>
    public void Cmd_RefreshAllEvent()
    {
        foreach (var e in ActiveInfo)
        {
            // Vector2Int Random.Range excludes the maximum, so +1 makes EventRate.y reachable.
            e.EventCount = Random.Range(e.EventRate.x, e.EventRate.y + 1);
            e.Active = false;
        }
        Cmd_ActiveTimeConfirm();
    }

    /// <summary>
    /// Sets every hole's stay-up time for the current level (ActiveTime minus ActiveTime_Miuns per
    /// level above 1, never below ActiveTime_Min) and restarts the pop clock.
    /// </summary>
    public void Cmd_ActiveTimeConfirm()
    {
        float NowActiveTime = Manager.ActiveTime - (Manager.QuestLv - 1) * Manager.ActiveTime_Miuns;
        if (NowActiveTime < Manager.ActiveTime_Min)
        {
            NowActiveTime = Manager.ActiveTime_Min;
        }
        foreach (var h in HoleList)
        {
            h.ActiveTime = NowActiveTime;
        }
        Manager.EventTimer = 0;
    }

    [System.Serializable]
    public class WhackMoleEveniInfo
    {
        [Tooltip("事件的描述，用于编辑时快速确认此事件是什么")]
        public string EventInfo;
        [Tooltip("事件的ID（弹出元件的类型）")]
        public int EventID;
        [Tooltip("事件的触发频率区间")]
        public Vector2Int EventRate;
        [Tooltip("事件的触发计数")]
        public int EventCount;
        [Tooltip("事件是否已就绪，下次弹出时触发")]
        public bool Active;
    }
}
