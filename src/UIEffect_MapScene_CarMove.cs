/*
 * Moves a car marker along waypoint lists on the map screen. Each MovePoints list holds the path
 * between two map points, and the lists chain in order 0-1, 1-2, 2-3, 3-4. Cmd_MoveRateConfirm
 * picks a starting map, fills NowMovePoints and sets StartMove. Update then either animates the
 * path (on first entry) or jumps to its last point. Once UIMask is hidden, a change in NowPlayMap
 * makes Cmd_MoveToCurrectPoint build a forward or backward path from the nearest waypoint and set
 * ChangePoint. Cmd_CarUnitMove consumes NowMovePoints one segment at a time and clears both flags
 * when the list is empty.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class UIEffect_MapScene_CarMove : MonoBehaviour
{
    [Tooltip("地图选取管理器")]
    public MapSelect_Manager MapSelectManager;
    public List<Vector2> MovePoints_0_1;
    public List<Vector2> MovePoints_1_2;
    public List<Vector2> MovePoints_2_3;
    public List<Vector2> MovePoints_3_4;
    [Tooltip("本次要移动的坐标点位")]
    public List<Vector2> NowMovePoints;
    [Tooltip("车的移动速度")]
    public float MoveSpeed;
    [Tooltip("车的当前加速度")]
    [SerializeField]private float SpeedRate;
    [Tooltip("车的每秒加速度")]
    public float SpeedRatePlusPerSec;

    /// <summary>
    /// Distance covered on the current segment. When it reaches MoveDis, the next waypoint is
    /// loaded.
    /// </summary>
    [Tooltip("车的当前移动距离")]
    public float NowMoveDis;
    [Tooltip("车需要移动的距离")]
    public float MoveDis;
    /// <summary>
    /// Map index the car is treated as standing at. Cmd_MoveToCurrectPoint compares a new target
    /// with it to choose the direction.
    /// </summary>
    [Tooltip("当前移动的点位")]
    public float NowMovePoint;
    [Tooltip("当前移动的百分比")]
    public float NowMoveRate;

    public bool StartMove;
    public Vector2 StartPos;
    public Vector2 EndPos;
    public RectTransform CarUnit;

    public GameObject UIMask;
    public Animator CarUnit_Ani;

    public int NowSelectMap;
    public bool ChangePoint;

    public AudioSource CarAudio;


    // Start is called before the first frame update
    void Start()
    {
        SpeedRate = 1;
        // Both distances start at 0, so the first Cmd_CarUnitMove call loads the first waypoint
        // straight away.
        NowMoveDis = MoveDis = 0;
        CarUnit_Ani.Play("车_默认");
        // -99 marks "no map selected", which makes Cmd_MoveRateConfirm work out the start from
        // star progress. A NowPlayMap of -1 leaves the -99 in place.
        NowSelectMap = -99;
        if (QuestData_Calculator.Instance.NowPlayMap != -1)
        {
            NowSelectMap = QuestData_Calculator.Instance.NowPlayMap;
        }
    }

    // Update is called once per frame
    void Update()
    {
        //要移动地图，开始移动后，将车移动至正确的位置
        if (StartMove)
        {
            //第一次进入地图界面，开始运动模式
            if (EnterStatus.FirstEnter)
            {
                Cmd_CarUnitMove();
            }
            //之后每一次进入游戏界面地图，为瞬移形式
            else
            {
                Cmd_CarUnitMove_Instance();
            }
        }

        //切换一个点开始移动
        if (ChangePoint)
        {
            // Moves between map points are always animated, whatever the FirstEnter state.
            Cmd_CarUnitMove();
        }

        //如果不是在移动阶段，则速率重置为1
        if(!StartMove && !ChangePoint)
        {
            if(SpeedRate > 1)
            {
                SpeedRate = 1;
            }
        }

        //如果UIMask遮罩已经消失，并且判断当前的选中UI与当前选中的地图发生了变化，则要开始执行移动
        if (!UIMask.activeSelf && NowSelectMap != QuestData_Calculator.Instance.NowPlayMap)
        {
            // Recording the new map first means this block runs once per change. A NowPlayMap of
            // -1 is recorded but starts no move.
            NowSelectMap = QuestData_Calculator.Instance.NowPlayMap;
            //如果切换的新地图不是-1
            if(QuestData_Calculator.Instance.NowPlayMap != -1)
            {
                // Only maps 0 to 3 start a move. Any other value is recorded and otherwise
                // ignored.
                switch (QuestData_Calculator.Instance.NowPlayMap)
                {
                    case 0:
                        Cmd_MoveToCurrectPoint(QuestData_Calculator.Instance.NowPlayMap);
                        StartPos = CarUnit.anchoredPosition;
                        ChangePoint = true;
                        break;
                    case 1:
                        Cmd_MoveToCurrectPoint(QuestData_Calculator.Instance.NowPlayMap);
                        StartPos = CarUnit.anchoredPosition;
                        ChangePoint = true;
                        break;
                    case 2:
                        Cmd_MoveToCurrectPoint(QuestData_Calculator.Instance.NowPlayMap);
                        StartPos = CarUnit.anchoredPosition;
                        ChangePoint = true;
                        break;
                    case 3:
                        Cmd_MoveToCurrectPoint(QuestData_Calculator.Instance.NowPlayMap);
                        StartPos = CarUnit.anchoredPosition;
                        ChangePoint = true;
                        break;
                }
            }
        }

        //动画切换部分
        if(!ChangePoint && !StartMove)
        {
            if (QuestData_Calculator.Instance.NowPlayMap != -1)
            {
                CarUnit_Ani.Play("车_选中");
            }
            if(QuestData_Calculator.Instance.NowPlayMap == -1)
            {
                CarUnit_Ani.Play("车_默认");
            }
            // The car sound plays at full volume only while StartMove or ChangePoint is set.
            CarAudio.volume = 0;
        }
        else
        {
            CarAudio.volume = 1;
        }
    }
    /// <summary>
    /// 指令_移动比例确认
    /// </summary>
    public void Cmd_MoveRateConfirm(int QuestType)
    {
        // With no selection (-99), maps 0 to 3 are scanned for QuestType. A map counts as done
        // when every quest of that mode scores at least 2, and the car moves past it only if the
        // next MapButtons entry exists and is unlocked. Example: map 0 is done and map 1 is
        // unlocked, so NowMapMode is 1. If map 1 has 4 of 6 quests done, the loop stops with those
        // counts, and NowProgress is 4/6.
        int NowMapMode = 0;
        int AllQuestNum = 0;
        int CompleteQuestNum = 0;

        if(NowSelectMap == -99)
        {
            //判断当前哪个地图没有打到3星，只有前面的地图全部打到3星了，才会移动至下一个地图点位上
            for (int i = 0; i < 4; i++)
            {
                AllQuestNum = 0;
                CompleteQuestNum = 0;
                //找到所有符合任务模式与当前地图地图的关卡数
                foreach (QuestData Quest in QuestData_Calculator.Instance.AllQuestData)
                {
                    if (Quest.PlayMode == QuestType)
                    {
                        if (Quest.MapMode == i)
                        {
                            AllQuestNum++;
                            //如果此关卡达成了3星，则完成关卡数+1
                            if (QuestData_Calculator.Instance.Cmd_FindCurrectScore(Quest.TrueQuestNum).Score >= 2)
                            {
                                CompleteQuestNum++;
                            }
                        }
                    }

                }
                //如果满星数等于总关卡数，且解锁了下一个地图点位
                if (AllQuestNum == CompleteQuestNum && MapSelectManager.MapButtons.Count > i + 1)
                {
                    // A done map is not enough on its own. A locked next map also stops the scan.
                    if (MapSelectManager.MapButtons[i + 1].MapUnlock)
                    {
                        NowMapMode = i + 1;
                    }
                    else
                    {
                        break;
                    }
                }
                else
                {
                    break;
                }
            }
        }
        else
        {
            NowMapMode = NowSelectMap;
        }
     
        //NowMapMode为0便不会存在移动情况

        //切换界面后，判断一下满星进度，将该数值给NowProgress
        float NowProgress = CompleteQuestNum / (float)AllQuestNum;

        // Stores the starting map so that later Cmd_MoveToCurrectPoint calls measure direction
        // from it.
        NowMovePoint = NowMapMode;
        NowMoveRate = NowProgress;

        List<Vector2> MovePoints = new List<Vector2>();
        switch (NowMapMode)
        {
            default:
                MovePoints = MovePoints_0_1;
                break;
            case 1:
                MovePoints = MovePoints_1_2;
                break;
            case 2:
                MovePoints = MovePoints_2_3;
                break;
            case 3:
                MovePoints = MovePoints_3_4;
                break;
        }

        float AllDis = 0;
        Vector2 NowPoints = new Vector2(0, 0);
        for (int i = 0; i < MovePoints.Count; i++)
        {
            if (i == 0)
            {
                NowPoints = MovePoints[i];
            }
            else
            {
                float dis = Vector2.Distance(NowPoints, MovePoints[i]);
                AllDis += dis;
                NowPoints = MovePoints[i];
            }
        }

        // The path joins every segment list from map 0 up to NowMapMode. For example, NowMapMode 2
        // joins 0-1 and 1-2, so the car drives from map 0 to map 2. Map 0 leaves the list empty.
        NowMovePoints = new List<Vector2>();
        switch (NowMapMode)
        {
            case 1:
                NowMovePoints.AddRange(MovePoints_0_1);
                break;
            case 2:
                NowMovePoints.AddRange(MovePoints_0_1);
                NowMovePoints.AddRange(MovePoints_1_2);
                break;
            case 3:
                NowMovePoints.AddRange(MovePoints_0_1);
                NowMovePoints.AddRange(MovePoints_1_2);
                NowMovePoints.AddRange(MovePoints_2_3);
                break;
            case 4:
                NowMovePoints.AddRange(MovePoints_0_1);
                NowMovePoints.AddRange(MovePoints_1_2);
                NowMovePoints.AddRange(MovePoints_2_3);
                NowMovePoints.AddRange(MovePoints_3_4);
                break;
        }

        // StartMove hands the path to Update, where EnterStatus.FirstEnter decides between
        // animated travel and an instant jump.
        StartMove = true;
        StartPos = CarUnit.anchoredPosition;
        CarUnit_Ani.Play("车_移动动画");
    }

    /// <summary>
    /// 移动至当前位置点
    /// </summary>
    public void Cmd_MoveToCurrectPoint(int MovePoint)
    {
        // Finds StartPointA, the waypoint in all four lists nearest the car. Only a strictly
        // smaller distance replaces the current pick, so on ties the earliest point in list order
        // wins.
        NowMovePoints.Clear();
        float MinDis = Mathf.Infinity;
        Vector2 StartPointA = MovePoints_0_1[0];

        for (int i = 0; i < 4; i++)
        {
            List<Vector2> MincalList = new List<Vector2>();
            switch (i)
            {
                case 0:
                    MincalList = MovePoints_0_1;
                    break;
                case 1:
                    MincalList = MovePoints_1_2;
                    break;
                case 2:
                    MincalList = MovePoints_2_3;
                    break;
                case 3:
                    MincalList = MovePoints_3_4;
                    break;
            }
            foreach(Vector2 StartPointB in MincalList)
            {
                if(Vector2.Distance(CarUnit.anchoredPosition, StartPointB) < MinDis)
                {
                    MinDis = Vector2.Distance(CarUnit.anchoredPosition, StartPointB);
                    StartPointA = StartPointB;
                }
            }
        }

        //开始倒推
        List<Vector2> NowCal = new List<Vector2>();
        //如果是要往后走
        if (MovePoint <= NowMovePoint)
        {
            // Target at or below the current map: the lists from MovePoint onward are joined, cut
            // just after StartPointA, and reversed. The car then retraces from its nearest
            // waypoint back to the first point of the target's outgoing list. A target equal to
            // the current map runs back to that same list's start.
            switch (MovePoint)
            {
                case 0:
                    NowCal.AddRange(MovePoints_0_1);
                    NowCal.AddRange(MovePoints_1_2);
                    NowCal.AddRange(MovePoints_2_3);
                    NowCal.AddRange(MovePoints_3_4);
                    break;
                case 1:
                    NowCal.AddRange(MovePoints_1_2);
                    NowCal.AddRange(MovePoints_2_3);
                    NowCal.AddRange(MovePoints_3_4);
                    break;
                case 2:
                    NowCal.AddRange(MovePoints_2_3);
                    NowCal.AddRange(MovePoints_3_4);
                    break;
                case 3:
                    NowCal.AddRange(MovePoints_3_4);
                    break;
            }

            int Num = 0;
            //从尾部开始，倒推当前位置的前一个点位，并且删除去除倒推之后的剩余正点位
            foreach (Vector2 CalPoint in NowCal)
            {
                // Num counts points up to and including StartPointA, so RemoveRange keeps that
                // point. Unity's Vector2 == compares with a small tolerance. If no point matches,
                // Num equals the count and nothing is removed.
                Num++;
                if (CalPoint == StartPointA)
                {
                    break;
                }
            }
            NowCal.RemoveRange(Num, NowCal.Count - Num);


            //此时的点位，为需要行进的点，但是位置是反向的，所以要将List进行反向
            for (int i = NowCal.Count - 1; i >= 0; i--)
            {
                NowMovePoints.Add(NowCal[i]);
            }
        }
        //如果是要向前倒退
        else
        {
            // Target above the current map: the lists from map 0 up to MovePoint are joined.
            // Target 0 returns at once, with NowMovePoints already cleared and NowMovePoint
            // unchanged.
            switch (MovePoint)
            {
                case 0:
                    return;
                case 1:
                    NowCal.AddRange(MovePoints_0_1);
                    break;
                case 2:
                    NowCal.AddRange(MovePoints_0_1);
                    NowCal.AddRange(MovePoints_1_2);
                    break;
                case 3:
                    NowCal.AddRange(MovePoints_0_1);
                    NowCal.AddRange(MovePoints_1_2);
                    NowCal.AddRange(MovePoints_2_3);
                    break;
            }

            int Num = 0;
            //从头部开始，倒推当前位置的一个点位，并且删除起始点位置之前的结果
            foreach (Vector2 CalPoint in NowCal)
            {
                Num++;
                if (CalPoint == StartPointA)
                {
                    break;
                }
            }
            // Drops StartPointA and every point before it, so the path starts at the next
            // waypoint. If nothing matched, the whole list is removed and the car stays put.
            NowCal.RemoveRange(0, Num);

            NowMovePoints.AddRange(NowCal);
        }

        // Reached only when a path was built, so the next call compares against this new target.
        NowMovePoint = MovePoint;
    }


    /// <summary>
    /// 路点移动
    /// </summary>
    public void Cmd_CarUnitMove()
    {
        // SpeedRate rises every frame of travel, so later segments run faster. Example: with
        // SpeedRatePlusPerSec 0.5, after 2 s the car moves at 2 × MoveSpeed.
        SpeedRate += SpeedRatePlusPerSec * Time.deltaTime;
        //车已经移动至目标点位上之后，开始移动到下一个点位
        if (NowMoveDis >= MoveDis)
        {
            //当所有的点位移动完毕
            if(NowMovePoints.Count <= 0)
            {
                // Finishing the path hides UIMask, which is what lets Update react to later
                // NowPlayMap changes.
                UIMask.SetActive(false);
                StartMove = false;
                ChangePoint = false;

                CarUnit_Ani.Play("车_默认");
                if (EnterStatus.FirstEnter)
                {
                    // Clearing the first-entry flag makes every later visit use the instant jump.
                    EnterStatus.FirstEnter = false;
                }
                return;
            }
            else
            {
                // Each segment starts from the car's actual position rather than the previous
                // EndPos. Waypoints are consumed from the front of the list.
                StartPos = CarUnit.anchoredPosition;
                EndPos = NowMovePoints[0];
                NowMoveDis = 0;
                MoveDis = Vector2.Distance(StartPos, EndPos);

                NowMovePoints.RemoveAt(0);

                CarUnit_Ani.Play("车_移动动画");
            }
            
        }


        // NowMoveDis / MoveDis is the Lerp fraction. Vector2.Lerp clamps it to 1, so an overshoot
        // in one frame lands exactly on EndPos, and the next frame loads the following waypoint.
        NowMoveDis += MoveSpeed * SpeedRate * Time.deltaTime;
        CarUnit.anchoredPosition = Vector2.Lerp(StartPos, EndPos, NowMoveDis / MoveDis);
    }
    /// <summary>
    /// 路点移动_瞬间移动
    /// </summary>
    public void Cmd_CarUnitMove_Instance()
    {
        // The jump places the car on the final waypoint only. With an empty list, the car stays
        // where it is. ChangePoint is not touched.
        if (NowMovePoints.Count > 0)
        {
            CarUnit.anchoredPosition = NowMovePoints[NowMovePoints.Count - 1];

            NowMovePoints.Clear();
        }
        UIMask.SetActive(false);
        StartMove = false;
        CarUnit_Ani.Play("车_默认");
    }


    public void Cmd_MoveToTarget(int Point)
    {
        //判断当前点与各点位之间的最近距离
        float MinDis = Mathf.Infinity;
        for(int i = 0; i < 4; i++)
        {
            List<Vector2> MincalList = new List<Vector2>();
            switch (i)
            {
                case 0:
                    MincalList = MovePoints_0_1;
                    break;
                case 1:
                    MincalList = MovePoints_1_2;
                    break;
                case 2:
                    MincalList = MovePoints_2_3;
                    break;
                case 3:
                    MincalList = MovePoints_3_4;
                    break;
            }
           foreach(Vector2 MinPoint in MincalList)
            {
                if(Vector2.Distance(CarUnit.anchoredPosition, MinPoint) < MinDis)
                {
                    MinDis = Vector2.Distance(CarUnit.anchoredPosition, MinPoint);
                }
            }
        }
    }

}
