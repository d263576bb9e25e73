using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Singleton holding the endless (rogue) mode data: the level and score records it plays with, the
/// reached layer, and which scene each layer range uses. Extra copies destroy only this component.
/// </summary>
public class QuestData_RogueCalculator : MonoBehaviour
{
    [Tooltip("单例化无尽模式计算器")]
    public static QuestData_RogueCalculator Instance;

    [Header("无尽模式数据——————————————————————————")]
    [Tooltip("无尽模式的关卡数据")]
    public QuestData InfinityQuestData;
    [Tooltip("无尽模式的分数数据")]
    public ScoreInfo InfinityScoreData;
    [Tooltip("无尽模式的层数记录")]
    public InfinityScoreInfo infinityScore;
    [Tooltip("各层数区间对应的场景")]
    public List<RogueType> RogueTypeData;

    private void Awake()
    {
        if (Instance != null)
        {
            Destroy(this);
            return;
        }
        Instance = this;
        DontDestroyOnLoad(gameObject);//管理器跨场景保留
    }

    //无尽模式的层数记录
    [Serializable]
    public class InfinityScoreInfo
    {
        [Tooltip("当前层数")]
        public int Layer;
    }
}
