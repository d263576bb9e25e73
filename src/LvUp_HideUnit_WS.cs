/*
 * Awake deactivates every listed object whose level entry equals the current upgrade level. It
 * then picks a meal ID from the active mode and, when a meal-specific unit exists for it, turns
 * off the normal units and shows that unit instead.
 */
using System.Collections.Generic;
using UnityEngine;

public class LvUp_HideUnit_WS : MonoBehaviour
{
    #region 升级项关联部分
    [Tooltip("对应的升级项的ID"), Header("升级项关联部分————————————————")]
    public string CurrectLvUpInfoID;
    [Tooltip("对应的升级项"), HideInInspector]
    public LvUpInfo CurrectLvUpInfo;
    [Tooltip("升级延迟，等级结算时减去这个值")]
    public int LvUpDelay;

    [System.Serializable]
    public class HideUnit
    {
        [Tooltip("对应的等级")]
        public int CurrectLv;
        [Tooltip("对应的物品")]
        public GameObject CurrectUnit;
    }

    [Tooltip("对应的隐藏的元件的列表"),Header("输出按钮关联部分—————————————————")]
    public List<HideUnit> HideUnitList;

    #endregion

    public List<GameObject> NormalUnit;
    public List<GameObject> SPBurgerUnit;

    private void Awake()
    {
        //初始化
        if (WorkShop_Manager.Instance != null)
        {
            CurrectLvUpInfo = QuestData_Calculator.Instance.Cmd_ReturnCurrectLvUpInfo(CurrectLvUpInfoID);
            //计算出对应等级
            int SureLv = 0;
            // A failed lookup does not return early here. The level then counts as 0, so entries
            // with CurrectLv 0 are still hidden.
            if (CurrectLvUpInfo != null)
            {
                SureLv = CurrectLvUpInfo.NowLv - LvUpDelay;
                if (SureLv < 0)
                {
                    SureLv = 0;
                }
            }

            foreach(HideUnit Unit in HideUnitList)
            {
                // Only an exact level match hides an entry, and every entry sharing that level is
                // hidden.
                if (Unit.CurrectLv ==SureLv)
                {
                    Unit.CurrectUnit.SetActive(false);
                }
            }
        }

        int MealID = 0;
        int ModeType = 0;
        // The mode checks run in order, so roguelike mode overrides the workshop, and quest data
        // is the fallback.
        if (WorkShop_Manager.Instance != null && WorkShop_Manager.Instance.Active)
        {
            ModeType = 1;
        }
        if (RogueMode_DataTransmitter.Instance.RogueMode_Active)
        {
            ModeType = 2;
        }

        // Each source's first meal ID is used, so the chosen list needs at least one element.
        switch (ModeType)
        {
            case 0:
                MealID = QuestData_Calculator.Instance.MealIDList[0];
                break;
            case 1:
                MealID = WorkShop_Manager.Instance.MealIDList[0];
                break;
            case 2:
                MealID = RogueMode_DataTransmitter.Instance.MealIDList[0];
                break;
        }

        // The meal ID is used directly as an index. With MealID 2 and three non-null slots, the
        // normal units turn off and slot 2 turns on. An out-of-range ID or an empty slot changes
        // nothing.
        if (SPBurgerUnit.Count > MealID && SPBurgerUnit[MealID] != null)
        {
            foreach (GameObject Unit in NormalUnit)
            {
                Unit.SetActive(false);
            }
            SPBurgerUnit[MealID].SetActive(true);
        }
    }
}
