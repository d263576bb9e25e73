/*
 * Drives the like-mode tutorial through prompt events. It starts when QuestEventManager reports
 * LikeMode and shows the like prompt when ComboEvent turns active. After KeepTimer seconds it
 * raises the combo prompt, marks the tutorial taught and saves. TeachMode on
 * Animation_SquidwardTentacles stays true from the start until that timeout.
 */
using System.Xml.Serialization;
using UnityEngine;
using UnityEngine.UI;

//集赞模式教学
public class Teach_LikeMode : MonoBehaviour
{
    //触发事件
    public PremiseEventInfo TeachEvent00;
    //结束事件
    public PremiseEventInfo TeachEvent01;
    //点赞提示
    public PremiseEventInfo TeachEvent02;
    //连击提示
    public PremiseEventInfo TeachEvent03;

    public TeachData TeachData;

    public PremiseEventInfo ComboEvent;


    //是否已经判定连击三次
    public int ComboCount;

    //集赞管理器
    public LikeMode_Manager LikeManager;

    //停留已完成一次教学的状态一段时间
    public float KeepTimer;

    void Start()
    {
        //加载教程事件
        TeachEvent00.Cmd_LoadEvent();
        TeachEvent01.Cmd_LoadEvent();
        TeachEvent02.Cmd_LoadEvent();
        TeachEvent03.Cmd_LoadEvent();
        ComboEvent.Cmd_LoadEvent();
        this.TeachData = QuestData_Calculator.Instance.AllTeachStatus.Cmd_FindTeachInfo("集赞模式教程");
    }


    void Update()
    {
        //在教程完成状态的逻辑失效
        if (!TeachData.BeenTeach)
        {
            //检测是否触发开始
            if (!TeachEvent00.PremiseEvent.Active)
            {
                //若判定为集赞模式触发
                if (QuestEventManager.Instance.LikeMode)
                {
                    //覆盖右上角iuput提示
                    Animation_SquidwardTentacles.Instance.TeachMode = true;
                    TeachEvent00.PremiseEvent.Active = true;
                }
            }

            //检测结束条件
            if (TeachEvent00.PremiseEvent.Active && ComboEvent.PremiseEvent.Active)
            {
                // Guarded so TeachEvent02 is written only once, even though ComboEvent stays
                // active.
                if (!TeachEvent02.PremiseEvent.Active)
                {
                    TeachEvent02.PremiseEvent.Active = true;
                }
            }

            //点赞提示的持续时间
            if (TeachEvent00.PremiseEvent.Active && TeachEvent02.PremiseEvent.Active)
            {
                // This countdown has no positive check and keeps subtracting past zero, but the
                // stage still ends only once. TeachEvent03, set below, completes the tutorial in
                // the same Update, and the outer check then blocks later frames. With KeepTimer 2,
                // the combo prompt comes about two seconds after the like prompt.
                KeepTimer -= Time.deltaTime;
                if (KeepTimer <= 0)
                {
                    Animation_SquidwardTentacles.Instance.TeachMode = false;
                    TeachEvent03.PremiseEvent.Active = true;
                }
            }

            //最终的完成检测
            if (TeachEvent03.PremiseEvent.Active)
            {
                TeachData.BeenTeach = true;
                //保存存档
                QuestData_Calculator.Instance.Cmd_SaveTeachData();
            }
        }
    }
}
