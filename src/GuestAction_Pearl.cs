/*
 * Drives the Pearl guest's inventory-stealing skill. Start derives the patience threshold
 * ActiveRate from player mode and quest progress. It passes that threshold and an animation speed
 * range to GuestAction_Spine_Pearl and hooks the Spine Complete event. Update sets Active while
 * the guest waits in phase 1 on the top line with Timer / KeepTime above ActiveRate. Each
 * animation completion while Active tries to remove one item from a random inventory unit and
 * shakes the scene. Cmd_ActiveValueConfirm must run before ActiveRate is copied to the Spine
 * script.
 */
using Spine;
using System.Collections.Generic;
using UnityEngine;

public class GuestAction_Pearl : MonoBehaviour
{
    public GuestAction CurrectGuestAction;
    [Tooltip("对应的Spine动画脚本")]
    public GuestAction_Spine_Pearl CurrectSpine;
    [Tooltip("是否触发")]
    [HideInInspector]
    public bool Active;
    [Tooltip("库存丢失事件")]
    public PremiseEventInfo LostEvent;
    [Tooltip("技能音效")]
    public AudioClip SkillAudio;
    [Tooltip("触发技能的耐心百分比")]
    [HideInInspector]
    public float ActiveRate;
    [Tooltip("从多少关开始，珍珍有几率上来就开跳")]
    public int InstanceActive_QuestNum;
    [Tooltip("珍珍有几率上来就开跳的几率")]
    public float InstanceActive_Rate;

    [Header("海绵宝宝模式：技能触发相关————————————————————")]
    [Tooltip("初始触发技能的耐心百分比")]
    public float ActiveRate_Type00;
    [Tooltip("最低触发技能的耐心百分比")]
    public float MinRate_Type00;
    [Tooltip("每几关降低一次触发技能的耐心百分比")]
    public int RateDown_QuestCount_Type00;
    [Tooltip("每次降低多少百分比")]
    public float RateDown_Value_Type00;
    [Tooltip("最初动画在什么倍速区间内播放")]
    public Vector2 BaseAnimationSpeedRate_Type00;
    [Tooltip("最终动画会加快到的倍速")]
    public float FinalAnimationSpeed_Type00;

    [Header("金哥模式：技能触发相关————————————————————")]
    [Tooltip("初始触发技能的耐心百分比")]
    public float ActiveRate_Type01;
    [Tooltip("最低触发技能的耐心百分比")]
    public float MinRate_Type01;
    [Tooltip("每几关降低一次触发技能的耐心百分比")]
    public int RateDown_QuestCount_Type01;
    [Tooltip("每次降低多少百分比")]
    public float RateDown_Value_Type01;
    [Tooltip("最初动画在什么倍速区间内播放")]
    public Vector2 BaseAnimationSpeedRate_Type01;
    [Tooltip("最终动画会加快到的倍速")]
    public float FinalAnimationSpeed_Type01;

    public GuestAudio EnterAudio;
    public GuestAudio CryAudio;

