/*
 * Animates the Mrs Puff guest. Start picks a name from the entries that match the guest type,
 * applies the normal skin, collects the animation names and hooks completions. Each phase change
 * sets a skin, an animation and a facing; the failed exit and phase 5 switch to the swollen skin.
 * A separate check switches the waiting animation once more than half the patience time has
 * passed, and sets SkillMode on the shared Action. Completions of the one-shot animations advance
 * phases 3002 and -3012 to their next values.
 */
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;
using Spine;
public class IceGuestAction_Spine_MisPuff : MonoBehaviour
{
    [Tooltip("角色的行动逻辑")] public IceGuestAction Action;
    [Tooltip("对应的Spine元件")] public SkeletonGraphic CurrectSpine;
    [Tooltip("顾客（包含流浪汉[胖头鱼]在内）的Spine造型信息")] public List<GuestSpineInfo> GuestSpineInfoList;
    [Tooltip("此角色选取的Spine的名字")] public string SelectSpineName;
    [Tooltip("此角色Spine包含的动画名称列表")] public List<string> AnimationNameList;
    [Tooltip("顾客的行动状态_本地记录")] public int ActionPhace_LocalSave;
    [Tooltip("等待时间过半")] public bool KeepTime_OverHalf;
    [Tooltip("美术外壳元件")] public Transform ArtRect;
    // Start is called before the first frame update
    void Start()
    {
        foreach (var item in GuestSpineInfoList)
        {
            // When several entries match the guest type, the last one wins. A random name is taken
            // from its GuestSpineID list.
            if(item.GuestType == Action.CurrectGuestInfo.GuestType){
               SelectSpineName = item.GuestSpineID[Random.Range(0,item.GuestSpineID.Count)];
            }
        }
        Cmd_ChangeSkin("泡芙西部");
        AnimationNameList = new List<string>();
        foreach(var item in CurrectSpine.SkeletonData.Animations){
            AnimationNameList.Add(item.Name);
        } 
        // Starting from -1 makes the first Update apply the current phase, unless that phase is
        // -1.
        ActionPhace_LocalSave = -1;
        CurrectSpine.AnimationState.Complete += delegate{Cmd_ChangeHoldingAnimation();};
    }

