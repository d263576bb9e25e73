/*
 * Draws the remaining quest time as MM:SS digit sprites, choosing its behaviour by the level-up
 * type read from WorkShop_Manager at Start. Most types count down like the normal timer, with a
 * closed sign at zero and one-shot breathing animations. Type 1 freezes the digits at zero, still
 * shows the closed sign, and resets the animation to a static state whenever elapsed time falls
 * back under half. This lets the breathing effects replay if time is added.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UI_CountDownShow_WS : MonoBehaviour
{
    [Tooltip("引用关卡事件管理器")]
    public QuestEventManager QuestManager;
    [Tooltip("倒计时进度条")]
    public Image CountDown_Show;
    [Tooltip("艺术字资源")]
    public List<Sprite> NumberSprites;
    [Tooltip("计时元件")]
    public List<Image> TimeImage;
    [Tooltip("倒计时元件")]
    public GameObject TimeUnit;
    [Tooltip("打烊元件")]
    public GameObject CloseUnit;
    [Tooltip("无尽模式元件")]
    public GameObject InfinityUnit;
    [Tooltip("动画表现")]
    public Animator TimerAni;
    [Tooltip("触发呼吸")]
    public bool BreathAni_Active;
    [Tooltip("呼吸强化")]
    public bool BreathAni_PowerUp;
    [Tooltip("爬塔模式")]
    public bool RogueMode;
    public RogueMode_Manager RogueManager;
    public bool InfinityMode;
    [Tooltip("模式类型")]
    public int ModeType;
    [Tooltip("升级类型")]
    public int LvUpType;

    // Start is called before the first frame update
    void Start()
    {
        BreathAni_Active = false;
        BreathAni_PowerUp = false;
        // The infinity unit is hidden at start and is not shown anywhere in this component.
        InfinityUnit.SetActive(false);
        // ModeType and LvUpType are read once here, so later selection changes in WorkShop_Manager
        // do not reach this display.
        ModeType = WorkShop_Manager.Instance.NowSelectMode;
        LvUpType = WorkShop_Manager.Instance.NowSelectLvUpType;
    }

    // Update is called once per frame
    void Update()
    {
        // Any LvUpType other than 1 uses the plain countdown: time clamps at zero and each
        // breathing animation plays once.
        if (LvUpType != 1)
        {
            int TargetTime = (int)(QuestManager.QuestTime - QuestManager.QuestTimer);
            if (TargetTime < 0)
            {
                TargetTime = 0;
            }
            int Minutes = 0;
            // For example, 3599 seconds gives 59 minutes and 59 seconds, so the digits are 5, 9,
            // 5, 9. Minutes above 99 would need a tens digit past index 9.
            while (TargetTime >= 60)
            {
                TargetTime -= 60;
                Minutes += 1;
            }
            int Minute_First = Minutes % 10;
            // Minute_First holds the ones digit and Minute_Last the tens digit, and the seconds
            // are split the same way.
            int Minute_Last = (Minutes - Minute_First) / 10;
            TimeImage[0].sprite = NumberSprites[Minute_Last];
            TimeImage[1].sprite = NumberSprites[Minute_First];
            int Second_First = TargetTime % 10;
            int Second_Last = (TargetTime - Second_First) / 10;
            TimeImage[2].sprite = NumberSprites[Second_Last];
            TimeImage[3].sprite = NumberSprites[Second_First];

            // Tests the whole time left, not the leftover seconds, so minute marks keep the clock.
            if ((int)(QuestManager.QuestTime - QuestManager.QuestTimer) <= 0)
            {
                TimeUnit.SetActive(false);
                CloseUnit.SetActive(true);
            }
            else
            {
                TimeUnit.SetActive(true);
                CloseUnit.SetActive(false);
            }


            // The flag keeps the animation from being started again on every later frame.
            if (((QuestManager.QuestTimer / QuestManager.QuestTime) > 0.5f) && (BreathAni_Active == false))
            {
                BreathAni_Active = true;
                TimerAni.Play("呼吸缩放");
            }
            if (((QuestManager.QuestTime - QuestManager.QuestTimer) <= 10) && (BreathAni_PowerUp == false))
            {
                BreathAni_PowerUp = true;
                TimerAni.Play("呼吸缩放_剧烈");
            }
        }
        else
        {
            // LvUpType 1 branch; TimeUnit is switched on first, and the closed-sign test below can
            // switch it off again in the same frame.
            TimeUnit.SetActive(true);
            int TargetTime = (int)(QuestManager.QuestTime - QuestManager.QuestTimer);
            // At zero or below the digits keep their last drawn value rather than showing 00:00.
            if (TargetTime > 0)
            {
                int Minutes = 0;
                while (TargetTime >= 60)
                {
                    TargetTime -= 60;
                    Minutes += 1;
                }
                int Minute_First = Minutes % 10;
                int Minute_Last = (Minutes - Minute_First) / 10;
                TimeImage[0].sprite = NumberSprites[Minute_Last];
                TimeImage[1].sprite = NumberSprites[Minute_First];
                int Second_First = TargetTime % 10;
                int Second_Last = (TargetTime - Second_First) / 10;
                TimeImage[2].sprite = NumberSprites[Second_Last];
                TimeImage[3].sprite = NumberSprites[Second_First];
            }

            // Tests the whole time left, so only the real end of time shows the closed sign.
            if ((int)(QuestManager.QuestTime - QuestManager.QuestTimer) <= 0)
            {
                TimeUnit.SetActive(false);
                CloseUnit.SetActive(true);
            }
            else
            {
                TimeUnit.SetActive(true);
                CloseUnit.SetActive(false);
            }

            // Elapsed time dropping back under half can only come from QuestTimer shrinking or
            // QuestTime growing. Clearing both flags lets the normal and strong breathing
            // animations play again when their thresholds are crossed later.
            if (((QuestManager.QuestTimer / QuestManager.QuestTime) < 0.5f) && (BreathAni_Active == true))
            {
                BreathAni_Active = false;
                BreathAni_PowerUp = false;
                TimerAni.Play("静态");
            }

            if (((QuestManager.QuestTimer / QuestManager.QuestTime) > 0.5f) && (BreathAni_Active == false))
            {
                BreathAni_Active = true;
                TimerAni.Play("呼吸缩放");
            }
            // After a reset, the strong animation can replay once ten or fewer seconds remain
            // again.
            if (((QuestManager.QuestTime - QuestManager.QuestTimer) <= 10) && (BreathAni_PowerUp == false))
            {
                BreathAni_PowerUp = true;
                TimerAni.Play("呼吸缩放_剧烈");
            }
        }
    }
}
