/*
 * Turns scene objects on or off once at Start to match an upgrade level.
 */
using System.Collections.Generic;
using UnityEngine;

public class LvUp_ObjectActive : MonoBehaviour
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
    [Tooltip("开启/关闭状态表")]
    public List<GameObjectActiveInfo> ObjActiveList;

    [System.Serializable]
    public class GameObjectActiveInfo
    {
        public int CurrectLv;
        public GameObject CurrectUnit;
        public bool ActiveType;
    }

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
            
                // Only entries whose CurrectLv equals the effective level apply, each setting its
                // object to ActiveType. If several entries for one level name the same object, the
                // last in the list wins. Example: NowLv 2 and LvUpDelay 0 apply only the level-2
                // entries.
                foreach (GameObjectActiveInfo x in ObjActiveList)
                {
                    if(ActiveLv == x.CurrectLv)
                    {
                        x.CurrectUnit.SetActive(x.ActiveType);
                    }
                }
            }
        }

    }
}
