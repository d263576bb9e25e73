/*
 * Runs a tutorial as a list of steps and pauses the game with Time.timeScale = 0 while a step's
 * panel is shown. Start resolves each step's premise events from EventCenter and shows step 0 at
 * once. The panel must then call Cmd_TeachMode with its own index to hide itself, mark the step
 * done and resume time. While no step is showing, Update calls Cmd_EventConfirm every frame to
 * open the first pending step whose condition holds, until all steps are done.
 */
using System.Collections.Generic;
using UnityEngine;

public class InfinityMode_Teach : MonoBehaviour
{
    private bool TeachActive;
    private bool NowTeaching;
    public List<TeachEventInfo> TeachEventInfoList;
    void Awake()
    {
        // Set in Awake, so Start and Update see the tutorial as enabled before any step has run.
        TeachActive = true;
    }
    // Start is called before the first frame update
    void Start()
    {
        if (TeachActive == true)
        {
            foreach (TeachEventInfo NowInfo in TeachEventInfoList)
            {
                foreach(PremiseEventInfo Info in NowInfo.CurrectEvent)
                {
                    Info.PremiseEvent = EventCenter.Instance.Cmd_ReturnCurrectEvent(Info.PremiseEventID);
                }
            }
            NowTeaching = true;
            // Step 0 is shown without checking its condition and is not marked done until
            // Cmd_TeachMode(0) is called. Meanwhile NowTeaching stops Update from opening other
            // steps.
            TeachEventInfoList[0].CurrectUnit.SetActive(true);
            Time.timeScale = 0;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (TeachActive == true && NowTeaching != true)
        {
            Cmd_EventConfirm();
        }
    }

    //传一个教程阶段，这个促发元件不再生效，下个事件作为判定基础，已完成的教程不做判定
    public void Cmd_TeachMode(int TeachPhase)
    {
        TeachEventInfoList[TeachPhase].BeenActived = true;
        TeachEventInfoList[TeachPhase].CurrectUnit.SetActive(false);
        Time.timeScale = 1;
        NowTeaching = false;
    }

    //自动判断当前有没有未完成的引导，有的话就让它开启
    public void Cmd_EventConfirm()
    {
        bool TeachFinish = true;
        // Steps are checked in list order, and each call opens only the first pending step whose
        // condition holds.
        foreach (TeachEventInfo NowInfo in TeachEventInfoList)
        {
            if(NowInfo.BeenActived != true)
            {
                TeachFinish = false;
                bool EventBeenFound = false;
                switch (NowInfo.ConfirmType)
                {
                    case 0:
                        // One premise matching its wanted status is enough; an empty list never
                        // triggers.
                        EventBeenFound = false;
                        foreach(PremiseEventInfo Info in NowInfo.CurrectEvent)
                        {
                            if (Info.PremiseEvent.Active == Info.PremiseEventStatus)
                            {
                                EventBeenFound = true;
                                break;
                            }
                        }
                        break;
                    case 1:
                        // All premises must match; an empty list triggers at once.
                        EventBeenFound = true;
                        foreach(PremiseEventInfo Info in NowInfo.CurrectEvent)
                        {
                            if (Info.PremiseEvent.Active != Info.PremiseEventStatus)
                            {
                                EventBeenFound = false;
                                break;
                            }
                        }
                        break;
                    case 2:
                        // Triggers only after every other step is done, for example as a closing
                        // step.
                        EventBeenFound = true;
                        foreach (TeachEventInfo TempInfo in TeachEventInfoList)
                        {
                            if (TempInfo != NowInfo && TempInfo.BeenActived != true)
                            {
                                EventBeenFound = false;
                                break;
                            }
                        }
                        break;
                }
                if (EventBeenFound == true)
                {
                    NowInfo.CurrectUnit.SetActive(true);
                    NowTeaching = true;
                    Time.timeScale = 0;
                    break;
                }
            }
        }
        // Any pending step, whether triggered or not, keeps TeachActive true. Once all steps are
        // done, Update stops checking.
        if(TeachFinish == true)
        {
            TeachActive = false;
        }
    }
}
[System.Serializable]
public class TeachEventInfo
{
    [Tooltip("对应的事件")]
    public List<PremiseEventInfo> CurrectEvent;
    /// <summary>
    /// Values other than 0, 1 and 2 never trigger the step.
    /// </summary>
    [Tooltip("确认方式。0：任意一个满足   1：全部满足  2:完成所有教程")]
    public int ConfirmType;
    [Tooltip("对应的元件")]
    public GameObject CurrectUnit;
    [Tooltip("是否已经触发过")]
    public bool BeenActived;
}
