/*
 * Runs a map-screen Spine effect through an appear, idle and reversed-appear sequence, then
 * changes scene. Start hides the skeleton and routes its Complete event to
 * Cmd_ChangeHoldingAnimation. Update counts StartTimer down to show the skeleton and play 出现, and
 * counts EnterTimer down to call GC_ChangeScene. After Cmd_EnterQuestScene, the completion
 * callback hides the skeleton and sets EnterTimer to 0.2 s instead of looping idle.
 */
using UnityEngine;
using Spine.Unity;

public class UIEffect_MapScene : MonoBehaviour
{
    [Tooltip("对应的Spine元件")]
    public SkeletonGraphic CurrectSpine;
    [Tooltip("开始的计时")]
    public float StartTimer;

    [Tooltip("触发场景切换")]
    public bool ChangeScene;
    [Tooltip("切换场景")]
    public GC_ChangeScene ChangeSceneUnit;
    [Tooltip("切换场景的计时")]
    public float EnterTimer;


    // Start is called before the first frame update
    void Start()
    {
        CurrectSpine.enabled = false;
        CurrectSpine.AnimationState.Complete += (Spine.TrackEntry a) => { Cmd_ChangeHoldingAnimation(); };
    }

    // Update is called once per frame
    void Update()
    {
        //计时器推动，开始特效播放
        if(StartTimer > 0)
        {
            StartTimer -= Time.deltaTime;
            if(StartTimer <= 0)
            {
                CurrectSpine.enabled = true;
                CurrectSpine.AnimationState.SetAnimation(0, "出现", false);
            }
        }

        //切换场景计时器推动
        if(EnterTimer > 0)
        {
            EnterTimer -= Time.deltaTime;
            if (EnterTimer <= 0)
            {
                ChangeSceneUnit.Cmd_ChangeScene();
            }
        }
    }

    /// <summary>
    /// 指令_进入料理场景
    /// </summary>
    public void Cmd_EnterQuestScene()
    {
        if (!ChangeScene)
        {
            ChangeScene = true;
            CurrectSpine.AnimationState.ClearTracks();
            // Reverse is set on the returned track entry, so the same animation plays backward.
            // The ChangeScene guard stops repeat calls from restarting it.
            CurrectSpine.AnimationState.SetAnimation(0, "出现", false).Reverse = true;
            
        }
    }

    /// <summary>
    /// 指令_变换为持续动画
    /// </summary>
    public void Cmd_ChangeHoldingAnimation()
    {
        // A looping 待机 also raises Complete on each loop, so the name check limits the reaction to
        // the end of 出现.
        if(CurrectSpine.AnimationState.GetCurrent(0).Animation.Name == "出现" )
        {
            if (!ChangeScene)
            {
                CurrectSpine.AnimationState.SetAnimation(0, "待机", true);
            }
            else
            {
                CurrectSpine.enabled = false;
                EnterTimer = 0.2f;
            }
        }
    }
}
