/*
 * Clears the neighbouring lines once its guest raises CleanOtherGuest. After DelayTime runs out,
 * every other guest that has reached phase 1 or later is sent to phase 2. This covers the guest's
 * own line and the lines numbered one on either side. AfterTime then runs down, and the flag is
 * lowered.
 */
using UnityEngine;

public class GuestAction_MrsPuff : MonoBehaviour
{
    public GuestAction CurrectAction;

    [Tooltip("赶人的延迟时间")]
    public float DelayTime;
    public float AfterTime;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (CurrectAction.CleanOtherGuest)
        {
            //先创建倒数计时器
            if(DelayTime > 0)
            {
                DelayTime -= Time.deltaTime;
                //到点则执行
                if(DelayTime <= 0)
                {
                    // If this guest is in no line, CurrectLie stays -1, so lines numbered -2, -1
                    // and 0 are matched.
                    int CurrectLie = -1;
                    foreach (GuestLine line in PlayerDataManager.Instance.GuestLineList)
                    {
                        if (line.GuestList.Contains(CurrectAction))
                        {
                            CurrectLie = line.LineCount;
                            break;
                        }
                    }
                    foreach (GuestLine line in PlayerDataManager.Instance.GuestLineList)
                    {
                        if(line.LineCount == CurrectLie ||
                            line.LineCount == CurrectLie + 1||
                            line.LineCount == CurrectLie - 1)
                        {
                            foreach (GuestAction unit in line.GuestList)
                            {
                                //把这一列的所有角色直接赶走（除自己外）
                                if (unit != CurrectAction && unit.GuestPhase >= 1)
                                {
                                    unit.GetComponent<GuestAction>().GuestPhase = 2;
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                //再是后续的计时器
                AfterTime -= Time.deltaTime;
                if(AfterTime <= 0)
                {
                    //结束
                    CurrectAction.CleanOtherGuest = false;
                }
            }
        }
    }
}