    // Update is called once per frame
    void Update()
    {
        if(ActionPhace_LocalSave != Action.GuestPhase){
            ActionPhace_LocalSave = Action.GuestPhase;
            switch(ActionPhace_LocalSave){
                case 0:
                    Cmd_ChangeSkin("泡芙西部");
                    CurrectSpine.AnimationState.SetAnimation(0,"移动",true);
                    if(Action.StartPoint.x<Action.followPosition.x){
                        ArtRect.localEulerAngles = new Vector3(0,180,0);
                    }else{
                        ArtRect.localEulerAngles = new Vector3(0,0,0);
                    }
                break;

                case 1:
                    Cmd_ChangeSkin("泡芙西部");
                    // SkillMode is set by the over-half check below, so a guest that returns to
                    // phase 1 resumes the over-half idle.
                    if(Action.SkillMode){
                        CurrectSpine.AnimationState.SetAnimation(0,"待机过半",true);
                    }else{
                        CurrectSpine.AnimationState.SetAnimation(0,"待机",true);
                    }
                    ArtRect.localEulerAngles = new Vector3(0,0,0);
                break;

                case 2:
                    if(Action.OrderComplete){
                        Cmd_ChangeSkin("泡芙西部");
                        CurrectSpine.AnimationState.SetAnimation(0,"移动",true);
                        ArtRect.localEulerAngles = new Vector3(0,180,0);
                    }else{
                        Cmd_ChangeSkin("泡芙西部膨胀");
                        // The switch runs only when the phase changes, so the speed is multiplied
                        // once per entry into phase 2. For example, a rate of 1 becomes 1.5.
                        Action.MoveSpeedRate =Action.MoveSpeedRate * 1.5f;
                        CurrectSpine.AnimationState.SetAnimation(0,"吹飞",true);
                        ArtRect.localEulerAngles = new Vector3(0,0,0);
                    }
                break;

                case 3000:
                    Cmd_ChangeSkin("泡芙西部");
                    CurrectSpine.AnimationState.SetAnimation(0,"移动",true);
                    ArtRect.localEulerAngles = new Vector3(0,180,0);
                break;

                case 3001:
                    Cmd_ChangeSkin("泡芙西部");
                    CurrectSpine.AnimationState.SetAnimation(0,"待机",true);
                    ArtRect.localEulerAngles = new Vector3(0,0,0);
                break;

                case 3002:
                    Cmd_ChangeSkin("泡芙西部");
                    // Played without looping, so Complete fires once when eating ends and
                    // Cmd_ChangeHoldingAnimation moves the guest to phase 3003.
                    CurrectSpine.AnimationState.SetAnimation(0,"吃冰",false);
                    ArtRect.localEulerAngles = new Vector3(0,0,0);
                break;

                case -1001:
                    Cmd_ChangeSkin("泡芙西部");
                    CurrectSpine.AnimationState.SetAnimation(0,"移动",true);
                    ArtRect.localEulerAngles = new Vector3(0,180,0);
                break;

                case -1002:
                    Cmd_ChangeSkin("泡芙西部");
                    CurrectSpine.AnimationState.SetAnimation(0,"待机",true);
                    ArtRect.localEulerAngles = new Vector3(0,180,0);
                break;

                case -3011:
                    Cmd_ChangeSkin("泡芙西部");
                    CurrectSpine.AnimationState.SetAnimation(0,"待机",true);
                    ArtRect.localEulerAngles = new Vector3(0,0,0);
                break;

                case -3012:
                    Cmd_ChangeSkin("泡芙西部");
                    CurrectSpine.AnimationState.SetAnimation(0,"待机",false);
                    // The bounce plays on SpecialAnimator next to the Spine idle. When the
                    // non-looping idle completes, the handler moves the guest to -3013.
                    Action.SpecialAnimator.Play("通用动画_弹跳");
                    ArtRect.localEulerAngles = new Vector3(0,0,0);
                break;

                case -500:
                Cmd_ChangeSkin("泡芙西部");
                    CurrectSpine.AnimationState.SetAnimation(0,"待机",true);
                    ArtRect.localEulerAngles = new Vector3(0,0,0);
                break;

                case 5:
                    Cmd_ChangeSkin("泡芙西部膨胀");
                    CurrectSpine.AnimationState.SetAnimation(0,"膨胀",false);
                    ArtRect.localEulerAngles = new Vector3(0,0,0);
                break;

            }
        }

        // For example, with KeepTime 20, a Timer of 10.1 gives 0.505 and triggers this.
        // KeepTime_OverHalf is never cleared in this class, so it fires at most once per
        // component.
        if(Action.GuestPhase == 1 && Action.Timer/Action.KeepTime>0.5f && !KeepTime_OverHalf){
            KeepTime_OverHalf = true;
            Action.SkillMode = true;
            Cmd_ChangeSkin("泡芙西部");
            CurrectSpine.AnimationState.SetAnimation(0,"待机过半",true);
            ArtRect.localEulerAngles = new Vector3(0,0,0);
        }
    }

    /// <summary>
    /// Only the two one-shot phases move forward; every other completion, including looping ones,
    /// does nothing.
    /// </summary>
    public void Cmd_ChangeHoldingAnimation(){
        switch (ActionPhace_LocalSave)
        {
            case 3002:
            Action.GuestPhase  =3003;
            break;

            case -3012:
            Action.GuestPhase = -3013;
            break;

            default:
            break;
        }
        
    }

    /// <summary>
    /// FindSkin looks the skin up by name. SetSlotsToSetupPose makes the new skin's attachments
    /// show at once instead of keeping the old ones.
    /// </summary>
    public void Cmd_ChangeSkin(string SkinID){
        Spine.Skeleton skeleton = CurrectSpine.Skeleton;
        Spine.Skin skin = skeleton.Data.FindSkin(SkinID);
        skeleton.SetSkin(skin);
        skeleton.SetSlotsToSetupPose();
    }
}
