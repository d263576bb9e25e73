/*
 * Shows a warning icon and sound while an auto-change unit's punish timer is past ActiveRate of
 * its length, and meanwhile keeps the character's burning clip alive.
 */
using UnityEngine;

//自动换菜的惩罚模式UI显示
public class UI_AutoChange_PunishShow : MonoBehaviour
{
    #region 声明引用
    //指定的事件
    public EventUnit_AutoChange CurrectAutoChange;

    //界面显示相关-图标、音效
    public GameObject Icon;
    public AudioSource CurrectSoundEffect;

    //界面显示触发的时间比例
    public float ActiveRate;

    //当前是否激活
    public bool NowActive;

    public Animation_SquidwardTentacles SquidwardTentaclesAni;
    #endregion

    #region 声明方法
    void Start()
    {
        //默认关闭图标和音效
        NowActive = false;
        Icon.SetActive(false);
        CurrectSoundEffect.Stop();

        if (GameObject.Find("章鱼哥Spine动画") != null)
        {
            SquidwardTentaclesAni = GameObject.Find("章鱼哥Spine动画").GetComponent<Animation_SquidwardTentacles>();
        }
    }

    void Update()
    {
        // The character is looked up by object name, and the lookup is retried each frame until it
        // is found.
        if (SquidwardTentaclesAni == null && GameObject.Find("章鱼哥Spine动画") != null)
        {
            SquidwardTentaclesAni = GameObject.Find("章鱼哥Spine动画").GetComponent<Animation_SquidwardTentacles>();
        }

        // With ActiveRate 0.5 and PunishTime 10 the icon turns on once PunishTimer passes 5;
        // NowActive makes Play and Stop run only on changes.
        if (CurrectAutoChange.PunishMode && (CurrectAutoChange.PunishTimer / CurrectAutoChange.PunishTime) > ActiveRate)
        {
            if(!NowActive)
            {
                NowActive = true;
                Icon.SetActive(true);
                CurrectSoundEffect.Play();
            }
        }
        else
        {
            if (NowActive)
            {
                NowActive = false;
                Icon.SetActive(false);
                CurrectSoundEffect.Stop();
            }
        }

        if (NowActive && SquidwardTentaclesAni != null)
        {
            // Refreshed every frame to 0.2, so the burning clip ends about 0.2 seconds after the
            // icon goes off.
            SquidwardTentaclesAni.SomethingBurn = 0.2f;
        }
    }
    #endregion

}
