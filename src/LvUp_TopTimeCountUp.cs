using UnityEngine;

/// <summary>
/// Adds the effective level to the player's peak-time count once in Start; nothing removes it, so
/// it only adds up across scenes if nothing else resets TopTimeCount.
/// </summary>
public class LvUp_TopTimeCountUp : MonoBehaviour
{

   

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






    // Start is called before the first frame update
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

            int NowLv = CurrectLvUpInfo.NowLv - LvUpDelay;
            if (NowLv < 0)
            {
                NowLv = 0;
            }

            // Each time this component starts, it adds again.
            PlayerDataManager.Instance.TopTimeCount += NowLv;

        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }


    

}
