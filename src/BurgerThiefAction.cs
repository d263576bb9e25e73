/*
 * Runs a thief that latches onto a shelf burger, waits out a hold timer, lifts the burger and runs
 * right with it. Tapping it while it runs puts the burger back on its shelf, or sends it to the
 * trash can if the shelf is full, and squashes the thief. GuestPhase is the state shared by
 * Update, which does per-frame work in phases 0, 1 and 3, and Cmd_AnimationFinish, which moves 0→1
 * and 2→3 and destroys in phase 9 when a Spine animation completes. If the thief passes EndPos.x
 * still holding the burger, the burger is destroyed and half the current quest income is taken
 * away. Destroying the thief removes its guest type from the manager's SPTypeList.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;

public class BurgerThiefAction : MonoBehaviour
{
    public PlayerDataManager Manager;
    [Tooltip("客人的类型与难度信息")]
    public GuestInfo GuestInfo;
    [Tooltip("客人的状态")]
    public int GuestPhase;

    [Tooltip("客人元件的坐标模块")]
    public RectTransform GuestRect;
    /// <summary>
    /// Working copy of GuestRect's anchored position; in phase 3 its x is advanced and written back
    /// each frame.
    /// </summary>
    public Vector2 NowPos;
    [Tooltip("要移动到的点位")]
    public Vector2 EndPos;
    public float MoveSpeed;
    public GameObject CurrectBurger;
    public GameObject holdGrid;
    public GameObject BurgetGrid;
    /// <summary>
    /// Shelf grid the burger came from, recorded in Start so Cmd_BurgerThiefAction can return the
    /// burger there.
    /// </summary>
    public Transform OriginalParent;
    public float DelTime;

    public RectTransform SpineUnit;

    [Tooltip("对应的Spine元件")]
    public SkeletonGraphic CurrectSpine;

    /// <summary>
    /// Seconds phase 1 lasts; HoldingTimer counts up to it and drives the bar, e.g. 1.5 of 3
    /// seconds fills half the bar.
    /// </summary>
    public float HoldingTime;
    public float HoldingTimer;

    [Tooltip("选定目标时的待机读条元件")]
    public GameObject CDBar_Unit;
    [Tooltip("选定目标的待机读条")]
    public Image CDBar;

    [Tooltip("被制裁")]
    public bool BeenExcute;
    [Tooltip("结束延时")]
    public float EndTime;

    public List<AudioClip> CurrectAudios_Begin;
    public List<AudioClip> CurrectAudios_End;
    // Start is called before the first frame update
    void Start()
    {
        // Every completion on the Spine state calls Cmd_AnimationFinish, so the first loop of the
        // looping "出现" animation moves phase 0 to 1.
        CurrectSpine.AnimationState.Complete += delegate (Spine.TrackEntry trackEntry)
        {
            Cmd_AnimationFinish();
        };
        // Destroy takes effect after this frame, so Start stops here and the component is
        // disabled until then, since the rest needs CurrectBurger.
        if (CurrectBurger==null){
            Destroy(this.gameObject);
            enabled = false;
            return;
        }
        Spine.Skeleton skeleton = CurrectSpine.Skeleton;
        skeleton.SetSkin(skeleton.Data.FindSkin("痞老板1"));
        skeleton.SetSlotsToSetupPose();
        CDBar_Unit.SetActive(false);
        CurrectSpine.AnimationState.SetAnimation(0, "出现", true);
        SpineUnit.eulerAngles = new Vector3(0,0,-15);
        SpineUnit.anchoredPosition = new Vector2(30,25);
        OriginalParent = CurrectBurger.transform.parent;
        // Locks the burger so the player cannot use it while it is targeted; it is unlocked again
        // only if the burger goes back onto its shelf.
        CurrectBurger.GetComponent<EventUnit_Inventory>().UnableUse = true;
        NowPos = GuestRect.anchoredPosition;
    }

    // Update is called once per frame
    void Update()
    {
        switch (GuestPhase)
        {
            case 0:
                // While appearing, the thief tracks the burger's world position.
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
                    SpineUnit.eulerAngles = new Vector3(0, 0, 0);
                    SpineUnit.anchoredPosition = new Vector2(3, -55);
                    Spine.Skeleton skeleton = CurrectSpine.Skeleton;
                    skeleton.SetSkin(skeleton.Data.FindSkin("痞老板2"));
                    skeleton.SetSlotsToSetupPose();
                    // Reparenting under BurgetGrid makes the burger move with the thief; its shelf
                    // stays recorded in OriginalParent.
                    CurrectBurger.transform.SetParent(BurgetGrid.transform); 
                    CurrectBurger.GetComponent<RectTransform>().anchoredPosition = new Vector2(0,0);
                    // Not looping, so its single completion drives phase 2 to 3 and starts the
                    // run.
                    CurrectSpine.AnimationState.SetAnimation(0, "举起", false);
                }
                break;
            case 3:
                NowPos.x += MoveSpeed * Time.deltaTime;
                GuestRect.anchoredPosition = NowPos;
                // Escape test: only the x coordinate is compared, so EndPos must lie to the right
                // of the start for the thief to leave.
                if(NowPos.x > EndPos.x)
                {
                    if(CurrectBurger != null)
                    {
                        Destroy(CurrectBurger);
                        // The penalty is half of the current income, e.g. an income of 100 gives
                        // -50.
                        QuestEventManager.Instance.Cmd_GetIncome(-QuestEventManager.Instance.QuestIncome_Now / 2);
                    }
                    Destroy(this.gameObject);
                }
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
    /// Acts only in phase 3, while the thief is running; taps at any other time do nothing.
    /// </summary>
    public virtual void Cmd_BurgerThiefAction()
    {
        if(GuestPhase == 3)
        {
            if (CurrectBurger != null)
            {
                // This local Manager hides the PlayerDataManager field inside this block.
                ShelvesManager Manager = OriginalParent.GetComponentInParent<ShelvesManager>();
                int MaxCount = 0;
                // Looks up the capacity of the shelf whose icon grid is the original parent; if
                // none matches, MaxCount stays 0 and the burger always goes to the trash can.
                foreach (ShelveData shelve in Manager.ShelveList)
                {
                    if (shelve.Icon_Grid == OriginalParent.gameObject)
                    {
                        MaxCount = shelve.MaxCount;
                        break;
                    }
                }
                if (OriginalParent.childCount < MaxCount)
                {
                    CurrectBurger.GetComponent<EventUnit_Inventory>().UnableUse = false;
                    CurrectBurger.transform.SetParent(OriginalParent);
                    CurrectBurger.GetComponent<RectTransform>().eulerAngles = new Vector3(0, 0, 0);
                    // Rebuilds the shelf layout at once so the returned burger is placed in the
                    // same frame.
                    LayoutRebuilder.ForceRebuildLayoutImmediate((RectTransform)CurrectBurger.transform.parent);
                }
                else
                {
                    CurrectBurger.GetComponent<BurgerThief_UnitMove>().Cmd_BurgerToTrushCan();
                }
            }

            Spine.Skeleton skeleton = CurrectSpine.Skeleton;
            skeleton.SetSkin(skeleton.Data.FindSkin("痞老板3"));
            skeleton.SetSlotsToSetupPose();
            // Looping, so its first completion reaches Cmd_AnimationFinish in phase 9 and destroys
            // the thief.
            CurrectSpine.AnimationState.SetAnimation(0, "被拍扁", true);
            // Random.Range with ints excludes the upper bound, so any clip in the list can be
            // chosen; the list must not be empty.
            GlobalInventory.Instance.SpeakEffectPlayer.PlayOneShot(CurrectAudios_End[Random.Range(0, CurrectAudios_End.Count)]);
            GuestPhase = 9;
        }
    }

    public virtual void Cmd_AnimationFinish()
    {
        switch (GuestPhase)
        {
            case 0:
                CurrectSpine.AnimationState.SetAnimation(0, "选定目标", true);
                GlobalInventory.Instance.SpeakEffectPlayer.PlayOneShot(CurrectAudios_Begin[Random.Range(0, CurrectAudios_Begin.Count)]);
                GuestPhase = 1;
                break;
            case 2:
                CurrectSpine.AnimationState.SetAnimation(0, "带着跑", true);
                GuestPhase = 3;
                break;
            case 9:
                Destroy(this.gameObject);
                break;
        }
    }
}
