/*
 * Runs a delayed clear-out for one guest while its CleanOtherGuest flag is set. DelayTime counts
 * down first; on the frame it reaches zero, other guests in this guest's queue line and the two
 * neighbouring lines are sent to phase 2. AfterTime then counts down, and the flag is cleared when
 * it runs out.
 */
using UnityEngine;

public class IceGuestAction_MrsPuff : MonoBehaviour
{
    public IceGuestAction CurrectAction;
    [Tooltip("赶人的延迟时间")] public float DelayTime;
    public float AfterTime;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if(CurrectAction.CleanOtherGuest){
            if(DelayTime>0){
                DelayTime -= Time.deltaTime;
                if(DelayTime <= 0){
                    // Stays -1 only when no queue line lists this guest; otherwise the first line
                    // whose GuestList contains it sets the target.
                    int GuestLineTarget = -1;
                    foreach (var item in IcePlayerDataManager.Instance.GuestLineList)
                    {
                        if(item.GuestList.Contains(CurrectAction)){
                            GuestLineTarget = item.LineCount;
                            break;
                        }
                    }
                    foreach (var item in IcePlayerDataManager.Instance.GuestLineList)
                    {
                        if(item.LineCount == GuestLineTarget|| item.LineCount ==GuestLineTarget+1  || item.LineCount ==GuestLineTarget-1 ){
                            foreach (var item1 in item.GuestList)
                            {
                                if(item1 != CurrectAction && item1.GuestPhase >= 1){
                                    item1.GuestPhase=2;
                                }
                            }
                        }
                    }
                }
            }else{
                // Reached only after DelayTime is at or below zero, so the sweep above runs on one
                // frame and this countdown takes over from the next.
                AfterTime -= Time.deltaTime;
                if(AfterTime <=0){
                    CurrectAction.CleanOtherGuest = false;
                }
            }
        }
    }
}
