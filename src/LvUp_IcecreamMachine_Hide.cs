/*
 * Seals part of the ice-cream machine until its upgrade level, resolved at Start as NowLv minus
 * LvUpDelay or as TestLv in Test mode and clamped at zero, is above zero. The level decides
 * whether HideMask shows and which of the first four IceInventory entries are usable.
 */
using System.Collections.Generic;
using UnityEngine;

public class LvUp_IcecreamMachine_Hide : MonoBehaviour
{
    #region 变量
    [Header("升级项关联部分————————————————")]

    [Tooltip("对应的升级项的ID")]
    public string CurrectLvUpInfoID;

    [Tooltip("对应的升级项")]
    [HideInInspector]
    public LvUpInfo CurrectLvUpInfo;

    [Tooltip("升级延迟，等级结算时减去这个值")]
    public int LvUpDelay;

    [Header("升级项关联部分————————————————")]


    [Tooltip("封印元件")]
    public GameObject HideMask;

    [Tooltip("冰淇淋机存储台对应的仓库")]
    public List<EventUnit_Inventory> IceInventory;


    public bool Test ;

    public int TestLv;
    #endregion

    #region 函数
    // Start is called before the first frame update
    void Start()
    {
        int LvValue = 0;
        

        #region 解析逻辑无影响

        if (QuestData_Calculator.Instance != null)
        {
            CurrectLvUpInfo = QuestData_Calculator.Instance.Cmd_ReturnCurrectLvUpInfo(CurrectLvUpInfoID);

            if (CurrectLvUpInfo != null)
            {
                LvValue = CurrectLvUpInfo.NowLv - LvUpDelay;

                if (LvValue < 0)
                {
                    LvValue = 0;
                }
            }


        }

        if (this.Test)
        {
            LvValue = TestLv;

            if (LvValue < 0)
            {
                LvValue = 0;
            }
        }
        #endregion
        // Clamping means the level cannot be negative, so this branch is taken exactly at level 0;
        // it shows the mask and blocks entries 0 and 2 while 1 and 3 stay usable.
        if (LvValue <= 0)
        {
            HideMask.SetActive(true);
            IceInventory[0].UnableUse = true;
            IceInventory[1].UnableUse = false;
            IceInventory[2].UnableUse = true;
            IceInventory[3].UnableUse = false;
        }
        else
        {
            // Any positive level unlocks all four; the list must hold at least four entries for
            // either branch.
            HideMask.SetActive(false);
            IceInventory[0].UnableUse = false;
            IceInventory[1].UnableUse = false;
            IceInventory[2].UnableUse = false;
            IceInventory[3].UnableUse = false;
        }


    }
    #endregion
}
