/*
 * Toggles scene objects on or off according to the effective level of one upgrade entry, applied a
 * single time in Start when a WorkShop_Manager instance exists; there is no refresh path, so later
 * level changes are not reflected.
 */
using System.Collections.Generic;
using UnityEngine;

public class LvUp_ObjectActive_WS : MonoBehaviour
{
    [Header("升级项关联部分————————————————")]
    [Tooltip("对应的升级项的ID")]
    public string CurrectLvUpInfoID;
    [Tooltip("对应的升级项")][HideInInspector]
    public LvUpInfo CurrectLvUpInfo;
    [Tooltip("升级延迟，等级结算时减去这个值")]
    public int LvUpDelay;

    [Header("输出按钮关联部分—————————————————")]
    [Tooltip("开启/关闭状态表")]
    public List<GameObjectActiveInfo> ObjActiveList;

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
            foreach (GameObjectActiveInfo info in ObjActiveList)
            {
                // Only entries whose level equals the effective level exactly are applied; e.g. at
                // level 2 with entries for 1 and 2, only the level-2 entry runs and other objects
                // keep their current state.
                if(info.CurrectLv == trueLv)
                {
                    info.CurrectUnit.SetActive(info.ActiveType);
                }
            }
        }
    }

    [System.Serializable]
    public class GameObjectActiveInfo
    {
        public int CurrectLv;
        public GameObject CurrectUnit;
        public bool ActiveType;
    }
}
