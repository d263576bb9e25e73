/*
 * Tracks the chocolate item tutorial. Start finds the SPItem with the matching ID in
 * SandyItemManager and loads saved progress. Update raises the start event once the item's Count
 * is positive, and marks the tutorial taught and saves once the end event is active.
 */
using System.Xml.Serialization;
using UnityEngine;
using UnityEngine.UI;

//巧克力教程
public class Teach_Choco : MonoBehaviour
{
    [Tooltip("引用道具管理器")] public SandyItemManager ItemManager;

    //巧克力，由代码导入
    public SPItem Choco;
    //触发事件
    public PremiseEventInfo TeachEvent00;
    //结束事件
    public PremiseEventInfo TeachEvent01;

    //教程数据
    public TeachData TeachData;

    void Start()
    {
        //加载教程事件
        TeachEvent00.Cmd_LoadEvent();
        TeachEvent01.Cmd_LoadEvent();
        this.TeachData = QuestData_Calculator.Instance.AllTeachStatus.Cmd_FindTeachInfo("巧克力教程");

        //获取巧克力引用
        foreach (var x in ItemManager.SPItemList)
        {
            if (x.ItemID == "巧克力")
            {
                // If no item has that ID, Choco keeps its inspector value.
                Choco = x;
                break;
            }
        }
    }


    void Update()
    {
        //在教程完成状态的逻辑失效
        if (!TeachData.BeenTeach)
        {
            //检测是否触发事件
            if (!TeachEvent00.PremiseEvent.Active)
            {
                //检测到使用巧克力
                if (Choco.Count > 0 )
                {
                    // Copies the required status rather than true, so the event changes only if
                    // the configured status is true; otherwise this check repeats every frame.
                    TeachEvent00.PremiseEvent.Active = TeachEvent00.PremiseEventStatus;
                }
            }

            //检测教程是否完成
            if (TeachEvent01.PremiseEvent.Active)
            {
                // Nothing in this class sets TeachEvent01. Once the tutorial is taught, the outer
                // check blocks this block, so the save runs once.
                TeachData.BeenTeach = true;
                //保存存档
                QuestData_Calculator.Instance.Cmd_SaveTeachData();
            }
        }
    }
}
