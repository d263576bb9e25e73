/*
 * Drives a guest's patience bar and tip marker from its phase, timer and TopLineActive flag. In
 * phase 1 it shows the fill and colour, plus the tip marker while TipStatus is 0. Phase 6 hides
 * the marker but keeps updating the bar. Other phases hide the bar.
 */
using UnityEngine;
using UnityEngine.UI;

public class IceGuestAction_UI_Timer : MonoBehaviour
{
    public IceGuestAction Owner;
    [Tooltip("倒计时元件")] public GameObject KeepTimeUnit;
    [Tooltip("持续时间显示")] public Image KeepTime_Show;
    [Tooltip("标准颜色_红")] public Color BaseColor_R;
    [Tooltip("标准颜色_绿")] public Color BaseColor_G;
    [Tooltip("小费阶段标志")] public Image TipMark;
    public Animator BarAni;
    // Start is called before the first frame update
    void Start()
    {
        // Falls back to the nearest IceGuestAction on this object or its parents when none is
        // assigned in the inspector.
        if(Owner == null){ Owner = GetComponentInParent<IceGuestAction>(); }
    }

    // Update is called once per frame
    void Update()
    {
        switch(Owner.GuestPhase){
            case 1:
            if(Owner.TopLineActive){
                KeepTimeUnit.SetActive(true);
                // For example, with Timer 3 and KeepTime 12, the bar is a quarter full and a
                // quarter of the way from green to red. Color.Lerp clamps its ratio to 0 to 1.
                KeepTime_Show.fillAmount = Owner.Timer/Owner.KeepTime;
                KeepTime_Show.color = Color.Lerp(BaseColor_G,BaseColor_R,Owner.Timer/Owner.KeepTime);
                // The tip marker shows only while TipStatus is 0.
                if(Owner.TipStatus == 0){
                    TipMark.enabled = true;
                }else{
                    TipMark.enabled = false;
                }
            }else{
                KeepTimeUnit.SetActive(false);
            }
            break;
            // When the guest is not on the top line in phase 6, the bar is left in whatever state
            // it had before.
            case 6:
            TipMark.enabled = false;
            if(Owner.TopLineActive){
                KeepTimeUnit.SetActive(true);
                KeepTime_Show.fillAmount = Owner.Timer/Owner.KeepTime;
                KeepTime_Show.color = Color.Lerp(BaseColor_G,BaseColor_R,Owner.Timer/Owner.KeepTime);
            }
            break;
            default:
            KeepTimeUnit.SetActive(false);
            break;
        }
    }
}
