/*
 * Links the listed recharge units once the upgrade level, resolved at Start from NowLv minus
 * LvUpDelay or from TestLv, is above zero. While Active, Update waits out a 0.2 second delay and
 * then, every frame, starts all idle units as soon as any one of them is active, setting
 * ComboCharge so this happens once per round. ComboCharge clears only when no unit is active, so
 * the next linked start waits until every unit has finished.
 */
using System.Collections.Generic;
using UnityEngine;

public class LvUp_IcecreamMachine_FavorChargeConnect : MonoBehaviour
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


    [Tooltip("测试模式")]
    public bool Test;

    [Tooltip("测试等级")]
    public int TestLv;

    [Tooltip("处于触发状态")]
    public bool Active;

    [Tooltip("当前等级")]
    public int NowLv;

    [Tooltip("调味料补充")]
    public List<EventUnit_Favor_Recharge> RechargeList;

    public bool ComboCharge;

    [Tooltip("延迟计时器")]
    float DelayTimer;
    #endregion

    #region 函数
    // Start is called before the first frame update
    void Start()
    {
        int LvValue = 0;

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

        // Level 0 leaves Active false, so Update does nothing and each recharge unit runs on its
        // own.
        if (LvValue > 0)
        {
            Active = true;
            NowLv = LvValue;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (Active == true)
        {
            DelayTimer += Time.deltaTime;

            // DelayTimer is never reset, so this is a one-off start-up delay, not a 0.2 second
            // interval.
            if (DelayTimer>0.2f)
            {
                if (ComboCharge==false)
                {
                    foreach (EventUnit_Favor_Recharge Recharge in RechargeList)
                    {
                        if (Recharge.active == true)
                        {
                            ComboCharge = true;
                            break;
                        }
                    }

                    // The idle units are activated in the same frame the first active one is seen.
                    if (ComboCharge==true)
                    {
                        foreach (EventUnit_Favor_Recharge Recharge in RechargeList)
                        {
                            if (Recharge.active == false)
                            {
                                Recharge.Cmd_Recharge_Active();
                            }
                        }
                    }

                }
                else
                {
                    // Stop stays true only if every unit is inactive; that ends the round and
                    // rearms the check above.
                    bool Stop = true;
                    foreach (EventUnit_Favor_Recharge Recharge in RechargeList)
                    {
                        if (Recharge.active == true)
                        {
                            Stop = false;
                            break;
                        }
                    }

                    if (Stop==true)
                    {
                        ComboCharge = false;
                    }
                }
            }
        }
    }
    #endregion
}
