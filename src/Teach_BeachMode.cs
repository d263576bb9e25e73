/*
 * Walks the beach-mode tutorial through its stages by setting shared premise events. It starts at
 * once, advances when the beach mode reports NowLeave, then holds for KeepTimer seconds before
 * marking the tutorial taught and saving. While it runs,
 * Animation_SquidwardTentacles.Instance.TeachMode stays true. Once the save says taught, Update
 * does nothing.
 */
using System.Xml.Serialization;
using UnityEngine;
using UnityEngine.UI;

//沙滩模式教学
public class Teach_BeachMode : MonoBehaviour
{
    //触发事件
    public PremiseEventInfo TeachEvent00;
    //结束事件
    public PremiseEventInfo TeachEvent01;
    //沙滩提示
    public PremiseEventInfo TeachEvent02;

    public TeachData TeachData;
    //判断是否正在统计小费的数值
    public int LocalTipCount;
    //是否已经判定连击三次
    public int ComboCount;

    //等待过渡
    public bool Ready;
    //停留已完成一次教学的状态一段时间
    public float KeepTimer;

    void Start()
    {
        //加载教程事件
        TeachEvent00.Cmd_LoadEvent();
        TeachEvent01.Cmd_LoadEvent();
        TeachEvent02.Cmd_LoadEvent();
        this.TeachData = QuestData_Calculator.Instance.AllTeachStatus.Cmd_FindTeachInfo("沙滩模式教程");
    }


    void Update()
    {
        //在教程完成状态的逻辑失效
        if (!TeachData.BeenTeach)
        {
            //检测是否触发开始
            if (!TeachEvent00.PremiseEvent.Active)
            {
                //覆盖右上角iuput提示
                Animation_SquidwardTentacles.Instance.TeachMode = true;
                // Setting the start event on the first untaught frame makes this stage run only
                // once, because the check fails from then on.
                TeachEvent00.PremiseEvent.Active = true;
            }

            //检测是否进入沙滩
            if (TeachEvent00.PremiseEvent.Active && Animation_SquidwardTentacles.Instance.BeachMode.NowLeave && !TeachEvent01.PremiseEvent.Active)
            {
                TeachEvent01.PremiseEvent.Active = true;
            }

            //检测是否离开了沙滩
            if (TeachEvent01.PremiseEvent.Active && !Ready)
            {
                // Ready only latches the countdown on; nothing resets it.
                Ready = true;
                
            }

            //沙滩模式提示的持续时间
            if (Ready && KeepTimer > 0)
            {
                // The countdown runs only while KeepTimer is positive. With 3, it ends about three
                // seconds after Ready latches, and the completion below runs once because
                // KeepTimer is then no longer positive.
                KeepTimer -= Time.deltaTime;
                if (KeepTimer <= 0)
                {
                    TeachEvent02.PremiseEvent.Active = true;
                    TeachData.BeenTeach = true;
                    Animation_SquidwardTentacles.Instance.TeachMode = false;
                    //保存存档
                    QuestData_Calculator.Instance.Cmd_SaveTeachData();
                } 
            }


        }
    }
}