    void Start()
    {
        // Without a QuestEventManager, Start sets up nothing: no threshold, no speed range and no
        // Complete handler.
        if (QuestEventManager.Instance == null)
        {
            return;
        }
        LostEvent.PremiseEvent = EventCenter.Instance.Cmd_ReturnCurrectEvent(LostEvent.PremiseEventID);
        Cmd_ActiveValueConfirm();
        CurrectSpine.ActiveRate = ActiveRate;
        Cmd_AniSpeedEffect_Start();
        CurrectSpine.CurrectSpine.AnimationState.Complete += delegate (TrackEntry trackEntry) {
            Cmd_ChangeHoldingAnimation();
        };
    }
    private void Update()
    {
        // Enter audio plays only when the Spine script's ActiveRate exceeds 0.1, so a guest given
        // the instant zero threshold enters silently. Each GuestAudio's Active flag latches after
        // one random clip, and this class never clears it.
        if (CurrectSpine.ActiveRate > 0.1f)
        {
            if (!EnterAudio.Active)
            {
                GlobalInventory.Instance.SpeakEffectPlayer.PlayOneShot(EnterAudio.CurrectAudio[UnityEngine.Random.Range(0, EnterAudio.CurrectAudio.Count)]);
                EnterAudio.Active = true;
            }
        }
        if (Active)
        {
            if (!CryAudio.Active)
            {
                GlobalInventory.Instance.SpeakEffectPlayer.PlayOneShot(CryAudio.CurrectAudio[UnityEngine.Random.Range(0, CryAudio.CurrectAudio.Count)]);
                CryAudio.Active = true;
            }
        }
        if (CurrectGuestAction.GuestPhase == 1)
        {
            if (CurrectGuestAction.TopLineActive)
            {
                // Example: KeepTime 20, Timer 12 and ActiveRate 0.5 give 0.6 > 0.5, so Active is
                // true. In any other phase, or off the top line, Active is false.
                if ((CurrectGuestAction.Timer / CurrectGuestAction.KeepTime) > ActiveRate)
                {
                    Active = true;
                }
                else
                {
                    Active = false;
                }
            }
            else
            {
                Active = false;
            }
        }
        else
        {
            Active = false;
        }
    }
    public virtual void Cmd_ChangeHoldingAnimation()
    {
        if (Active)
        {
            // Makes up to 50 random picks of inventory units and stops after the first unit that
            // loses an item, so at most one item is removed per call.
            bool BeenChange = false;
            for (int i = 0; i < 50; i++)
            {
                var RandomUnit = GlobalInventory.Instance.InventoryList[Random.Range(0, GlobalInventory.Instance.InventoryList.Count)];
                // Units whose ID contains "_货架" or that carry EventUnit_AutoChange are passed
                // over, as are items whose ID contains "必要" or whose Count is 0.
                if (!RandomUnit.InventoryID.Contains("_货架"))
                {
                    if (RandomUnit.gameObject.GetComponent<EventUnit_AutoChange>() == null)
                    {
                        var RemoveItemList = new List<Data_Trans>();
                        foreach (var item in RandomUnit.ItemList)
                        {
                            if (!item.ID.Contains("必要"))
                            {
                                if (item.Count > 0)
                                {
                                    RemoveItemList.Add(item);
                                }
                            }
                        }
                        if (RemoveItemList.Count > 0)
                        {
                            var RemoveItem = RemoveItemList[UnityEngine.Random.Range(0, RemoveItemList.Count)];
                            RemoveItem.Count--;
                            EventCenter.Instance.ChangeEvent.Invoke();
                            GlobalInventory.Instance.refreshEvent = true;
                            LostEvent.PremiseEvent.Active = true;
                            GlobalInventory.Instance.SoundEffectPlayer.PlayOneShot(SkillAudio);
                            BeenChange = true;
                        }
                        if (BeenChange)
                        {
                            break;
                        }
                    }
                }
            }
            // The shake plays whenever Active is set, even if all 50 picks found nothing to
            // remove.
            UI_SceneAnimater.Instance.Cmd_PlayAni("场景_震动");
        }
    }
    public virtual void Cmd_ActiveValueConfirm()
    {
        int NewerLevel = 0;
        // If several AllGuestInfo entries match the guest type, the last one wins; with no match,
        // NewerLevel stays 0.
        foreach (var item in QuestData_Calculator.Instance.AllGuestInfo)
        {
            if (item.GuestID == CurrectGuestAction.CurrectGuestInfo.GuestType)
            {
                NewerLevel = item.UnlockQuest;
            }
        }
        // PlayerMode 1 uses the _Type01 settings; any other mode uses the _Type00 ones.
        if (QuestData_Calculator.Instance.PlayerMode != 1)
        {
            ActiveRate = ActiveRate_Type00;
            // The threshold drops by RateDown_Value once per RateDown_QuestCount quests past the
            // unlock quest, then is clamped to the minimum. Example: start 0.8, step 0.1 every 5
            // quests, unlock at 10, quest 30 gives (30 - 10) / 5 = 4 steps, so 0.8 - 0.4 = 0.4.
            ActiveRate -= RateDown_Value_Type00 * ((QuestData_Calculator.Instance.SelectQuestData.TrueQuestNum - NewerLevel) / RateDown_QuestCount_Type00);
            if (ActiveRate < MinRate_Type00)
            {
                ActiveRate = MinRate_Type00;
            }
        }
        else
        {
            ActiveRate = ActiveRate_Type01;
            ActiveRate -= RateDown_Value_Type01 * ((QuestData_Calculator.Instance.SelectQuestData.TrueQuestNum - NewerLevel) / RateDown_QuestCount_Type01);
            if (ActiveRate < MinRate_Type01)
            {
                ActiveRate = MinRate_Type01;
            }
        }
        // From quest InstanceActive_QuestNum on, InstanceActive_Rate is a percent chance (0–100)
        // of a zero threshold, so the skill starts as soon as any waiting time has passed.
        if (QuestData_Calculator.Instance.SelectQuestData.TrueQuestNum >= InstanceActive_QuestNum)
        {
            if (UnityEngine.Random.Range(0f, 100f) < InstanceActive_Rate)
            {
                ActiveRate = 0;
            }
        }
    }

    public virtual void Cmd_AniSpeedEffect_Start()
    {
        float AllQuestNum = QuestData_Calculator.Instance.AllQuestData.Count;
        // Rate is quest progress as a fraction of all quests, and Mathf.Lerp clamps it to 0..1.
        // Example: base (1, 1.5), final 3, quest 25 of 100 gives Lerp(1.5, 3, 0.25) = 1.875, so
        // the range is (1, 1.875).
        float Rate = QuestData_Calculator.Instance.SelectQuestData.TrueQuestNum / AllQuestNum;
        float FinalValue;
        if (QuestData_Calculator.Instance.PlayerMode != 1)
        {
            FinalValue = Mathf.Lerp(BaseAnimationSpeedRate_Type00.y, FinalAnimationSpeed_Type00, Rate);
            CurrectSpine.AnimationSpeedRate = new Vector2(BaseAnimationSpeedRate_Type00.x, FinalValue);
        }
        else
        {
            FinalValue = Mathf.Lerp(BaseAnimationSpeedRate_Type01.y, FinalAnimationSpeed_Type01, Rate);
            CurrectSpine.AnimationSpeedRate = new Vector2(BaseAnimationSpeedRate_Type01.x, FinalValue);
        }
    }
}
