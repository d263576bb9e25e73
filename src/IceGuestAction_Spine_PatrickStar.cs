/*
 * Animates the Patrick Star guest. It works like the other Spine guests: each phase change plays a
 * walk or idle animation, chosen by Cmd_GetCurrectAnimationName, and sets the facing. Separately,
 * when Action raises P_ChangeSelection, it plays a one-shot searching animation followed by idle,
 * then lowers the flag.
 */
using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;
using Spine;
public class IceGuestAction_Spine_PatrickStar : MonoBehaviour
{
    [Tooltip("角色的行动逻辑")] public IceGuestAction Action;
    [Tooltip("对应的Spine元件")] public SkeletonGraphic CurrectSpine;
    /// <summary>
    /// Nothing in this class assigns this name, so its inspector value decides whether
    /// character-specific animations are found.
    /// </summary>
    [Tooltip("此角色选取的Spine的名字")] public string SelectSpineName;
    [Tooltip("此角色Spine包含的动画名称列表")] public List<string> AnimationNameList;
    [Tooltip("顾客的行动状态_本地记录")] public int ActionPhace_LocalSave;
    [Tooltip("美术外壳元件")] public Transform ArtRect;
    // Start is called before the first frame update
    void Start()
    {
        AnimationNameList = new List<string>();
        foreach(var item in CurrectSpine.SkeletonData.Animations){
            AnimationNameList.Add(item.Name);
        } 
        // -1 makes the first Update apply the guest's current phase.
        ActionPhace_LocalSave = -1;
        CurrectSpine.AnimationState.Complete += delegate{Cmd_ChangeHoldingAnimation();};
    }

    // Update is called once per frame
    void Update()
    {
        // Only phases 0, 1 and 2 change the animation; other values just update the cache.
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

        // This check runs after the phase switch, so if both fire on the same frame the searching
        // animation replaces the phase animation.
        if(Action.P_ChangeSelection){
            string name = Cmd_GetCurrectAnimationName("找东西");
            CurrectSpine.AnimationState.SetAnimation(0,name,false);
            // A delay of 0 on AddAnimation queues the looping idle to start when the searching
            // animation finishes.
            CurrectSpine.AnimationState.AddAnimation(0,Cmd_GetCurrectAnimationName("待机"),true,0);
            ArtRect.localEulerAngles = new Vector3(0,0,0);
            // Clearing the shared flag makes the search play once per request.
            Action.P_ChangeSelection = false;
        }  
    }

    /// <summary>
    /// Runs after every completion, but only phases 3002 and -3012 are advanced.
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
        // Prefers "<SelectSpineName>_<action>" when the skeleton has it, and otherwise falls back
        // to the shared "通用_<action>" name.
        string AnimationName_1 = SelectSpineName+"_"+Action ;
        string AnimationName_2 = "通用_"+Action;
        if(AnimationNameList.Contains(AnimationName_1)){
            AnimationName_2 = AnimationName_1;
        }
        return AnimationName_2;
    }
}
