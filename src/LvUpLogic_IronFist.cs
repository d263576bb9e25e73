/*
 * Binds the iron-fist upgrade to its item event. Start fetches three upgrade records by ID from
 * the level-up manager singleton. Cmd_LvUpInfoConfirm reads the count record's level, so it needs
 * those records set first; it sets the charges and shows the progress unit only while this skill's
 * own record is selected. Cmd_LvUpInfoActive spends one charge each time it starts IronFistLogic.
 */
using System;
using UnityEngine;

public class LvUpLogic_IronFist : LvUpLogic
{
    [Tooltip("效果升级项ID")]
    public int LvUpID_Effect;
    [Tooltip("效果升级项")]
    public Mole_LvUpInfo LvUpInfo_Effect;

    [Tooltip("次数升级项ID")]
    public int LvUpID_Count;
    [Tooltip("次数升级项")]
    public Mole_LvUpInfo LvUpInfo_Count;


    public ItemEvent_IronFist IronFistLogic;

    [Tooltip("铁拳进度条组件")]
    public GameObject IronFistUnit;

    [Tooltip("铁拳进度条组件动画状态机")]
    public GameObject IronFistUnitAnimator;

    public WhackMole_EventManager EventManager;

    // Start is called before the first frame update
    void Start()
    {
        LvUpInfo = WhackMole_LvUpManager.Instance.Cmd_GetCurrectInfo(LvUpID);

        LvUpInfo_Effect = WhackMole_LvUpManager.Instance.Cmd_GetCurrectInfo(LvUpID_Effect);
        LvUpInfo_Count = WhackMole_LvUpManager.Instance.Cmd_GetCurrectInfo(LvUpID_Count);

    }

    public override void Cmd_LvUpInfoConfirm()
    {
        // Example: BaseActiveCount 1 with count level 2 gives 3 charges.
        ActiveCount = BaseActiveCount + LvUpInfo_Count.NowLv;
        

        IronFistUnit.SetActive(false);

        if (WhackMole_LvUpManager.Instance.NowSelectLvUp.Contains(this.LvUpInfo))
        {
            IronFistUnit.SetActive(true);
        }

    }

    public override void Cmd_LvUpInfoActive()
    {
        // A charge is spent only while the event is idle, so presses during an active fist do
        // nothing.
        if (ActiveCount > 0 && !IronFistLogic.Active)
        {
            IronFistLogic.Cmd_Active();
            ActiveCount--;
        }
    }



}
