/*
 * In Awake, points the linked EventUnit_Transport_Out's SerializationCount at the list configured
 * for the effective upgrade level (level minus LvUpDelay, floored at 0). Doing this in Awake puts
 * the change ahead of Start-time code on objects loaded with the scene.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

//升级技能：生成序列的快照
public class LvUp_Serialization : MonoBehaviour
{
    [Header("升级项关联部分————————————————")]
    [Tooltip("对应的升级项的ID")]
    public string CurrectLvUpInfoID;
    [Tooltip("对应的升级项"), HideInInspector]
    public LvUpInfo CurrectLvUpInfo;
    [Tooltip("升级延迟，等级结算时减去这个值")]
    public int LvUpDelay;
    [Tooltip("对应的输出事件")]
    public EventUnit_Transport_Out CurrectOut;
    public List<ChangeInfo> ChangeInfoList;

    void Awake()
    {
        if (QuestData_Calculator.Instance != null)
        {
            CurrectLvUpInfo = QuestData_Calculator.Instance.Cmd_ReturnCurrectLvUpInfo(CurrectLvUpInfoID);
            if (CurrectLvUpInfo == null)
            {
                Debug.LogWarning("未找到升级项" + CurrectLvUpInfoID);                
            }
            else
            {
                int TrueLv = CurrectLvUpInfo.NowLv - LvUpDelay;
                if (TrueLv < 0)
                {
                    TrueLv = 0;
                }
                // This test uses the raw NowLv, not TrueLv. With NowLv 0 nothing changes. With
                // NowLv 2 and LvUpDelay 2, TrueLv is 0, and a Lv 0 entry still applies.
                if (CurrectLvUpInfo.NowLv > 0)
                {
                    foreach (ChangeInfo ItemInfo in ChangeInfoList)
                    {
                        if (ItemInfo.Lv == TrueLv)
                        {
                            // The List reference is assigned, so the output event and this
                            // ChangeInfo share one list. The first entry with a matching Lv wins.
                            CurrectOut.SerializationCount = ItemInfo.Count;
                            return;
                        }
                    }
                }
            }
        }
    }

    // Start is called before the first frame update
    void Start()
    {
    }
    // Update is called once per frame
    void Update()
    {
    }
}

/// <summary>
/// One level-to-sequence rule; Count is the list handed to the output event's SerializationCount.
/// </summary>
[Serializable]
public class ChangeInfo
{
    [Tooltip("对应的等级")]
    public int Lv;
    [Tooltip("对应的序列")]
    public List<int> Count;
}
