/*
 * Places one gear prefab under Gear_Grid, chosen by matching the upgrade level against a level
 * table. A second, optional upgrade read by Extra_GearLvUp only decides which table is searched:
 * GrowGearList when its level is above zero, otherwise GearList. Awake instantiates without
 * clearing Gear_Grid, while Cmd_RefreshLvUpInfo destroys the existing children before
 * instantiating. Close stops both.
 */
using System.Collections.Generic;
using UnityEngine;

public class LvUp_Gear_WS : LvUpUnit
{
    [Tooltip("关闭，不执行此脚本")]
    public bool Close;

    #region 升级项关联部分
    [Tooltip("对应的升级项的ID"), Header("升级项关联部分————————————————")]
    public string CurrectLvUpInfoID;
    [Tooltip("对应的升级项"), HideInInspector]
    public LvUpInfo CurrectLvUpInfo;
    [Tooltip("升级延迟，等级结算时减去这个值")]
    public int LvUpDelay;
    #endregion

    #region 升级项关联部分
    [Tooltip("对应的升级项的ID"), Header("升级项关联部分————————————————")]
    public string CurrectLvUpInfoID_LvUp;
    [Tooltip("对应的升级项"), HideInInspector]
    public LvUpInfo CurrectLvUpInfo_LvUp;
    [Tooltip("升级延迟，等级结算时减去这个值")]
    public int LvUpDelay_LvUp;
    #endregion

    #region 其他内容
    [Tooltip("设备与等级的关联表"), Header("升级项关联部分————————————————")]
    public List<GearInfo> GearList;
    [Tooltip("设备与等级的关联表")]
    public List<GearInfo> GrowGearList;
    public GameObject Gear_Grid;
    #endregion

    private void Awake()
    {
        // Close is checked before anything else, so a closed component never looks up levels or
        // spawns anything.
        if (Close ==true)
        {
            return;
        }
        //初始化
        int SureLv = 0;
        if (WorkShop_Manager.Instance != null)
        {
            CurrectLvUpInfo = QuestData_Calculator.Instance.Cmd_ReturnCurrectLvUpInfo(CurrectLvUpInfoID);
            if (CurrectLvUpInfo == null)
            {
                return;
            }

            //计算出对应等级
            SureLv = CurrectLvUpInfo.NowLv - LvUpDelay;
            if (SureLv < 0)
            {
                SureLv = 0;
            }

            //是否额外升级
            int ExtraLv = Extra_GearLvUp();

            // The extra level chooses the table but is not added to SureLv. For example, main
            // level 2 with extra level 1 uses the GrowGearList entry whose InfoLv is 2.
            List<GearInfo> CheckList = GearList;
            if (ExtraLv > 0)
            {
                CheckList = GrowGearList;
            }

            //找到对应的Lv关联表
            GearInfo CurrectInfo = null;
            // The first entry whose InfoLv equals the level wins. With no match, nothing is
            // spawned.
            foreach (GearInfo Unit in CheckList)
            {
                if (Unit.InfoLv == SureLv)
                {
                    CurrectInfo = Unit;
                    break;
                }
            }
            if (CurrectInfo != null)
            {
                //生成正确的
                GameObject NewGear = Instantiate(CurrectInfo.CurrectPrefabGear, Gear_Grid.transform);
                // Position and scale are reset so the instance sits at the grid origin at unit
                // scale, whatever the prefab carries.
                NewGear.transform.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
                NewGear.transform.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
            }
        }
    }

    /// <summary>
    /// 判断是否有一级额外升级
    /// </summary>
    public int Extra_GearLvUp()
    {
        // An empty ID means there is no second upgrade, and it returns 0 so GearList is used. A
        // failed lookup below is treated the same way.
        if (CurrectLvUpInfoID_LvUp == "")
        {
            return 0;
        }
        CurrectLvUpInfo_LvUp = QuestData_Calculator.Instance.Cmd_ReturnCurrectLvUpInfo(CurrectLvUpInfoID_LvUp);
        if (CurrectLvUpInfo_LvUp == null)
        {
            return 0;
        }
        //计算出对应等级
        int SureLv = CurrectLvUpInfo_LvUp.NowLv - LvUpDelay_LvUp;
        if (SureLv < 0)
        {
            SureLv = 0;
        }
        // Returns the clamped level, which is 0 whenever the delay covers the current level.
        return SureLv;
    }

    public override void Cmd_RefreshLvUpInfo()
    {
        if (Close == true)
        {
            return;
        }
        //初始化
        int SureLv = 0;
        if (WorkShop_Manager.Instance != null)
        {
            CurrectLvUpInfo = QuestData_Calculator.Instance.Cmd_ReturnCurrectLvUpInfo(CurrectLvUpInfoID);
            if (CurrectLvUpInfo == null)
            {
                return;
            }

            //计算出对应等级
            SureLv = CurrectLvUpInfo.NowLv - LvUpDelay;
            if (SureLv < 0)
            {
                SureLv = 0;
            }

            //是否额外升级
            int ExtraLv = Extra_GearLvUp();

            List<GearInfo> CheckList = GearList;
            if (ExtraLv > 0)
            {
                CheckList = GrowGearList;
            }

            //找到对应的Lv关联表
            GearInfo CurrectInfo = null;
            foreach (GearInfo Unit in CheckList)
            {
                if (Unit.InfoLv == SureLv)
                {
                    CurrectInfo = Unit;
                    break;
                }
            }
            // Old children are removed only when a matching entry exists, so an unmatched level
            // keeps the current gear on screen.
            if (CurrectInfo != null)
            {
                //销毁子物体
                for ( int Line = this.Gear_Grid.transform.childCount - 1; Line >= 0;Line --)
                {
                    // The loop walks from the last index down. Unity defers Destroy to the end of
                    // the frame, so the old children still exist during this frame next to the new
                    // one.
                    Destroy( this.Gear_Grid.transform.GetChild(Line).gameObject);
                }

                //生成正确的
                GameObject NewGear = Instantiate(CurrectInfo.CurrectPrefabGear, Gear_Grid.transform);
                NewGear.transform.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
                NewGear.transform.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
            }
        }
    }
}
