/*
 * Drives the adventurer guest's conch skill from the shared GuestAction phase each frame. In phase
 * 1, at the front of the line, it starts the conch animation once. In phase 21 it adds the item
 * "神奇海螺" once. Phase 2 clears both flags and SkillMode, so the sequence can run again.
 */
using UnityEngine;

public class GuestAction_Adventurer : MonoBehaviour
{
    [Tooltip("对应的角色脚本")]
    public GuestAction CurrectAction;

    [Tooltip("拿出神奇海螺")]
    public bool TakeConch;

    [Tooltip("给出海螺")]
    public bool BeenGive;

    public GuestAction_Spine_Adventurer CurrectSpine;

    public void Cmd_GetConch()
    {
        SandyItemManager.Instance.Cmd_AddItem("神奇海螺", 1, this.gameObject);      
    }


    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if(TakeConch == false && CurrectAction.GuestPhase == 1 && CurrectAction.TopLineActive == true)
        {
            // For example, with a KeepTime of 20 the skill starts once Timer passes 6.
            if(CurrectAction.Timer / CurrectAction.KeepTime > 0.3f)
            {
                TakeConch = true;
                CurrectAction.SkillMode = true;
                CurrectSpine.CurrectSpine.AnimationState.SetAnimation(0, "神奇海螺开始中", false);
                CurrectSpine.TakeConch = true;
            }
        }

        if(CurrectAction.GuestPhase == 21 && BeenGive == false )
        {
            BeenGive = true;
            Cmd_GetConch();
        }

        if(CurrectAction.GuestPhase == 2)
        {
            CurrectAction.SkillMode = false;
            TakeConch = false;
            BeenGive = false;
        }
    }
}
