/*
 * Raises the activation count of a linked output unit by a fixed amount per effective upgrade
 * level, applied once in Start when a WorkShop_Manager instance exists.
 */
using UnityEngine;

public class LvUp_OutCount_WS : MonoBehaviour
{
    [Header("升级项关联部分————————————————")]
    [Tooltip("对应的升级项的ID")]
    public string CurrectLvUpInfoID;
    [Tooltip("对应的升级项")][HideInInspector]
    public LvUpInfo CurrectLvUpInfo;
    [Tooltip("升级延迟，等级结算时减去这个值")]
    public int LvUpDelay;

    [Header("输出按钮关联部分—————————————————")]
    [Tooltip("对应的按钮")]
    public EventUnit_Transport_Out CurrectOut;
    [Tooltip("对应的激活次数")]
    public int CurrateCount;

    // Start is called before the first frame update
    void Start()
    {
        if (WorkShop_Manager.Instance != null)
        {
            CurrectLvUpInfo = QuestData_Calculator.Instance.Cmd_ReturnCurrectLvUpInfo(CurrectLvUpInfoID);
            if (CurrectLvUpInfo == null)
            {
                Debug.LogError("未找到升级项" + CurrectLvUpInfoID);
                return;
            }
            int trueLv = CurrectLvUpInfo.NowLv - LvUpDelay;
            if (trueLv < 0)
            {
                trueLv = 0;
            }
            // Additive on top of whatever ActiveCount already holds; e.g. CurrateCount 3 at level
            // 2 adds 6, and level 0 adds nothing.
            CurrectOut.ActiveCount += CurrateCount * trueLv;
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
