/*
 * Plays the animation that matches a customer's current phase on its Spine skeleton. Each frame
 * Update compares Action.GuestPhase with ActionPhace_LocalSave and acts only on a change, setting
 * track 0 and turning ArtRect to a 0 or 180 degree Y rotation for phases 0, 1, 2 and 7. When any
 * animation completes, Cmd_ChangeHoldingAnimation moves phase 3002 on to 3003 and -3012 on to
 * -3013, and the next Update records that change.
 */
using UnityEngine;

public class IceGuestAction_Spine_Sandy : MonoBehaviour
{
    [Tooltip("角色的行动逻辑")]
    public IceGuestAction Action;

    [Tooltip("对应的Spine元件")]
    public Spine.Unity.SkeletonGraphic CurrectSpine;

    [Tooltip("顾客的行动状态_本地记录")]
    public int ActionPhace_LocalSave;

    [Tooltip("美术外壳元件")]
    public Transform ArtRect;
    // Start is called before the first frame update
    void Start()
    {
        // Starting at -1 makes the first Update treat phase 0 as a change and apply it.
        ActionPhace_LocalSave = -1;
        CurrectSpine.AnimationState.Complete += (a) =>
        {
            Cmd_ChangeHoldingAnimation();
        };
    }

    // Update is called once per frame
    void Update()
    {
        // Acting only on a change keeps SetAnimation from restarting the animation every frame;
        // phases without a case are still recorded but change nothing visible.
        if (ActionPhace_LocalSave!= Action.GuestPhase)
        {
            ActionPhace_LocalSave = Action.GuestPhase;

            switch (ActionPhace_LocalSave)
            {
                case 0:
           
                    CurrectSpine.AnimationState.SetAnimation(0,"移动",true);
                    if (Action.StartPoint.x<Action.followPosition.x)
                    {
                        ArtRect.localEulerAngles = new Vector3(0,180,0);
                    }
                    else
                    {
                        ArtRect.localEulerAngles = new Vector3(0,0,0);
                    }
           
                    break;
          
                case 1:
           
                    CurrectSpine.AnimationState.SetAnimation(0,"待机",true);
                    ArtRect.localEulerAngles = new Vector3(0,0,0);
           
                    break;
          
                case 2:
         
         
                    CurrectSpine.AnimationState.SetAnimation(0,"移动",true);
                    ArtRect.localEulerAngles = new Vector3(0,180,0);
        
                    break;
          
                case 7:
           
                    CurrectSpine.AnimationState.SetAnimation(0,"送东西",false);
                    ArtRect.localEulerAngles = new Vector3(0,0,0);
                    break;
            }
        }
    }

    /// <summary>
    /// Reads the last recorded phase, so it can lag the live GuestPhase by up to one frame.
    /// </summary>
    public void Cmd_ChangeHoldingAnimation()
    {
        switch (ActionPhace_LocalSave)
        {
          
            case 3002:
               
                Action.GuestPhase = 3003;
               
                break;
          
            case -3012:
           
                Action.GuestPhase = -3013;
         
                break;
        }
    }
}
