/*
 * Runs the start screen's Spine character and an Animator through an entry and exit. Once loading
 * ends, Update counts StartTimer down, then shows the Spine and plays "出现". Each completed
 * animation calls Cmd_ChangeHoldingAnimation, which either loops "待机" or, once Cmd_EnterMapScene
 * has set ChangeScene, hides the Spine and starts a 0.5-second EnterTimer whose end changes the
 * scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Spine;
using Spine.Unity;

public class UIEffect_StartScene : MonoBehaviour
{
    [Tooltip("对应的Spine元件")]
    public Spine.Unity.SkeletonGraphic CurrectSpine;
    public float StartTimer;

    public void Cmd_EnterMapScene()
    {
        // ChangeScene makes only the first call start the exit.
        if(ChangeScene == false)
        {
            ChangeScene = true;
            CurrectSpine.AnimationState.ClearTracks();

            TrackEntry x1 = CurrectSpine.AnimationState.SetAnimation(0, "出现", false);
            // Playing "出现" reversed makes it the exit animation, and its completion still reports
            // the name "出现", which Cmd_ChangeHoldingAnimation checks.
            x1.Reverse = true;

            YellowCookerAni.Play("海绵宝宝_出场");
        }
    }

    private void Start()
    {
        CurrectSpine.enabled = false;
        // The handler fires for every completion on this state, including each loop of "待机", but
        // only an "出现" completion acts.
        CurrectSpine.AnimationState.Complete += delegate
        {
            Cmd_ChangeHoldingAnimation();
        };
    }
    private void Update()
    {
        // Both timers stay frozen while loading is in progress.
        if(LoadBar_Manager.Instance.NowLoading)
        {

        }
        else
        {
            //主程序
            if (StartTimer > 0)
            {
                StartTimer -= Time.deltaTime;
                if (StartTimer <= 0)
                {
                    CurrectSpine.enabled = true;

                    CurrectSpine.AnimationState.SetAnimation(0, "出现", false);

                    YellowCookerAni.Play("海绵宝宝_入场");
                }
            }


            //副程序，进入场景
            if(EnterTimer>0)
            {
                EnterTimer-=Time.deltaTime;
                if(EnterTimer<=0)
                {
                    ChangeSceneUnit.Cmd_ChangeScene();
                }
            }

        }
    }

    public void Cmd_ChangeHoldingAnimation()
    {
        if (CurrectSpine.AnimationState.GetCurrent(0).Animation.Name=="出现")
        {
            if(ChangeScene == false)
            {
                CurrectSpine.AnimationState.SetAnimation(0, "待机", true);
            }
            else
            {
                //退场
                CurrectSpine.enabled = false;

                EnterTimer= 0.5f;
            }
        }
       
    }

    [Tooltip("海绵宝宝的位移动画")]
    public Animator YellowCookerAni;

    public bool ChangeScene;
    public GC_ChangeScene ChangeSceneUnit;
    public float EnterTimer;
}
