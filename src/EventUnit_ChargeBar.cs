/*
 * Turns a rightward drag into a pull-and-recharge cycle for a UI lever, and each completed pull
 * refills the linked output buttons. A drag past ActiveDis starts the pull, and Update then
 * animates the handle to the pulled stop and afterwards back to rest. Using and Active hold the
 * state: both false means idle and lets drags through, Using covers the pull, and Active covers
 * the slide back. Start must run before a pull finishes, because it caches each ChargeInfo's item
 * record that the refill reads.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class EventUnit_ChargeBar : MonoBehaviour, IDragHandler, IEndDragHandler, IBeginDragHandler
{
    [Header("拉动把手相关变量——————————————————")]

    [Tooltip("限制把手移动范围的元件")]
    public List<Transform> BarMoveRangeUnit;

    /// <summary>
    /// Set by OnDrag when a pull triggers, and cleared by Cmd_ChargeBarActive once the handle
    /// reaches the pulled stop.
    /// </summary>
    public bool Using;
    /// <summary>
    /// True while the handle slides back to rest; drags are ignored until Update clears it.
    /// </summary>
    public bool Active;

    [Tooltip("拉栓美术元件")]
    public GameObject BarImageUnit;

    [Tooltip("拉栓美术元件")]
    public GameObject BarTouchUnit;

    [Tooltip("触发距离")]
    public float ActiveDis;

    [Header("拉动把手速度变量————————————")]

    [Tooltip("基础的拉动速度")]
    public float BasePullSpeed;

    [Tooltip("基础的拉动速度")]
    public float MaxPullSpeed;

    [Tooltip("当前的拉动速度")]
    public float PullSpeed;

    [Tooltip("拉动速度加快的幅度")]
    public float PullSpeedUpRate;

    [Header("把手移速变量——————————————")]
    [Tooltip("基础的充能速度")]
    public float BaseChargeSpeed;

    [Tooltip("充能的速度")]
    public float ChargeSpeed;

    [Tooltip("充能速度加快的幅度")]
    public float ChargeSpeedUpRate;


    [Tooltip("充能速度倍率")]
    public float ChargeSpeedRate;


    [Header("把手充能速度变量————————————")]
    [Tooltip("本次充能的距离")]
    public float ChargeDis;

    [Tooltip("现在已经充能的距离")]
    public float NowChargeDis;

    [Tooltip("本次充能触发时拉栓的起点")]
    public Vector2 StartPos;

    [Header("亮灯相关变量————————————————————")]
    [Tooltip("亮灯元件")]
    public UnityEngine.UI.Image LightUnit;
    [Tooltip("亮灯的颜色")]
    public List<Color> LightingColor;

    public Vector2 TouchPos_Start;

    [System.Serializable]
    class ChargeInfo
    {
        public EventUnit_Inventory CurrectInventory;

        public string ItemID;

        public Data_Trans Item;

        public EventUnit_Transport_Out OutEvent;
       


    }

    [Header("补充相关变量————————————————————")]
    [Tooltip("对应的按钮事件脚本")]
    [SerializeField]
    List<ChargeInfo> OutEvents;

    [Tooltip("补充的时间周期")]
    public float ChargeTime;

   public void OnBeginDrag(PointerEventData eventData)
    {
       
        if(Active==false && Using == false)//要啥没啥的时候 可以拉动把手
        {
            // Only an idle lever records the press point and resets the pull speed, so a drag
            // begun mid-cycle cannot restart the acceleration.
            TouchPos_Start = eventData.position;
            PullSpeed = BasePullSpeed;
            
        }
    }

    public void OnDrag(PointerEventData eventData)
    {
       
        
        if (Active == false && Using == false ) //要啥没啥的时候 可以拉动把手
        {
            // Only movement to the right of the press point counts; leftward drags never trigger.
            if (eventData.position.x > TouchPos_Start.x) //是否与开始时的X轴方向和 鼠标按下位置相同
            {
                if (Mathf.Abs(eventData.position.x - TouchPos_Start.x) > ActiveDis) //是否当前超出可触发的距离
                {
                    // Moving the target to the pulled stop is what makes Update start chasing it.
                    BarTouchUnit.transform.position = BarMoveRangeUnit[1].position;
                    Using = true;
                }
            }

            
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {

    }

    public void Start()
    {
        foreach (ChargeInfo Items in OutEvents)
        {
           Items.Item = Items.CurrectInventory.Cmd_SearchCurrectItem(Items.ItemID, 0);
        }
    }

    void Update()
    {
       if(Using == true) //被触发了 
        {
            // MoveTowards never overshoots, so the handle advances at most PullSpeed units per
            // second toward the target.
            BarImageUnit.transform.position = Vector3.MoveTowards(BarImageUnit.transform.position, BarTouchUnit.transform.position, PullSpeed * Time.deltaTime);
            
            // Acceleration stops once MaxPullSpeed is reached or passed; the last step can exceed
            // it by up to one frame's increment.
            if(PullSpeed < MaxPullSpeed)
            {
                PullSpeed = PullSpeed + PullSpeedUpRate * Time.deltaTime;
            }

            // A world-space distance under 10 counts as arrival; both objects are snapped, so the
            // charge phase starts exactly at the pulled stop and the target waits at rest.
            if(Vector2.Distance(BarImageUnit.transform.position, BarTouchUnit.transform.position) < 10)
            {
                BarImageUnit.transform.position = BarMoveRangeUnit[1].position;
                BarTouchUnit.transform.position = BarMoveRangeUnit[0].position;
                Cmd_ChargeBarActive();
            }
        }

        if(Active == true)
        {
            // Progress grows by ChargeSpeed times ChargeSpeedRate per second; for example,
            // ChargeDis 200, ChargeSpeed 100 and a rate of 1 take two seconds before acceleration
            // shortens that.
            NowChargeDis = NowChargeDis + ChargeSpeed * ChargeSpeedRate* Time.deltaTime;
            float Rate = NowChargeDis / ChargeDis;
            // Vector2.Lerp clamps Rate to 0..1, so the handle never passes the rest position even
            // when progress overshoots.
            BarImageUnit.transform.GetComponent<RectTransform>().anchoredPosition = Vector2.Lerp(StartPos, BarMoveRangeUnit[0].GetComponent<RectTransform>().anchoredPosition, Rate);
            ChargeSpeed = ChargeSpeed + ChargeSpeedUpRate * Time.deltaTime;
            // Finishing snaps the handle to rest, switches the light to color 0 and returns the
            // lever to idle.
            if (Rate >= 1)
            {
                BarImageUnit.transform.GetComponent<RectTransform>().anchoredPosition = BarMoveRangeUnit[0].GetComponent<RectTransform>().anchoredPosition;
                LightUnit.color = LightingColor[0];
                Active = false;
            }
        }

    }

    void Cmd_ChargeBarActive()
    {
        // Update has just snapped the handle to the pulled stop, so the slide back starts there.
        StartPos = BarImageUnit.transform.GetComponent<RectTransform>().anchoredPosition;
        
        Using = false;
        Active = true;
        // Anchored-space length of the slide back; Update divides progress by it.
        ChargeDis = Vector2.Distance(BarMoveRangeUnit[0].GetComponent<RectTransform>().anchoredPosition, StartPos);
        NowChargeDis = 0;
        ChargeSpeed = BaseChargeSpeed;
        // Color 1 marks a charging lever and color 0 an idle one, so LightingColor needs two
        // entries.
        LightUnit.color = LightingColor[1];
        BarTouchUnit.transform.GetComponent<RectTransform>().anchoredPosition = BarMoveRangeUnit[0].GetComponent<RectTransform>().anchoredPosition;


        foreach (ChargeInfo Items in OutEvents)
        {
            if (Items.OutEvent.AbleUse == true)
            {
                // The refill amount is the item's free space, MaxCount minus Count.
                int ChargeItemCount = Items.Item.MaxCount - Items.Item.Count;
                if (Items.OutEvent.CurrectSoundEffect != null)
                {
                    GlobalInventory.Instance.SoundEffectPlayer.PlayOneShot(Items.OutEvent.CurrectSoundEffect);
                }
                Items.OutEvent.LeftCount = ChargeItemCount;
                Items.OutEvent.IntervalTimer = 0;
                // Units are spaced evenly across ChargeTime: with ChargeTime 3 and 5 missing units
                // each interval is 0.5 seconds, and with none missing the divisor is 1, so the
                // interval is the whole ChargeTime.
                Items.OutEvent.IntervalTime = ChargeTime / (ChargeItemCount + 1);
            }
        }

    }
}
