/*
 * Each charge subtracts UpTime from Manager.QuestTimer. The number of charges is BaseActiveCount
 * plus the count record's level, set on confirm.
 */
using UnityEngine;

public class LvUpLogic_TimeUpButton : LvUpLogic
{
    [Tooltip("次数升级项ID")]
    public int LvUpID_Count;
    [Tooltip("次数升级项")]
    public Mole_LvUpInfo LvUpInfo_Count;

    public WhackMole_Manager Manager;

    public float UpTime;

    // Start is called before the first frame update
    void Start()
    {
        LvUpInfo = WhackMole_LvUpManager.Instance.Cmd_GetCurrectInfo(LvUpID);

        LvUpInfo_Count = WhackMole_LvUpManager.Instance.Cmd_GetCurrectInfo(LvUpID_Count);

    }

    public override void Cmd_LvUpInfoConfirm()
    {
        ActiveCount = BaseActiveCount + LvUpInfo_Count.NowLv;
      
    }

    public override void Cmd_LvUpInfoActive()
    {
        // There is no active-state check, so presses stack. With UpTime 5, three presses lower
        // QuestTimer by 15 and spend three charges.
        if (ActiveCount > 0)
        {
            Manager.QuestTimer -= UpTime;
            ActiveCount--;
        }
    }



}
