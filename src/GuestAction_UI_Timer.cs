/*
 * Each frame this reads the owning guest's phase, TopLineActive flag, Timer and KeepTime, and
 * shows or hides the patience bar to match. The bar is visible only in phases 1 and 6 while
 * TopLineActive is true, and it is filled and tinted from green toward red by the ratio Timer /
 * KeepTime.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 客人头顶的耐心条：由客人的阶段、计时器和是否在前台每帧刷新
/// </summary>
public class GuestAction_UI_Timer : MonoBehaviour
{
    [Tooltip("对应的客人")] public GuestAction Owner;
    [Tooltip("倒计时元件")] public GameObject KeepTimeUnit;
    [Tooltip("持续时间显示")] public Image KeepTime_Show;
    [Tooltip("标准颜色_红")] public Color BaseColor_R;
    [Tooltip("标准颜色_绿")] public Color BaseColor_G;
    [Tooltip("耐心条动画")] public Animator BarAni;

    void Start()
    {
        // When no owner is set in the Inspector, it is taken from the nearest GuestAction on this
        // object or one of its parents.
        if (Owner == null) { Owner = GetComponentInParent<GuestAction>(); }
    }

    void Update()
    {
        switch (Owner.GuestPhase)
        {
            //等待食物、派大星支付时显示耐心条
            case 1:
            case 6:
                if (Owner.TopLineActive)
                {
                    KeepTimeUnit.SetActive(true);
                    // The fill grows as Timer approaches KeepTime. With KeepTime 20 and Timer 5,
                    // the bar is a quarter full and its color is a quarter of the way from green
                    // to red, because Color.Lerp clamps the ratio to 0..1.
                    KeepTime_Show.fillAmount = Owner.Timer / Owner.KeepTime;
                    KeepTime_Show.color = Color.Lerp(BaseColor_G, BaseColor_R, Owner.Timer / Owner.KeepTime);
                }
                else
                {
                    KeepTimeUnit.SetActive(false);
                }
                break;
            default:
                KeepTimeUnit.SetActive(false);
                break;
        }
    }
}
