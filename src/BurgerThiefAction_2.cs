/*
 * Runs a thief variant that waits beside its burger and climbs away with it, with its own Start,
 * Update and OnDestroy in place of the base versions. Phases go 0 (appearing) → 1 (waiting at
 * P2_StayPos with the hold bar) on the first animation completion; then 1 → 2 when the timer runs
 * out, taking the burger and playing "爬升"; then 2 → 3 and 3 → 4 on later completions. In phase 4,
 * Update destroys the burger with a penalty of half the current quest income, then destroys
 * itself. A tap during phase 1 frees the burger and ends the wait at once, so the thief climbs
 * away empty-handed.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;

public class BurgerThiefAction_2 : BurgerThiefAction
{
    [Tooltip("第一阶段：初始坐标")]
    public Vector2 P1_StartPos;
    [Tooltip("第一阶段：终点坐标")]
    public Vector2 P1_ReadyPos;
    [Tooltip("第一阶段：登场百分比")]
    public float Rate;
    [Tooltip("第二阶段：待机坐标")]
    public Vector2 P2_StayPos;
    [Tooltip("第二阶段：待机坐标")]
    public Vector2 P3_StartPos;
    [Tooltip("第二阶段：待机坐标")]
    public Vector2 P3_EndPos;
    // Start is called before the first frame update
    void Start()
    {
        CurrectSpine.AnimationState.Complete += delegate (Spine.TrackEntry trackEntry)
        {
            Cmd_AnimationFinish();
        };
        CDBar_Unit.SetActive(false);
        CurrectSpine.AnimationState.SetAnimation(0, "出现", true);
        // Starts at P1_StartPos; the base tilt and offset are not applied here.
        SpineUnit.anchoredPosition = P1_StartPos;
        OriginalParent = CurrectBurger.transform.parent;
        CurrectBurger.GetComponent<EventUnit_Inventory>().UnableUse = true;
    }

    // Update is called once per frame
    void Update()
    {
        switch (GuestPhase)
        {
            case 0:
                this.transform.position = CurrectBurger.transform.position;
                NowPos = GuestRect.anchoredPosition;
                break;
            case 1:
                CDBar_Unit.SetActive(true);
                HoldingTimer += Time.deltaTime;
                CDBar.fillAmount = HoldingTimer / HoldingTime;
                if (HoldingTimer >= HoldingTime)
                {
                    HoldingTimer = 0;
                    GuestPhase = 2;
                    CDBar_Unit.SetActive(false);
                    SpineUnit.anchoredPosition = P3_StartPos;
                    // After a tap in phase 1 CurrectBurger is null, so the thief leaves without
                    // taking anything.
                    if (CurrectBurger != null)
                    {
                        CurrectBurger.transform.SetParent(BurgetGrid.transform);
                        CurrectBurger.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
                    }
                    CurrectSpine.AnimationState.SetAnimation(0, "爬升", false);
                }
                break;
            // Reached only through two animation completions after "爬升" starts.
            case 4:
                if (CurrectBurger != null)
                {
                    Destroy(CurrectBurger);
                    // A burger still held at this point is lost, and half of the current income is
                    // charged, e.g. 100 gives -50.
                    QuestEventManager.Instance.Cmd_GetIncome(-QuestEventManager.Instance.QuestIncome_Now / 2);
                }
                Destroy(this.gameObject);
                break;
        }
    }
    private void OnDestroy()
    {
        if (Manager != null)
        {
            Manager.SPTypeList.Remove(this.GuestInfo.GuestType);
        }
    }

    /// <summary>
    /// Only works while waiting: unlocks the burger, drops the reference so no later phase touches
    /// it, and fills the timer.
    /// </summary>
    public override void Cmd_BurgerThiefAction()
    {
        if (GuestPhase == 1)
        {
            if (CurrectBurger != null)
            {
                CurrectBurger.GetComponent<EventUnit_Inventory>().UnableUse = false;
            }
            CurrectBurger = null;
            // Makes the next phase-1 check in Update pass at once, so the phase becomes 2 on the
            // next frame.
            HoldingTimer = HoldingTime;
        }
    }

    public override void Cmd_AnimationFinish()
    {
        switch (GuestPhase)
        {
            case 0:
                // Moves from the entry position to the waiting spot once the entry animation has
                // completed.
                SpineUnit.anchoredPosition = P2_StayPos;
                CurrectSpine.AnimationState.SetAnimation(0, "待机", true);
                GlobalInventory.Instance.SpeakEffectPlayer.PlayOneShot(CurrectAudios_Begin[Random.Range(0, CurrectAudios_Begin.Count)]);
                GuestPhase = 1;
                break;
            case 2:
                GuestPhase = 3;
                break;
            case 3:
                GuestPhase = 4;
                break;
            case 9:
                Destroy(this.gameObject);
                break;
        }
    }
}
