/*
 * Refills the cone dispenser after a delay. Each frame, the countdown runs only while the
 * inventory item found in Start has Count 0 and the linked output button is usable with LeftCount
 * at or below 0. When the countdown expires, it plays the button's sound and resets LeftCount to
 * ActiveCount.
 */
using UnityEngine;
using UnityEngine.UI;

public class EventUnit_Cone_Recharge : MonoBehaviour
{
    public EventUnit_Inventory CurrectInventory;
    public Data_Trans CurrectItem;

    public bool active;

    public int ChargeCount;
    [Tooltip("对应的按钮")]
    public EventUnit_Transport_Out CurrectOut;

    [Tooltip("触发的延时")]
    public float DelayTime;
    [Tooltip("触发延时计时器")]
    [SerializeField]
    float Delay;

    // Start is called before the first frame update
    void Start()
    {
        Delay = DelayTime;//计时器初始化
        CurrectItem = CurrectInventory.Cmd_SearchCurrectItem("甜筒");
    }


    // Update is called once per frame
    void Update()
    {
        //1. 数量为0的时候才可以使用这个功能
        if (CurrectItem.Count == 0 && CurrectOut.AbleUse && CurrectOut.LeftCount <= 0)
        {
            // The countdown is not reset when the conditions stop holding. For example, with
            // DelayTime 2, if they hold for 1.5 s and then break, only 0.5 s remains the next time
            // they hold.
            Delay -= Time.deltaTime;//延时开始扣除
            if (Delay <= 0)
            {
                Delay = DelayTime;
                //音效播放
                if (CurrectOut.CurrectSoundEffect != null)
                {
                    GlobalInventory.Instance.SoundEffectPlayer.PlayOneShot(CurrectOut.CurrectSoundEffect);
                }
                //2. 添加数据至甜筒仓库中
                CurrectOut.LeftCount = CurrectOut.ActiveCount;
            }
        }
    }
}
