/*
 * Adds extra activations to an output button once at Start, scaled by an upgrade level.
 */
using UnityEngine;

public class LvUp_OutCount : MonoBehaviour
{
    [Header("升级项关联部分————————————————")]
    [Tooltip("对应的升级项的ID")]
    public string CurrectLvUpInfoID;

    [Tooltip("对应的升级项")]
    [HideInInspector]
    public LvUpInfo CurrectLvUpInfo;

    [Tooltip("升级延迟，等级结算时减去这个值")]
    public int LvUpDelay;

    [Header("输出按钮关联部分—————————————————")]
    [Tooltip("对应的按钮")]
    public EventUnit_Transport_Out CurrectOut;

    [Tooltip("对应的激活次数")]
    public int CurrateCount;

    void Start()
    {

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
                int ActiveLv = CurrectLvUpInfo.NowLv - LvUpDelay;

                if (ActiveLv < 0)
                {
                    ActiveLv = 0;
                }

                // Grows linearly on top of the configured count: CurrateCount 2 at effective level
                // 3 adds 6. At level 0, or with no upgrade entry, ActiveCount is unchanged.
                CurrectOut.ActiveCount = CurrectOut.ActiveCount + CurrateCount * ActiveLv;
            }
        }

    }

    void Update()
    {

    }
}
