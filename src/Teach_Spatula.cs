/*
 * Runs the spatula tutorial with four premise events. The start event follows item availability.
 * While TeachEvent02 is up and TeachEvent03 is not, the spatula is topped up to one charge
 * whenever it runs out and is not in use. Once TeachEvent03 turns active, the tutorial is saved as
 * taught.
 */
using System.Xml.Serialization;
using UnityEngine;
using UnityEngine.UI;
using System;

//多功能铲教程
public class Teach_Spatula : MonoBehaviour
{
    [Tooltip("引用道具管理器")] public SandyItemManager ItemManager;

    //多功能铲，由代码导入
    public SPItem Spatula;
    //触发事件
    public PremiseEventInfo TeachEvent00;
    //无漆提示
    public PremiseEventInfo TeachEvent01;
    //遍历提示
    public PremiseEventInfo TeachEvent02;
    //完成事件
    public PremiseEventInfo TeachEvent03;

    //多功能铲脚本
    public SandyItem_Spatula SpatulaLogic;

    public TeachData TeachData;

    void Start()
    {
        //加载教程事件
        TeachEvent00.Cmd_LoadEvent();
        TeachEvent01.Cmd_LoadEvent();
        TeachEvent02.Cmd_LoadEvent();
        TeachEvent03.Cmd_LoadEvent();

        this.TeachData = QuestData_Calculator.Instance.AllTeachStatus.Cmd_FindTeachInfo("多功能铲教程");

        //获取多功能铲的引用
        foreach (var x in ItemManager.SPItemList)
        {
            if (x.ItemID == "多功能铲")
            {
                Spatula = x;
                break;
            }
        }
    }


    void Update()
    {
        //检测是否触发事件
        if (!TeachEvent00.PremiseEvent.Active)
        {
            //检测到可以使用多功能铲
            if (Spatula.Count > 0)
            {
                // This runs outside the taught check, so the start event is still raised after the
                // tutorial is done, once the item count is positive.
                TeachEvent00.PremiseEvent.Active = TeachEvent00.PremiseEventStatus;
            }
        }

        //在教程完成状态的逻辑失效
        if (!TeachData.BeenTeach)
        {
            //激活无漆提示，且玩家尚未结束无漆提示
            if (TeachEvent02.PremiseEvent.Active && !TeachEvent03.PremiseEvent.Active)
            {
                //没有多功能铲
                if (Spatula.Count <= 0)
                {
                    //不处于使用状态
                    if (!SpatulaLogic.NowUsing)
                    {
                        // Refilling to 1 only when Count is 0 or less and NowUsing is false keeps
                        // a charge available without replacing one being spent; the icon refresh
                        // makes the UI show it.
                        Spatula.Count = 1;
                        ItemManager.Cmd_RefreshItemIcon();
                    }
                }
            }
        }

        //检测教程是否完成
        if (TeachEvent03.PremiseEvent.Active && !TeachData.BeenTeach)
        {
            // The BeenTeach test in the condition makes this save run only once.
            TeachData.BeenTeach = true;
            //保存存档
            QuestData_Calculator.Instance.Cmd_SaveTeachData();
        }
    }
}
