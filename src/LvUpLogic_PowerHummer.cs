/*
 * Runs a timed hammer speed-up. Cmd_LvUpInfoConfirm derives the speed multiplier and the duration
 * from two upgrade levels. Cmd_LvUpInfoActive spends a charge, starts the timer and attaches a
 * countdown ring to this skill's icon. Update counts the timer down only while Manager.GameState
 * is 2. Each frame it pushes either the boosted speed and remaining time, or the defaults (mode
 * off, rate 1), into HummerManager.
 */
using UnityEngine;

public class LvUpLogic_PowerHummer : LvUpLogic
{
    [Tooltip("提升速度升级项ID")]
    public int LvUpID_Effect;
    [Tooltip("提升速度升级项")]
    public Mole_LvUpInfo LvUpInfo_Effect;

    [Tooltip("持续时间升级项ID")]
    public int LvUpID_Time;
    [Tooltip("持续时间升级项")]
    public Mole_LvUpInfo LvUpInfo_Time;

    [Tooltip("是否启动")]
    public bool Active;
    [Tooltip("速度基础值")]
    public float EffectSpeed_Base;
    [Tooltip("速度等级倍率")]
    public float EffectSpeed_LvRate;
    [Tooltip("最终速度倍率")]
    public float EffectSpeed;

    [Tooltip("基础时间")]
    public float EffectTime_Base;
    [Tooltip("基础时间等级倍率")]
    public float EffectTime_LvRate;
    [Tooltip("最终持续时间")]
    public float EffectTime;
    [Tooltip("最终持续时间计时器")]
    public float EffectTimer;


    public WhackMole_Manager Manager;


    public WhackMole_HummerManager HummerManager;
  



    public GameObject Cycle;

    // Start is called before the first frame update
    void Start()
    {
        LvUpInfo = WhackMole_LvUpManager.Instance.Cmd_GetCurrectInfo(LvUpID);
        
        LvUpInfo_Effect = WhackMole_LvUpManager.Instance.Cmd_GetCurrectInfo(LvUpID_Effect);
        LvUpInfo_Time = WhackMole_LvUpManager.Instance.Cmd_GetCurrectInfo(LvUpID_Time);


    }


    public override void Cmd_LvUpInfoConfirm()
    {
        ActiveCount = BaseActiveCount;

        // Linear in level: base 1.5, rate 0.5 and level 2 give 2.5.
        EffectSpeed = EffectSpeed_Base + LvUpInfo_Effect.NowLv * EffectSpeed_LvRate;

        // Level scales a fraction of the base: base 10, rate 0.2 and level 3 give 10 + 10*3*0.2 =
        // 16 seconds. The timer starts full, so the ring starts at 1.
        EffectTimer = EffectTime = EffectTime_Base + EffectTime_Base * LvUpInfo_Time.NowLv * EffectTime_LvRate;
        
    }

    public override void Cmd_LvUpInfoActive()
    {
        if (ActiveCount > 0 && !Active)
        {
            Active = true;
            // Each charge runs the full duration; the hammer manager receives it here and the
            // remaining time each frame in Update.
            EffectTimer = EffectTime;
            HummerManager.PowerHummerMode_Time = EffectTime;

            ActiveCount--;

            // Finds the active-skill slot linked to this instance and parents the ring prefab
            // under it. The ring reads EffectTimer/EffectTime from this object and destroys itself
            // when that ratio reaches 0.
            foreach (WhackMole_LvUpActive item in WhackMole_LvUpManager.Instance.ActiveLvUpIcons)
            {
                if (item.CurrectLogic == this)
                {
                    Debug.LogError("找到了，开始生成");
                    GameObject Logic = GameObject.Instantiate(Cycle, item.transform);

                    Logic.GetComponent<LvUp_SubLogic_PowerHummer_TimeShow>().HummerLogic = this;


                    Logic.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0); ;

                    break;
                }



            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Leaving state 2 cancels the effect at once. The leftover timer is not reset here;
        // Cmd_LvUpInfoActive refills it on the next charge.
        if(Manager.GameState != 2)
        {
            Active = false;

        }
        else
        {
            if (Active == true)
            {
                EffectTimer -= Time.deltaTime;
                if (EffectTimer <= 0)
                {
                    Active = false;
                }
            }
        }




        // Written every frame rather than on change, so HummerManager's mode and rate always
        // follow Active. SpeedUpRate 1 is the value used while inactive.
        if (Active == true)
        {
            HummerManager.PowerHummerMode = true;
            HummerManager.SpeedUpRate = EffectSpeed;

            HummerManager.PowerHummerMode_Timer = EffectTimer;
        }
        else
        {
            HummerManager.PowerHummerMode = false;
            HummerManager.SpeedUpRate = 1;
       
        }


    }
}
