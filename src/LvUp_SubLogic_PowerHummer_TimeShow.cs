using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Countdown ring placed on the power hammer icon; it removes itself when the effect runs out.
/// </summary>
public class LvUp_SubLogic_PowerHummer_TimeShow : MonoBehaviour
{
    public LvUpLogic_PowerHummer HummerLogic;

    public Image TimerShow;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Fill is the remaining fraction, e.g. 3 of 8 seconds gives 0.375.
        TimerShow.fillAmount = HummerLogic.EffectTimer / HummerLogic.EffectTime;

        // The timer can go below zero, so the test uses <= 0.
        if (HummerLogic.EffectTimer / HummerLogic.EffectTime <= 0)
        {
            Destroy(gameObject);
        }
    }
}
