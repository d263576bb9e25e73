/*
 * Applies an upgrade level in Awake by deactivating listed objects, then swaps the normal objects
 * for a special one picked by the first meal ID. Both steps run once, before any Start.
 */
using System.Collections.Generic;
using UnityEngine;

public class LvUp_HideUnit : MonoBehaviour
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
    [Tooltip("对应的隐藏的元件的列表")]
    public List<HideUnit> HideUnitList;

    [System.Serializable]
    public class HideUnit
    {
        [Tooltip("对应的等级")]
        public int CurrectLv;

        [Tooltip("对应的物品")]
        public GameObject CurrectUnit;
    }

    public List<GameObject> NormalUnit;

    public List<GameObject> SPBurgerUnit;

    private void Awake()
    {
        if (QuestData_Calculator.Instance != null)
        {
            CurrectLvUpInfo = QuestData_Calculator.Instance.Cmd_ReturnCurrectLvUpInfo(CurrectLvUpInfoID);

            // With no upgrade entry, the error is logged and level 0 is used, so entries with
            // CurrectLv 0 are still hidden.
            int ActiveLv = 0;

            if (CurrectLvUpInfo == null)
            {
                Debug.LogError("未找到升级项" + CurrectLvUpInfoID);
            }
            else
            {
                ActiveLv = CurrectLvUpInfo.NowLv - LvUpDelay;

                if (ActiveLv < 0)
                {
                    ActiveLv = 0;
                }
            }

            foreach (HideUnit X in HideUnitList)
            {
                // Only an exact level match hides an object. With NowLv 3 and LvUpDelay 1, only
                // entries with CurrectLv 2 are hidden, not those for 1.
                if (X.CurrectLv == ActiveLv)
                {
                    X.CurrectUnit.SetActive(false);
                }
            }

        }

        // The first meal ID is used as an index into SPBurgerUnit. This step is skipped when the
        // calculator instance is absent.
        if(QuestData_Calculator.Instance != null && SPBurgerUnit.Count > QuestData_Calculator.Instance.MealIDList[0] && SPBurgerUnit[QuestData_Calculator.Instance.MealIDList[0]] != null)
        {
            // Every NormalUnit is turned off before the chosen special unit is turned on;
            // MealIDList must hold at least one entry for this check.
            foreach(GameObject X in NormalUnit)
            {
                X.SetActive(false);
            }

            SPBurgerUnit[QuestData_Calculator.Instance.MealIDList[0]].SetActive(true);
        }
    }
}
