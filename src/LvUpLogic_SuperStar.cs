/*
 * Wraps the super-star item event as an upgradeable skill. Cmd_LvUpInfoConfirm sets the charges
 * from the count level and the extra time from the effect level. Cmd_LvUpInfoActive spends a
 * charge only while StarLogic is idle.
 */
using UnityEngine;

public class LvUpLogic_SuperStar : LvUpLogic
{
    [Tooltip("效果升级项ID")]
    public int LvUpID_Effect;
    [Tooltip("效果升级项")]
    public Mole_LvUpInfo LvUpInfo_Effect;

    [Tooltip("次数升级项ID")]
    public int LvUpID_Count;
    [Tooltip("次数升级项")]
    public Mole_LvUpInfo LvUpInfo_Count;


    public ItemEvent_SuperStar StarLogic;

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
        ActiveCount = BaseActiveCount + LvUpInfo_Count.NowLv;

        // Each effect level adds 20% of ActiveTime: an ActiveTime of 10 s at level 2 adds 4 s.
        StarLogic.ExtraTime = StarLogic.ActiveTime * 0.2f * LvUpInfo_Effect.NowLv;

    }

    public override void Cmd_LvUpInfoActive()
    {
        if (ActiveCount > 0 && StarLogic.Active == false)
        {
            StarLogic.Cmd_Active();
            ActiveCount--;
        }
    }

  
}
