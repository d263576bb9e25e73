/*
 * Singleton upgrade unit that, at start, stores its upgrade level minus LvUpDelay, clamped at 0,
 * in Lv for other code to read through Instance. A missing calculator or an unknown ID leaves Lv
 * at its inspector value.
 */
using UnityEngine;

public class LvUp_TopTimeLine : LvUpUnit
{
    public static LvUp_TopTimeLine Instance;


    /// <summary>
    /// 对应的升级项名称
    /// </summary>
    [Header("升级项关联部分————————————————")]
    [Tooltip("对应的升级项的ID")]
    public string CurrectLvUpInfoID;

    /// <summary>
    /// 对应的升级项
    /// </summary>
    [Tooltip("对应的升级项")]
    [HideInInspector]
    public LvUpInfo CurrectLvUpInfo;

    /// <summary>
    /// 升级延迟
    /// </summary>
    [Tooltip("升级延迟，等级结算时减去这个值")]
    public int LvUpDelay;


    [Header("排队有序关联部分—————————————————")]

    /// <summary>
    /// 等级
    /// </summary>
    [Tooltip("是否启动")]
    public int Lv;




    private void Awake()
    {
        // A second instance removes only its own component.
        if (Instance != null)
        {
            Destroy(this);
        }
        else
        {
            Instance = this;
        }
    }


    void Start()
    {
        if (QuestData_Calculator.Instance != null)
        {
            CurrectLvUpInfo = QuestData_Calculator.Instance.Cmd_ReturnCurrectLvUpInfo(CurrectLvUpInfoID);
            if (CurrectLvUpInfo == null)
            {
                Debug.LogWarning("未找到升级项" + CurrectLvUpInfoID);
                return;
            }

            // For example, stored level 2 with delay 3 gives -1, which is clamped to 0, so Lv
            // reads 0.
            int NowLv = CurrectLvUpInfo.NowLv - LvUpDelay;
            if (NowLv < 0)
            {
                NowLv = 0;
            }

            Lv = NowLv;
        }

    }
}
