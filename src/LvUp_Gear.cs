/*
 * In Awake, instantiates one gear prefab under Gear_Grid, chosen by matching the effective upgrade
 * level against GearInfo.InfoLv. A second upgrade item, read by Extra_GearLvUp, only decides which
 * table is searched: any positive level there selects GrowGearList instead of GearList. Close
 * skips everything. No prefab is created when QuestData_Calculator is missing, the main upgrade is
 * not found, or no entry matches.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class LvUp_Gear : MonoBehaviour
{
    [Tooltip("关闭，不执行此脚本")]
    public bool Close;

    [Header("升级项关联部分————————————————")]
    [Tooltip("对应的升级项的ID")]
    public string CurrectLvUpInfoID;
    [Tooltip("对应的升级项")]
    [HideInInspector]
    public LvUpInfo CurrectLvUpInfo;
    [Tooltip("升级延迟，等级结算时减去这个值")]
    public int LvUpDelay;

    [Header("升级项关联部分————————————————")]
    [Tooltip("对应的升级项的ID")]
    public string CurrectLvUpInfoID_LvUp;
    [Tooltip("对应的升级项")]
    [HideInInspector]
    public LvUpInfo CurrectLvUpInfo_LvUp;
    [Tooltip("升级延迟，等级结算时减去这个值")]
    public int LvUpDelay_LvUp;

    [Header("升级项关联部分————————————————")]
    [Tooltip("设备与等级的关联表")]
    public List<GearInfo> GearList;
    [Tooltip("设备与等级的关联表")]
    public List<GearInfo> GrowGearList;
    public GameObject Gear_Grid;

    private void Awake()
    {
        if (Close)
            return;



        int FinalLevel = 0;

        if (QuestData_Calculator.Instance != null)
        {
            //尝试获得对应的升级项
            CurrectLvUpInfo = QuestData_Calculator.Instance.Cmd_ReturnCurrectLvUpInfo(CurrectLvUpInfoID);
            if (CurrectLvUpInfo == null)
            {
                Debug.LogWarning("未找到升级项" + CurrectLvUpInfoID);
                return;
            }

            FinalLevel = CurrectLvUpInfo.NowLv - LvUpDelay;
            if (FinalLevel < 0)
                FinalLevel = 0;


            //升级加载器械
            int ExtraGear = Extra_GearLvUp();


            List<GearInfo> Info = GearList;
            if (ExtraGear > 0)
            {
                Info = GrowGearList;
            }

            GearInfo FinalGear = null;

            foreach (GearInfo GearLv in Info)
            {
                // The first entry whose InfoLv equals the level wins, so later duplicates are
                // ignored. Level 0 can also match if the table has an entry for it.
                if (GearLv.InfoLv == FinalLevel)
                {
                    FinalGear = GearLv;
                    break;
                }
            }

            if (FinalGear != null)
            {
                GameObject Gear = Instantiate(FinalGear.CurrectPrefabGear, Gear_Grid.transform);
                // These two lines place the new gear at the grid's origin at unit scale, whatever
                // anchored position and scale the prefab carries.
                Gear.transform.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
                Gear.transform.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
            }
        }
    }



    public int Extra_GearLvUp()
    {
        // An empty ID means no second upgrade is configured. The method returns NowLv minus
        // LvUpDelay_LvUp, clamped at zero, and returns 0 when there is no second upgrade or it is
        // not found.
        if (CurrectLvUpInfoID_LvUp == "")
            return 0;

        //尝试获得对应的升级项
        CurrectLvUpInfo_LvUp = QuestData_Calculator.Instance.Cmd_ReturnCurrectLvUpInfo(CurrectLvUpInfoID_LvUp);
        if (CurrectLvUpInfo_LvUp == null)
        {
            Debug.LogWarning("未找到升级项" + CurrectLvUpInfoID_LvUp);
            return 0;
        }

        int FinalLevel = CurrectLvUpInfo_LvUp.NowLv - LvUpDelay_LvUp;
        if (FinalLevel < 0)
            FinalLevel = 0;


        return FinalLevel;
    }

}








[System.Serializable]
public class GearInfo
{
    [Tooltip("对应的等级")]
    public int InfoLv;
    public GameObject CurrectPrefabGear;
}
