/*
 * Shows and cycles the player character on a selection screen, reading and writing PlayerMode on
 * QuestData_Calculator.Instance. Start syncs the button animator to the stored mode, brings the
 * matching CharacterSpine entry to the front, and plays idle on either the sponge or the gold
 * skeleton pair while clearing the other pair. Cmd_ChangePlayerMode advances PlayerMode, wrapping
 * at the length of PlayerNameList, and repeats that visual sync. It then saves the settings and
 * rebuilds the quest icons.
 */
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;

public class QuestData_ChangePlayerMode : MonoBehaviour
{
    [Tooltip("引用数据管理器")]
    public QuestData_Calculator Manager;
    [Tooltip("切换动画")]
    public Animator ButtonAnimator;
    public List<GameObject> CharacterSpine;
    public SkeletonGraphic Sponge_Spine;
    public SkeletonGraphic Sponge_Spine_Shadow;
    public SkeletonGraphic Gold_Spine;
    public SkeletonGraphic Gold_Spine_Shadow;


    // Start is called before the first frame update
    void Start()
    {
        // The Inspector reference is replaced by the singleton, so Manager always points at the
        // shared instance from here on.
        Manager = QuestData_Calculator.Instance;

        ButtonAnimator.SetInteger("PlayerMode", Manager.PlayerMode);

        // CharacterSpine is indexed by PlayerMode, so it needs one entry per mode value.
        // SetAsLastSibling draws that character above its UI siblings.
        CharacterSpine[Manager.PlayerMode].transform.SetAsLastSibling();

        // PlayerMode 1 shows the gold skeletons with the 有铲待机 idle. Every other value shows the
        // sponge skeletons.
        if (Manager.PlayerMode != 1)
        {
            Sponge_Spine.AnimationState.SetAnimation(0, "待机", true);
            Sponge_Spine_Shadow.AnimationState.SetAnimation(0, "待机", true);
            Gold_Spine.AnimationState.SetEmptyAnimation(0, 0);
            Gold_Spine_Shadow.AnimationState.SetEmptyAnimation(0, 0);
        }
        else
        {
            Sponge_Spine.AnimationState.SetEmptyAnimation(0, 0);
            Sponge_Spine_Shadow.AnimationState.SetEmptyAnimation(0, 0);
            Gold_Spine.AnimationState.SetAnimation(0, "有铲待机", true);
            Gold_Spine_Shadow.AnimationState.SetAnimation(0, "有铲待机", true);
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// 指令_变更玩家形象
    /// </summary>
    public void Cmd_ChangePlayerMode()
    {
        // Clicks are ignored while base layer 0 is in the 切换 state, so a running switch animation
        // cannot be stacked with another change.
        if (!ButtonAnimator.GetCurrentAnimatorStateInfo(0).IsName("切换"))
        {
            Manager.PlayerMode++;
            // Example: with three names in PlayerNameList, PlayerMode 2 becomes 3 and wraps to 0.
            if (Manager.PlayerMode >= Manager.PlayerNameList.Count)
            {
                Manager.PlayerMode = 0;
            }

            CharacterSpine[Manager.PlayerMode].transform.SetAsLastSibling();

            // Only modes 0 and 1 write the animator parameter. A higher mode leaves it at its
            // previous value.
            switch (Manager.PlayerMode)
            {
                case 0:
                    ButtonAnimator.SetInteger("PlayerMode", 0);
                    break;
                case 1:
                    ButtonAnimator.SetInteger("PlayerMode", 1);
                    break;
            }
                
            if (Manager.PlayerMode != 1)
            {
                Sponge_Spine.AnimationState.SetAnimation(0, "待机", true);
                Sponge_Spine_Shadow.AnimationState.SetAnimation(0, "待机", true);
                Gold_Spine.AnimationState.SetEmptyAnimation(0, 0);
                Gold_Spine_Shadow.AnimationState.SetEmptyAnimation(0, 0);
            }
            else
            {
                Sponge_Spine.AnimationState.SetEmptyAnimation(0, 0);
                Sponge_Spine_Shadow.AnimationState.SetEmptyAnimation(0, 0);
                Gold_Spine.AnimationState.SetAnimation(0, "有铲待机", true);
                Gold_Spine_Shadow.AnimationState.SetAnimation(0, "有铲待机", true);
            }

            // Saving and rebuilding the icons happen after PlayerMode is updated, so both use the
            // new value.
            Manager.Cmd_SaveGameSetting();

            QuestData_IconCreator.Instance.Cmd_QuestIconCreat();
        }
    }
}
