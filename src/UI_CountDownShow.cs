/*
 * Draws the level's remaining time, QuestTime minus QuestTimer from QuestManager, as four digit
 * sprites in MM:SS order, and drives TimerAni. In normal mode the time clamps at zero and
 * CloseUnit replaces TimeUnit once it runs out. A breathing animation starts past half time and a
 * stronger one in the last ten seconds. In RogueMode the timer unit always stays visible and the
 * digits stop updating at zero.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UI_CountDownShow : MonoBehaviour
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
    [Tooltip("动画表现")]
    public Animator TimerAni;
    [Tooltip("触发呼吸")]
    public bool BreathAni_Active;
    [Tooltip("呼吸强化")]
    public bool BreathAni_PowerUp;
    [Tooltip("爬塔模式")]
    public bool RogueMode;
    public RogueMode_Manager RogueManager;

    // Start is called before the first frame update
    void Start()
    {
        BreathAni_Active = false;
        BreathAni_PowerUp = false;
    }

    // Update is called once per frame
    void Update()
    {
        if(RogueMode == false)
        {
            // The int cast truncates, so 0.7 seconds left reads as 0.
            int TargetTime = (int)(QuestManager.QuestTime - QuestManager.QuestTimer);
            if(TargetTime < 0)
            {
                TargetTime = 0;
            }
            int Minutes = 0;
            // Splits whole minutes off by repeated subtraction. For example, 125 seconds gives
            // Minutes 2 and leaves 5 seconds, so the sprites show 0, 2, 0, 5.
            while (TargetTime >= 60)
            {
                TargetTime -= 60;
                Minutes += 1;
            }
            int Minute_First = Minutes % 10;
            // Minute_First is the ones digit and Minute_Last the tens digit. NumberSprites is
            // indexed by digit value, so it needs ten entries, and the display covers at most
            // 99:59.
            int Minute_Last = (Minutes - Minute_First) / 10;
            TimeImage[0].sprite = NumberSprites[Minute_Last];
            TimeImage[1].sprite = NumberSprites[Minute_First];
            int Second_First = TargetTime % 10;
            int Second_Last = (TargetTime - Second_First) / 10;
            TimeImage[2].sprite = NumberSprites[Second_Last];
            TimeImage[3].sprite = NumberSprites[Second_First];

            // Uses the truncated time, so the closed sign appears as soon as less than a whole
            // second remains.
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


            // Both BreathAni flags are cleared only in Start. In this mode each animation
            // therefore starts once, at the first frame past half the quest time.
            if (((QuestManager.QuestTimer/QuestManager.QuestTime) > 0.5f)&&(BreathAni_Active == false))
            {
                BreathAni_Active = true;
                TimerAni.Play("呼吸缩放");
            }
            // The strong breathing starts once ten or fewer seconds remain; it is checked after
            // the half-time test, so on the same frame it wins.
            if(((QuestManager.QuestTime - QuestManager.QuestTimer) <= 10) && (BreathAni_PowerUp == false))
            {
                BreathAni_PowerUp = true;
                TimerAni.Play("呼吸缩放_剧烈");
            }
        }
        else
        {
            {
                TimeUnit.SetActive(true);
                CloseUnit.SetActive(false);
            }
            int TargetTime = (int)(QuestManager.QuestTime - QuestManager.QuestTimer);
            // At zero or below the digits are not redrawn, so the last drawn value, for example
            // 00:01, stays on screen.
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
        }
    }
}
