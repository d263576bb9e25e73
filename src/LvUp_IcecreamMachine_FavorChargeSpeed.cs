/*
 * Applies an upgrade level, resolved at Start as NowLv minus LvUpDelay or as TestLv in Test mode
 * and clamped at zero, to two things: the IntervalSpeed of every OutEvents entry and the sprite of
 * every ChargerImage entry.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LvUp_IcecreamMachine_FavorChargeSpeed : MonoBehaviour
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


    [Tooltip("自动补充事件")]
    public List<EventUnit_Transport_Out> OutEvents;

    public bool Test;

    public int TestLv;

    public float BaseChargeSpeed;

    public float PlusChargeSpeedPerLv;

    [Tooltip("补充装置的图片元件")]
    public List<Image> ChargerImage;

    [Tooltip("对应等级补充装置的美术资源")]
    public List<Sprite> ChargerSprite;
    #endregion

    #region 函数
    // Start is called before the first frame update
    void Start()
    {
        //产品级代码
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

        // With BaseChargeSpeed 5 and PlusChargeSpeedPerLv -1, level 2 gives an interval of 3.
        float CurrectTime =this.BaseChargeSpeed + (this.PlusChargeSpeedPerLv * LvValue);

        foreach (EventUnit_Transport_Out OutEvents in this.OutEvents)
        {
            OutEvents.IntervalSpeed = CurrectTime;
        }

        foreach (Image Charger in ChargerImage)
        {
            // The level indexes ChargerSprite directly, so the list needs one sprite per level
            // starting at level 0; a level past its end throws and stops Start here, after the
            // intervals are already set.
            Charger.sprite = ChargerSprite[LvValue];
        }
    }
    #endregion
}
