/*
 * Plays a guest's Spine animation to match its phase. Each frame it compares Action.GuestPhase
 * with a cached copy, and on a change it starts the animation for that phase and sets the facing.
 * Phases 0, 1 and 2 have animations; any other phase only updates the cache.
 */
using UnityEngine;
using Spine.Unity;
public class IceGuestAction_Spine_Base : MonoBehaviour
{
    [Tooltip("角色的行动逻辑")] public IceGuestAction Action;
    [Tooltip("对应的Spine元件")] public SkeletonGraphic CurrectSpine;
    [Tooltip("顾客的行动状态_本地记录")] public int ActionPhace_LocalSave;
    [Tooltip("美术外壳元件")] public Transform ArtRect;
    // Start is called before the first frame update
    void Start()
    {
        // Starting from -1 makes the first Update apply the guest's current phase, unless that
        // phase is itself -1.
        ActionPhace_LocalSave = -1;
        // Every animation completion, including each loop of a looping animation, calls
        // Cmd_ChangeHoldingAnimation. That method is empty here.
        CurrectSpine.AnimationState.Complete += delegate{Cmd_ChangeHoldingAnimation();};
    }

    // Update is called once per frame
    void Update()
    {
        if(ActionPhace_LocalSave != Action.GuestPhase){
            ActionPhace_LocalSave = Action.GuestPhase;
            switch(ActionPhace_LocalSave){
                case 0:
                    CurrectSpine.AnimationState.SetAnimation(0,"移动",true);
                    // Rotating the art 180 degrees about Y mirrors it, so the guest faces right
                    // when it starts left of its follow position.
                    if(Action.StartPoint.x<Action.followPosition.x){
                        ArtRect.localEulerAngles = new Vector3(0,180,0);
                    }else{
                        ArtRect.localEulerAngles = new Vector3(0,0,0);
                    }
                break;
                
                case 1:
                    CurrectSpine.AnimationState.SetAnimation(0,"待机",true);
                    ArtRect.localEulerAngles = new Vector3(0,0,0);
                break;


                case 2:
                    // A guest leaving in phase 2 uses the plain walk only if its order was
                    // completed, and otherwise uses the disappointed walk. Either way the art is
                    // mirrored.
                    if(Action.OrderComplete){
                        CurrectSpine.AnimationState.SetAnimation(0,"移动",true);
                    }else{
                        CurrectSpine.AnimationState.SetAnimation(0,"失望移动",true);
                    }
                    ArtRect.localEulerAngles = new Vector3(0,180,0);
                break;
            
            }
        }        
    }

    public void Cmd_ChangeHoldingAnimation(){
    }
}
