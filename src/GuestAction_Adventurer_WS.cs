/*
 * Runs the same conch sequence as the adventurer guest: the skill starts past 30% of KeepTime in
 * phase 1, a single "神奇海螺" item is added in phase 21, and the flags reset in phase 2. The
 * component switches itself off at Start when no QuestEventManager instance exists.
 */
using UnityEngine;

public class GuestAction_Adventurer_WS : MonoBehaviour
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
        if (QuestEventManager.Instance == null)
        {
            // A disabled component gets no Update calls, so none of the phase handling runs
            // without the quest manager.
            this.enabled = false;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (TakeConch == false && CurrectAction.GuestPhase == 1 && CurrectAction.TopLineActive == true)
        {
            if (CurrectAction.Timer / CurrectAction.KeepTime > 0.3f)
            {
                TakeConch = true;
                CurrectAction.SkillMode = true;
                CurrectSpine.CurrectSpine.AnimationState.SetAnimation(0, "神奇海螺开始中", false);
                CurrectSpine.TakeConch = true;
            }
        }

        // BeenGive stops the item from being added again on every frame that the phase stays at
        // 21.
        if (CurrectAction.GuestPhase == 21 && BeenGive == false)
        {
            BeenGive = true;
            Cmd_GetConch();
        }

        if (CurrectAction.GuestPhase == 2)
        {
            CurrectAction.SkillMode = false;
            TakeConch = false;
            BeenGive = false;
        }
    }
}
