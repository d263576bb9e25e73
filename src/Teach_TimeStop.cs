/*
 * Sets QuestEventManager.QuestStart to true on the first frame its premise event, resolved from
 * EventCenter in Start, becomes active; the private Active latch keeps this from repeating.
 */
using System.Xml.Serialization;
using UnityEngine;
using UnityEngine.UI;

//教程中顾客停顿，焦点为教程
public class Teach_TimeStop : MonoBehaviour
{
    //触发事件
    public PremiseEventInfo CurrectEvent;
    //当前状态
    private bool Active;

    void Start()
    {
        //一次加载正在执行的教程只需加载一次
        CurrectEvent.PremiseEvent = EventCenter.Instance.Cmd_ReturnCurrectEvent(CurrectEvent.PremiseEventID);
    }

    
    void Update()
    {
        if (!Active && CurrectEvent.PremiseEvent.Active)
        {
            Active = true;
            QuestEventManager.Instance.QuestStart = true;
        }
    }
}
