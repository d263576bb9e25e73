/*
 * A single-instance variant of LvUp_IceCream that runs an ice cream machine through a phase loop.
 * Awake keeps the first instance, hides the machine and enables it when the level minus the delay
 * is above zero. Start loads the three events. While Active, phase 3 plays idle and moves to 0;
 * phase 0 charges a timer and periodically raises InEvent. A matching OutEvent in phase 0 leads to
 * phase 1, which plays production and moves to 2. This class never leaves phase 2 by itself; only
 * Cmd_RefreshLvUpInfo resets it to 3.
 */
using UnityEngine;

public class LvUp_IceCream_WS : LvUp_IceCream
{
    private void Awake()
    {
        if (LvUp_IceCream.Instance != null)
        {
            // Destroy(this) removes only this component, not its GameObject, and the return skips
            // the rest of initialisation.
            Destroy(this);
            return;
        }
        else
        {
            LvUp_IceCream.Instance = this;
        }

        IceCreamMechine.SetActive(false);

        if (WorkShop_Manager.Instance != null)
        {
            CurrectLvUpInfo = QuestData_Calculator.Instance.Cmd_ReturnCurrectLvUpInfo(CurrectLvUpInfoID);
            if (CurrectLvUpInfo == null)
            {
                return;
            }

            //计算出对应等级
            int SureLv = CurrectLvUpInfo.NowLv - LvUpDelay;
            if (SureLv < 0)
            {
                SureLv = 0;
            }

            if (SureLv > 0)
            {
                Active = true;
            }

            // Awake only ever sets Active to true, whereas Cmd_RefreshLvUpInfo sets it both ways.
            if (Active)
            {
                IceCreamMechine.SetActive(true);
                IcecreamMechinePhase = 3;
            }
        }
    }
    void Start()
    {
        //初始化
        AbleInEvent.Cmd_LoadEvent();
        InEvent.Cmd_LoadEvent();
        OutEvent.Cmd_LoadEvent();
    }



    // Update is called once per frame
    void Update()
    {
        if (Active)
        {
            //关联下组件输出结果
            if (OutEvent.PremiseEvent.Active == OutEvent.PremiseEventStatus && IcecreamMechinePhase == 0)
            {
                // Only idle phase 0 can move to production, and only when OutEvent's active flag
                // equals its expected status.
                IcecreamMechinePhase = 1;
            }

            //阶段性切换
            switch (IcecreamMechinePhase)
            {
                case 0:
                    IceCreamChargeTimer += Time.deltaTime;
                    // With a charge time of 5, an entry attempt happens every 5 seconds. The timer
                    // resets whether or not AbleInEvent was active.
                    if (IceCreamChargeTimer >= IceCreamChargeTime)
                    {
                        //进入式入队
                        if (AbleInEvent.PremiseEvent.Active)
                        {
                            InEvent.PremiseEvent.Active = InEvent.PremiseEventStatus;
                            // The activator is written before ChangeEvent is invoked, so listeners
                            // see it during that refresh.
                            InEvent.PremiseEvent.EventActiver = "冰淇淋机";

                            //调用事件状态刷新
                            EventCenter.Instance.ChangeEvent.Invoke();
                        }
                        IceCreamChargeTimer = 0;
                    }
                    break;
                case 1:
                    // The charge timer resets as the machine leaves idle, so charging starts fresh
                    // after production.
                    IceCreamChargeTimer = 0;
                    IcecreamAnimator.Play("制作冰淇淋");
                    IcecreamMechinePhase = 2;
                    break;
                case 2:
                    break;
                case 3:
                    IcecreamAnimator.Play("待机");
                    IcecreamMechinePhase = 0;
                    break;
            }
        }
    }

    public override void Cmd_RefreshLvUpInfo()
    {
        IceCreamMechine.SetActive(false);

        if (WorkShop_Manager.Instance != null)
        {
            CurrectLvUpInfo = QuestData_Calculator.Instance.Cmd_ReturnCurrectLvUpInfo(CurrectLvUpInfoID);
            if (CurrectLvUpInfo == null)
            {
                return;
            }

            //计算出对应等级
            int SureLv = CurrectLvUpInfo.NowLv - LvUpDelay;
            if (SureLv < 0)
            {
                SureLv = 0;
            }

            if (SureLv > 0)
            {
                // Active follows the level, so a level of zero turns the machine off.
                Active = true;
            }
            else
            {
                Active = false;
            }

            if (Active)
            {
                IceCreamMechine.SetActive(true);
                // Phase 3 plays idle on the next Update and returns to phase 0. This restarts the
                // cycle even from phase 2.
                IcecreamMechinePhase = 3;
            }
        }
    }
}
