using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Map chooser on the map screen. Map 0 is always open; map i opens once every level of map i-1 in
/// the current play mode has at least 2 points. Picking an open map sets NowPlayMap, which the car
/// follows, and rebuilds the level grid.
/// </summary>
public class MapSelect_Manager : MonoBehaviour
{
    [Tooltip("地图点位按钮列表，序号即地图ID")]
    public List<MapButtonInfo> MapButtons;
    [Tooltip("引用地图小车移动")]
    public UIEffect_MapScene_CarMove CarMove;
    [Tooltip("首次刷新")]
    public bool FirstRefresh;

    void Start()
    {
        Cmd_MapUnlockConfirm();
    }

    void Update()
    {
        // The car's first move is started on the first frame, after every Start (the car's Start
        // reads NowPlayMap) has run.
        if (!FirstRefresh)
        {
            FirstRefresh = true;
            CarMove.Cmd_MoveRateConfirm(QuestData_Calculator.Instance.NowPlayMode);
        }
    }

    /// <summary>
    /// Recomputes the map locks for the current play mode and rebuilds the level grid.
    /// </summary>
    public void Cmd_RefreshMapStatus()
    {
        Cmd_MapUnlockConfirm();
        QuestData_IconCreator.Instance.Cmd_QuestIconCreat();
    }

    public void Cmd_MapUnlockConfirm()
    {
        for (int i = 0; i < MapButtons.Count; i++)
        {
            MapButtons[i].MapUnlock = true;
            if (i > 0)
            {
                // A map stays locked behind a locked map, or behind a map with a level under 2 points.
                if (!MapButtons[i - 1].MapUnlock)
                {
                    MapButtons[i].MapUnlock = false;
                }
                else
                {
                    foreach (QuestData qd in QuestData_Calculator.Instance.AllQuestData)
                    {
                        if (qd.MapMode == i - 1 && qd.PlayMode == QuestData_Calculator.Instance.NowPlayMode)
                        {
                            ScoreInfo Score = QuestData_Calculator.Instance.Cmd_FindCurrectScore(qd.TrueQuestNum);
                            if (Score == null || Score.Score < 2)
                            {
                                MapButtons[i].MapUnlock = false;
                                break;
                            }
                        }
                    }
                }
            }
            MapButtons[i].LockMark.enabled = !MapButtons[i].MapUnlock;
        }
    }

    /// <summary>
    /// A map point's button. Locked maps and the map already chosen are ignored.
    /// </summary>
    public void Cmd_ButtonDown_SelectMap(int MapID)
    {
        if (MapButtons[MapID].MapUnlock && QuestData_Calculator.Instance.NowPlayMap != MapID)
        {
            QuestData_Calculator.Instance.NowPlayMap = MapID;
            QuestData_IconCreator.Instance.Cmd_QuestIconCreat();
        }
    }

    //地图点位信息
    [Serializable]
    public class MapButtonInfo
    {
        [Tooltip("此地图是否已解锁")]
        public bool MapUnlock;
        [Tooltip("未解锁的标志")]
        public Image LockMark;
    }
}
