/*
 * Shows one guest in the gallery strip. Cmd_RefreshGuestSpineInfo fills the level and experience
 * bar, spawns the guest's Spine unit as a display-only copy and adds it to the panel's load count.
 * Each frame, Update restyles the icon from the panel's SelectingGuestData. The selected guest
 * loops AniName in SelectColor at large scale, list neighbours use NearColor, and all others are
 * smaller in FarColor. Cmd_ButtonDown_Select makes this guest the selection.
 */
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;

public class PictorialPanel_GuestIcon : MonoBehaviour
{
    public PictorialPanel Manager;
    public GuestData CurrectGuestData;
    public Text Lv_Show;
    public Image Exp_Bar;
    public GameObject SaveSlot;
    public bool Select;
    public SkeletonGraphic CurrectSpine;
    /// <summary>
    /// Frame countdown set to 2 when the unit spawns; Update clears the animation track when it
    /// reaches zero.
    /// </summary>
    public int Active;
    public GameObject UnitShow;
    public Color NearColor,FarColor,SelectColor;
    public Animator Animator;
    public string AniName;
    public GameObject BaseGrid;
    public GameObject SelectGrid;
    public GameObject AniUnit;
    public GameObject BarMask;
 
    void Start()
    {
        
    }

    public void Cmd_RefreshGuestSpineInfo()
    {
        Lv_Show.text = CurrectGuestData.NowLv.ToString();
        // Float division: 30 of 120 experience gives a fill of 0.25.
        Exp_Bar.fillAmount = (float)CurrectGuestData.NowExp / (float)CurrectGuestData.NowNeedExp;
        // Only the first prefab whose GuestType equals the guest ID is used. With no match, no
        // unit is spawned, CurrectSpine stays null and Update returns at once.
        foreach (GuestPerfabInfo a in QuestData_GuestInfo.Instance.Guest_Prefabs)
        {
            if (a.GuestType==CurrectGuestData.ID)
            {
                GameObject guestUnit = Instantiate(a.GuestPrefab_Unit,SaveSlot.transform);
                guestUnit.GetComponent<GuestAction>().CurrectGuestInfo = new GuestInfo();
                guestUnit.GetComponent<GuestAction>().CurrectGuestInfo.GuestType = a.GuestType;
                // The gameplay and shadow scripts are disabled so the spawned copy only displays.
                guestUnit.GetComponent<GuestAction>().enabled = false;

                CurrectSpine = guestUnit.GetComponentInChildren<SkeletonGraphic>();
                // Zeroing both factors keeps the strip's movement from feeding into the skeleton's
                // physics.
                CurrectSpine.PhysicsPositionInheritanceFactor = new Vector2(0, 0);
                CurrectSpine.PhysicsRotationInheritanceFactor = 0;
                guestUnit.GetComponentInChildren<GuestAction_Shadow>().enabled = false;
                Active = 2;
                AniName = "待机";
                // The last animation whose name contains the literal wins; if none does, the
                // literal itself is used.
                foreach (Spine.Animation al in CurrectSpine.SkeletonData.Animations)
                {
                    if (al.Name.Contains("待机"))
                    {
                        AniName = al.Name;
                    }
                }

                // Track 0 starts empty; the animation only plays once Update sees this guest
                // selected.
                CurrectSpine.AnimationState.SetEmptyAnimation(0, 0 );
                Manager.NowLoadCount +=1;
                break;
            }
        }
    }

    void Update()
    {
        if (CurrectSpine == null)
        {
            return;
        }

        if (Active>0)
        {
            Active--;
            if (Active<=0)
            {
                CurrectSpine.AnimationState.SetEmptyAnimation(0, 0 );
            }
        }

        // Select remembers the last state, so the animation is started or cleared only when
        // selection changes, not restarted every frame.
        if (Manager.SelectingGuestData==CurrectGuestData&&Select==false)
        {
            Select = true;
            CurrectSpine.AnimationState.SetAnimation(0,AniName,true);
            CurrectSpine.color = SelectColor;
        }
        
        if (Manager.SelectingGuestData!=CurrectGuestData&&Select==true)
        {
            Select = false;
            CurrectSpine.AnimationState.SetEmptyAnimation(0, 0 );
        }

        if (Manager.SelectingGuestData==CurrectGuestData)
        {
            BarMask.SetActive(false);
            Animator.Play("呼吸");
            CurrectSpine.color = SelectColor;
            UnitShow.transform.localScale = new Vector3(1.55f,1.55f,1.55f);
            if (AniUnit.transform.parent!=SelectGrid.transform)
            {
                AniUnit.transform.SetParent(SelectGrid.transform);
            }
        }
        else
        {
            BarMask.SetActive(true);
            if (AniUnit.transform.parent!=BaseGrid.transform)
            {
                AniUnit.transform.SetParent(BaseGrid.transform);
            }
            // Neighbours are the guests directly before or after the selection in GuestDataList.
            // With the selection at index 3, indexes 2 and 4 get NearColor and 0.8 scale.
            if (QuestData_GuestInfo.Instance.GuestDataList.IndexOf(CurrectGuestData)+1==QuestData_GuestInfo.Instance.GuestDataList.IndexOf(Manager.SelectingGuestData)||QuestData_GuestInfo.Instance.GuestDataList.IndexOf(CurrectGuestData)-1==QuestData_GuestInfo.Instance.GuestDataList.IndexOf(Manager.SelectingGuestData))
            {
                Animator.Play("标准");
                CurrectSpine.color = NearColor;
                UnitShow.transform.localScale = new Vector3(0.8f,0.8f,0.8f);
            }
            else
            {
                Animator.Play("标准");
                CurrectSpine.color = FarColor;
                UnitShow.transform.localScale = new Vector3(0.5f,0.5f,0.5f);
            }
        }
    }

    public void Cmd_ButtonDown_Select()
    {
        // The panel rebuilds the skill icons for this guest; Update restyles every guest icon on
        // the next frame.
        Manager.SelectingGuestData = CurrectGuestData;
        Manager.Cmd_RefreshGrowInfo();
    }

    public void Cmd_ChangeSkin(string SkinID)
    {
        var skeleton = CurrectSpine.Skeleton;
        var skin = skeleton.Data.FindSkin(SkinID);
        // 设置皮肤
        skeleton.SetSkin(skin);
        // 刷新动画参数
        skeleton.SetSlotsToSetupPose();
    }
}
