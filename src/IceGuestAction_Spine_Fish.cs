/*
 * Animates an anchovy-type guest. Start picks one of two skeleton assets at random, rebuilds the
 * SkeletonGraphic, applies a fixed skin and records every animation name in the skeleton. On each
 * phase change, Update plays the walk or idle animation through Cmd_GetCurrectAnimationName, which
 * prefers a name specific to the chosen skeleton. Animation completions can advance two special
 * phases.
 */
using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;
using Spine;
public class IceGuestAction_Spine_Fish : MonoBehaviour
{
    [Tooltip("角色的行动逻辑")] public IceGuestAction Action;
    [Tooltip("对应的Spine元件")] public SkeletonGraphic CurrectSpine;
    [Tooltip("凤尾鱼的Spine元件")] public List<SkeletonDataAsset> FishSpine;
    [Tooltip("顾客（包含流浪汉[胖头鱼]在内）的Spine造型信息")] public List<GuestSpineInfo> GuestSpineInfoList;
    [Tooltip("此角色选取的Spine的名字")] public string SelectSpineName;
    [Tooltip("此角色Spine包含的动画名称列表")] public List<string> AnimationNameList;
    [Tooltip("顾客的行动状态_本地记录")] public int ActionPhace_LocalSave;
    [Tooltip("美术外壳元件")] public Transform ArtRect;
    // Start is called before the first frame update
    void Start()
    {
        // Unity's integer Random.Range excludes the upper bound, so this gives 0 or 1, and each
        // picks the matching FishSpine entry and name.
        int Rannumb = Random.Range(0,2);
        if( Rannumb== 1){
            CurrectSpine.skeletonDataAsset = FishSpine[1];
            SelectSpineName = "凤尾鱼2";
        }else{
            CurrectSpine.skeletonDataAsset = FishSpine[0];
            SelectSpineName = "凤尾鱼";
        }
        // Initialize(true) rebuilds the skeleton from the newly assigned asset. The Skeleton, skin
        // and animation lookups below need the rebuilt skeleton.
        CurrectSpine.Initialize(true);
        string SkinID = "客人/西部";
        Spine.Skeleton skeleton = CurrectSpine.Skeleton;
        Spine.Skin skin = skeleton.Data.FindSkin(SkinID);
        skeleton.SetSkin(skin);
        // Resetting slots to the setup pose makes the new skin's attachments show straight away.
        skeleton.SetSlotsToSetupPose();
        AnimationNameList = new List<string>();
        // This list is what Cmd_GetCurrectAnimationName searches, so it must be filled before
        // Update first runs.
        foreach(var item in CurrectSpine.SkeletonData.Animations){
            AnimationNameList.Add(item.Name);
        } 
        ActionPhace_LocalSave = -1;
        CurrectSpine.AnimationState.Complete += delegate{Cmd_ChangeHoldingAnimation();};

    }

    // Update is called once per frame
    void Update()
    {
        // Animations change only when the phase changes. Phases without a case, such as 3002,
        // leave the current animation playing.
        if(ActionPhace_LocalSave != Action.GuestPhase){
            string CurrectAnimation = "";
            ActionPhace_LocalSave = Action.GuestPhase;
            switch(ActionPhace_LocalSave){
                case 0:
                    CurrectAnimation = Cmd_GetCurrectAnimationName("走动");
                    CurrectSpine.AnimationState.SetAnimation(0,CurrectAnimation,true);
                    if(Action.StartPoint.x<Action.followPosition.x){
                        ArtRect.localEulerAngles = new Vector3(0,180,0);
                    }else{
                        ArtRect.localEulerAngles = new Vector3(0,0,0);
                    }
                break;
                
                case 1:
                    CurrectAnimation = Cmd_GetCurrectAnimationName("待机");
                    CurrectSpine.AnimationState.SetAnimation(0,CurrectAnimation,true);
                    ArtRect.localEulerAngles = new Vector3(0,0,0);
                break;


                case 2:
                    CurrectAnimation = Cmd_GetCurrectAnimationName("走动");
                    CurrectSpine.AnimationState.SetAnimation(0,CurrectAnimation,true);
                    ArtRect.localEulerAngles = new Vector3(0,180,0);
                break;
            
            }
        }
           
    }

    /// <summary>
    /// Runs on every animation completion. Phase 3002 advances to 3003 and -3012 advances to -3013
    /// when the current animation ends; other phases are left alone.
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
    /// 返回此角色的对应名称信息
    /// </summary>
    /// <param name="Action"></param>
    /// <returns></returns>
    public string Cmd_GetCurrectAnimationName(string Action){
        // For example, with SelectSpineName "凤尾鱼2" and action "走动", this returns "凤尾鱼2_走动" if the
        // skeleton has it, and otherwise the shared "通用_走动".
        string AnimationName_1 = SelectSpineName+"_"+Action ;
        string AnimationName_2 = "通用_"+Action;
        if(AnimationNameList.Contains(AnimationName_1)){
            AnimationName_2 = AnimationName_1;
        }
        return AnimationName_2;
    }

    /// <summary>
    /// Serializable so GuestType and GuestSpineID lists can be edited in the inspector.
    /// </summary>
    [System.Serializable]
    public class GuestSpineInfo
    {
        [Tooltip("客人的类型。0：普通顾客  2：乞丐（胖头鱼）  3：派大星")]public int GuestType;
        [Tooltip("客人的皮肤名称")]public List<string> GuestSpineID;
    }
}
