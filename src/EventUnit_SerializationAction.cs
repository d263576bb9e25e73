/*
 * Turns pointer input into firing a numbered sequence of EventUnit_Transport_Out units, advancing
 * one slot per successful trigger. The trigger can be a click, a long press, a drag dropped on a
 * matching target, or a drag held over a target (type 3). On its first Update the component sorts
 * AllButton into three lists: a main ordered sequence, an extra sequence tried when a full lap of
 * the main one fires nothing, and append units fired two frames after a main firing. Input comes
 * either from the EventSystem handlers or from the Cmd_ButtonAction_* methods, which read
 * UI_MouseSpatula instead of PointerEventData. Both input paths share Active, MouseInZone and the
 * timers.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class EventUnit_SerializationAction : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    [HideInInspector]
    [Tooltip("接收到的所有按钮")]
    public List<EventUnit_Transport_Out> AllButton;

    [Tooltip("所有被此序列化执行的按钮包含的按钮逻辑")]
    public List<EventUnit_Transport_Out> ActiveButtons;
    [Tooltip("所有被此序列化执行的追加逻辑。执行完一次基础逻辑后，在下一帧执行此逻辑")]
    public List<EventUnit_Transport_Out> ActiveButtons_Append;
    [Tooltip("所有被此序列化执行的额外逻辑。基础逻辑全部无法执行时，执行此额外逻辑")]
    public List<EventUnit_Transport_Out> ActiveButtons_Extra;
    [HideInInspector]
    [Tooltip("执行序列化初始化")]
    public bool SerializetionActive;
    [Tooltip("现在执行到的序号")]
    public int NowActiveButton;
    [Tooltip("序号上限")]
    public int MaxCount;
    /// <summary>
    /// Countdown in Update calls rather than seconds; a main firing sets it to 2, and the append
    /// units fire when it reaches 0.
    /// </summary>
    public int AppendActiveDelay;
    [Tooltip("现在执行到的额外序列的序号")]
    public int NowActiveButton_Extra;
    [Tooltip("额外序列的序号上限")]
    public int MaxCount_Extra;
    [Tooltip("两次事件之间触发的间隔")]
    public float IntervalTime;
    [HideInInspector]
    [Tooltip("两次事件之间触发间隔的计时器")]
    public float IntervalTimer;
    [Header("特殊模式——————————————")]
    [Tooltip("有满的仓库才能触发")]
    public bool FullInventory;
    [Header("交互逻辑参数编辑———————————————————————")]
    [Tooltip("此序列化按钮的触发方式\n  0：点击 1、长按  2、拖动  3、摇晃")]
    public int ButtonType;

    [Tooltip("触发时间计时器，当计时器大于触发时间时，不再视作单击事件。")]
    private float ActiveTimer;
    [Header("点击事件的编辑参数————————")]
    [Tooltip("触发时间，现在默认为0.2秒")]
    private float ActiveTime = 0.3f;

    [Header("长按事件的编辑参数————————")]
    [Tooltip("满足长按事件所需的时间。因为点击事件的触发时间为0.2秒内，所以得设置在0.2秒以上")]
    public float PressTime;
    [HideInInspector]
    [Tooltip("长按事件的计时器")]
    public float PressTimer;

    [Header("拖动事件的编辑参数————————")]
    [Tooltip("拖动到指定位置的ID")]
    public string AreaID;
    [Tooltip("拖动事件触发时，按钮的初始位置")]
    private Vector2 StartPos;

    [Header("晃动事件的编辑参数————————")]
    [Tooltip("摇晃事件的触发周期阈值(摇晃多少时间触发)")]
    public float ShakeTime;
    [HideInInspector]
    [Tooltip("摇晃事件的触发计时器")]
    public float ShakeTimer;

    [Header("调试监测变量参数—————————")]
    [Tooltip("是否处于激活状态")]
    public bool Active;
    [HideInInspector]
    [Tooltip("按钮的UI坐标信息")]
    public RectTransform ButtonRect;
    [HideInInspector]
    [Tooltip("按钮的美术元件信息")]
    public Image ButtonArt;
    [Tooltip("判断鼠标是否在范围内")]
    public bool MouseInZone;
    [Tooltip("能被铲子交互")]
    public bool AbleActiveBySpatula;


    void Start()
    {
        //获取按钮本体的位置
        ButtonRect = GetComponent<RectTransform>();
        ButtonArt = GetComponent<Image>();
        // Captured once here, so moving the button after Start does not change the snap-back
        // point.
        StartPos = ButtonRect.anchoredPosition;
    }

    void Update()
    {
        if (!SerializetionActive)
        {
            SerializetionActive = true;
            Cmd_ButtonConfirm();
        }

        // Counts down in scaled time, while the click and press timers use unscaled time.
        if (IntervalTimer > 0)
        {
            IntervalTimer -= Time.deltaTime;
        }

        //根据不同按钮编辑器参数，进行计时
        switch (ButtonType)
        {
            case 0:
                Cmd_ButtonEvent_Click();
            break;
            case 1:
                Cmd_ButtonEvent_Press();
            break;
        }

        // Starting from 2, the first Update lowers it to 1 and the second to 0, which fires each
        // append unit that has AbleUse set and LeftCount at or below 0.
        if (AppendActiveDelay > 0)
        {
            AppendActiveDelay -= 1;
            if (AppendActiveDelay <= 0)
            {
                foreach (EventUnit_Transport_Out i in ActiveButtons_Append)
                {
                    // Append units ignore slot numbers and FullInventory.
                    if (i.AbleUse && i.LeftCount <= 0)
                    {
                        if (i.CurrectSoundEffect != null)
                        {
                            GlobalInventory.Instance.SoundEffectPlayer.PlayOneShot(i.CurrectSoundEffect);
                        }

                        i.LeftCount += i.ActiveCount;
                    }
                }
            }
        }
    }

    //确认按钮的列表信息
    public void Cmd_ButtonConfirm()
    {
        // Scans slot numbers upward from 0 and stops at the first slot that no main unit claims.
        // For example, units on {0}, {1} and {3} give slots 0 and 1 with MaxCount 1, and the unit
        // on 3 never enters the list. A unit listing two slots is added twice.
        ActiveButtons = new List<EventUnit_Transport_Out>();
        for (int i = 0; i < 9999; i++)
        {
            bool CanAdd = false;
            foreach(EventUnit_Transport_Out j in AllButton)
            {
                if (j.SerializationCount.Contains(i) && !j.ExtraLogic && !j.AppendLogic)
                {
                    ActiveButtons.Add(j);
                    MaxCount = i;
                    CanAdd = true;
                }
            }
            if (!CanAdd)
            {
                break;
            }
        }
        // Runs the same scan for ExtraLogic units. It appends to the existing ActiveButtons_Extra
        // list instead of a new one, as the append pass below does with its own list.
        for (int i = 0; i < 9999; i++)
        {
            bool CanAdd = false;
            foreach (EventUnit_Transport_Out j in AllButton)
            {
                if (j.SerializationCount.Contains(i) && j.ExtraLogic)
                {
                    ActiveButtons_Extra.Add(j);
                    MaxCount_Extra = i;
                    CanAdd = true;
                }
            }
            if (!CanAdd)
            {
                break;
            }
        }
        foreach(EventUnit_Transport_Out j in AllButton)
        {
            if (j.AppendLogic)
            {
                ActiveButtons_Append.Add(j);
            }
        }
    }

    /// <summary>
    /// Walks the main sequence from NowActiveButton and fires every ready unit in the first slot
    /// that has one. It stops there and then schedules the append units and the cooldown.
    /// </summary>
    public void Cmd_ButtonDown_Active()
    {
        if (ActiveButtons.Count <= 0)
        {
            return;
        }
        if (IntervalTimer > 0)
        {
            return;
        }

        bool ChangeStatus = false;
        // Remembers the starting slot so the loop can tell when it has gone a full lap.
        int OriginUnit = NowActiveButton;
        // Allows at most one lap. With MaxCount 2 and a start at slot 1, it tries slots 1, 2 and
        // 0, and then the index equals the origin again.
        for (int j = 0; j <= MaxCount; j++)
        {
            foreach (EventUnit_Transport_Out i in ActiveButtons)
            {
                if (i.SerializationCount.Contains(NowActiveButton))
                {
                    if (i.AbleUse && i.LeftCount <= 0)
                    {
                        if (FullInventory)
                        {
                            if (i.CurrectInventory != null)
                            {
                                // FullDetect becomes true as soon as any item still has room; the
                                // continue then skips only this unit, and other units in the same
                                // slot are still tried.
                                bool FullDetect = false;
                                foreach (Data_Trans j2 in i.CurrectInventory.ItemList)
                                {
                                    if (j2.Count < j2.MaxCount)
                                    {
                                        FullDetect = true;
                                        break;
                                    }
                                }
                                if (FullDetect)
                                {
                                    continue;
                                }
                            }
                        }

                        if (i.CurrectSoundEffect != null)
                        {
                            GlobalInventory.Instance.SoundEffectPlayer.PlayOneShot(i.CurrectSoundEffect);
                        }

                        // Raising LeftCount above 0 makes the unit not ready until its LeftCount
                        // falls back to 0 or below.
                        i.LeftCount += i.ActiveCount;
                        ChangeStatus = true;
                    }
                }
            }

            // Advances after every slot, fired or not, so the next trigger starts at the following
            // slot.
            NowActiveButton += 1;
            if (NowActiveButton > MaxCount)
            {
                NowActiveButton = 0;
            }
            // Back at the start with nothing fired, the lap falls through to the extra sequence.
            if (NowActiveButton == OriginUnit && !ChangeStatus)
            {
                Cmd_ButtonDown_Active_Extra();
                break;
            }
            else
            {
                // Stops after the first slot that fired; AppendActiveDelay = 2 gives the two-frame
                // delay before the append units fire.
                if (ChangeStatus)
                {
                    AppendActiveDelay = 2;
                    IntervalTimer = IntervalTime;
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Makes the same one-lap walk over the extra sequence, with no FullInventory check and no
    /// append scheduling, and sets the cooldown on success.
    /// </summary>
    public void Cmd_ButtonDown_Active_Extra()
    {
        if (ActiveButtons_Extra.Count <= 0)
        {
            return;
        }
        bool ChangeStatus = false;
        int OriginUnit = NowActiveButton_Extra;
        for (int j = 0; j <= MaxCount_Extra; j++)
        {
            foreach (EventUnit_Transport_Out i in ActiveButtons_Extra)
            {
                if (i.SerializationCount.Contains(NowActiveButton_Extra))
                {
                    if (i.AbleUse && i.LeftCount <= 0)
                    {
                        if (i.CurrectSoundEffect != null)
                        {
                            GlobalInventory.Instance.SoundEffectPlayer.PlayOneShot(i.CurrectSoundEffect);
                        }

                        i.LeftCount += i.ActiveCount;
                        ChangeStatus = true;
                    }
                }
            }

            NowActiveButton_Extra += 1;
            if (NowActiveButton_Extra > MaxCount_Extra)
            {
                NowActiveButton_Extra = 0;
            }
            if (NowActiveButton_Extra == OriginUnit && !ChangeStatus)
            {
                break;
            }
            else
            {
                if (ChangeStatus)
                {
                    IntervalTimer = IntervalTime;
                    break;
                }
            }
        }
    }
    //按钮被按下时
    public void OnPointerDown(PointerEventData eventData)
    {
        // Arms only the click and long-press types; the drag types are armed in OnBeginDrag.
        switch (ButtonType)
        {
            case 0:
                //点击事件进入此脚本的激活状态
                Active = true;
            break;

            case 1:
                //长按事件进入此脚本的激活状态
                Active = true;
            break;
        }
        
    }
    //按钮被抬起时
    public void OnPointerUp(PointerEventData eventData)
    {
        //按钮抬起之后，进入此脚本的激活状态消失
        switch (ButtonType)
        {
            case 0:
            // A click fires only if the pointer is still over the button and it was held no longer
            // than ActiveTime. At 0.3, a 0.25 s hold fires and a 0.4 s hold does nothing.
            if (MouseInZone)
            {
                if (ActiveTimer <= ActiveTime)
                {
                    Cmd_ButtonDown_Active();
                }
            }
            // Clearing Active lets the next Update reset ActiveTimer to 0.
            Active = false;
                break;

            case 1:
            Active = false;
                break;
        }
    }
    //进入按钮范围时
    public void OnPointerEnter(PointerEventData eventData)
    {
        MouseInZone = true;
    }
    //离开按钮范围时
    public void OnPointerExit(PointerEventData eventData)
    {
        MouseInZone = false;
    }
    //开始拖动按钮时
    public void OnBeginDrag(PointerEventData eventData)
    {
        switch (ButtonType)
        {
            case 2:
                // With raycastTarget off, the pointer raycast passes through the dragged image and
                // finds the target underneath.
                ButtonArt.raycastTarget = false;
                Active = true;
                break;
            case 3:
                ButtonArt.raycastTarget = false;
                Active = true;
                break;
        }
        
    }
    //正在拖动按钮时
    public void OnDrag(PointerEventData eventData)
    {
        switch (ButtonType)
        {
            //拖拽事件时，按钮发射射线，检测拖拽结束时的位置，确认是否落在目标地点
            case 2:
                if (Active)
                {
                    this.transform.position = eventData.position;
                }
                break;

            case 3:
                if (Active)
                {
                    this.transform.position = eventData.position;
                    if (eventData.pointerCurrentRaycast.gameObject != null)
                    {
                        if (eventData.pointerCurrentRaycast.gameObject.GetComponent<ButtonTarget>() != null)
                        {
                            // A target matches when its TargetID starts with AreaID; for example,
                            // AreaID "Pot" matches "Pot_2".
                            if (eventData.pointerCurrentRaycast.gameObject.GetComponent<ButtonTarget>().GetComponent<ButtonTarget>().TargetID.StartsWith(AreaID))
                            {
                                ShakeTimer += Time.unscaledDeltaTime;
                                if (ShakeTimer > ShakeTime)
                                {
                                    ShakeTimer = 0;
                                    Cmd_ButtonDown_Active();
                                    // Clearing Active stops further accumulation, and later OnDrag
                                    // calls take the else branch, which snaps the button home.
                                    Active = false;
                                }
                            }
                        }
                    }
                }
                else
                {
                    ButtonRect.anchoredPosition = StartPos;
                }
                break;
        }
    }
    //结束拖动
    public void OnEndDrag(PointerEventData eventData)
    {
        switch (ButtonType)
        {
            //拖拽事件时，按钮发射射线，检测拖拽结束时的位置，确认是否落在目标地点
            case 2:
                // The drop type fires only on release over a matching target, and it always
                // restores the position and raycasting afterwards.
                if (Active)
                {
                    if (eventData.pointerCurrentRaycast.gameObject != null)
                    {
                        if (eventData.pointerCurrentRaycast.gameObject.GetComponent<ButtonTarget>() != null)
                        {
                            if (eventData.pointerCurrentRaycast.gameObject.GetComponent<ButtonTarget>().GetComponent<ButtonTarget>().TargetID.StartsWith(AreaID))
                            {
                                Cmd_ButtonDown_Active();
                            }
                        }
                    }
                }
                Active = false;
                ButtonRect.anchoredPosition = StartPos;
                ButtonArt.raycastTarget = true;
                break;

            
            // The held-over-target type has already fired during the drag, so it only restores
            // here.
            case 3:
                ButtonRect.anchoredPosition = StartPos;
                ButtonArt.raycastTarget = true;
                break;
        }
    }

    //按钮按下时
    public void Cmd_ButtonAction_Down()
    {
        // Mirrors OnPointerDown for input that does not come through the EventSystem.
        switch (ButtonType)
        {
            case 0:
                //点击事件进入此脚本的激活状态
                Active = true;
                break;

            case 1:
                //长按事件进入此脚本的激活状态
                Active = true;
                break;
        }

    }
    //按钮抬起时
    public void Cmd_ButtonAction_Up()
    {
        //按钮抬起之后，进入此脚本的激活状态消失
        switch (ButtonType)
        {
            case 0:
                // Unlike OnPointerUp, this also requires Active, so a release without a matching
                // down does nothing.
                if (Active)
                {
                    if (MouseInZone)
                    {
                        if (ActiveTimer <= ActiveTime)
                        {
                            Cmd_ButtonDown_Active();
                        }
                    }
                }
                
                Active = false;
                break;

            case 1:
                Active = false;
                break;
        }
    }

    //处理点击按钮事件的计时器
    public void Cmd_ButtonEvent_Click()
    {
        if (Active)
        {
            ActiveTimer += Time.unscaledDeltaTime;
        }
        else
        {
            ActiveTimer = 0;
        }
    }
    //处理长按按钮事件的计时器
    public void Cmd_ButtonEvent_Press()
    {
        // The timer runs only while the button is held with the pointer inside, and leaving resets
        // it. With PressTime 1 it fires once after 1 s; clearing Active means the next frame
        // resets PressTimer, so a new press is needed.
        if (Active && MouseInZone)
        {
            PressTimer += Time.unscaledDeltaTime;
            if (PressTimer >= PressTime)
            {
                Cmd_ButtonDown_Active();
                Active = false;
            }
        }
        else
        {
            PressTimer = 0;
        }
    }

    //开始拖动按钮时
    public void Cmd_ButtonAction_Drag_Start()
    {
        switch (ButtonType)
        {
            case 2:
                ButtonArt.raycastTarget = false;
                Active = true;
                break;
            case 3:
                ButtonArt.raycastTarget = false;
                Active = true;
                break;
        }

    }
    //正在拖动按钮时
    public void Cmd_ButtonAction_Draging()
    {
        switch (ButtonType)
        {
            //拖拽事件时，按钮发射射线，检测拖拽结束时的位置，确认是否落在目标地点
            case 2:
                if (Active)
                {
                    // Follows UI_MouseSpatula's position instead of a PointerEventData position.
                    this.transform.position = UI_MouseSpatula.MousePosition;
                }
                break;

            case 3:
                if (Active)
                {
                    this.transform.position = UI_MouseSpatula.MousePosition;
                    // UI_MouseSpatula.PointUnit takes the place of the raycast hit used in OnDrag.
                    if (UI_MouseSpatula.PointUnit != null)
                    {
                        if (UI_MouseSpatula.PointUnit.GetComponent<ButtonTarget>() != null)
                        {
                            if (UI_MouseSpatula.PointUnit.GetComponent<ButtonTarget>().GetComponent<ButtonTarget>().TargetID.StartsWith(AreaID))
                            {
                                ShakeTimer += Time.unscaledDeltaTime;
                                if (ShakeTimer > ShakeTime)
                                {
                                    ShakeTimer = 0;
                                    Cmd_ButtonDown_Active();
                                    Active = false;
                                }
                            }
                        }
                    }
                }
                else
                {
                    ButtonRect.anchoredPosition = StartPos;
                }
                break;
        }
    }
    //结束拖动
    public void Cmd_ButtonAction_Drag_End()
    {
        switch (ButtonType)
        {
            //拖拽事件时，按钮发射射线，检测拖拽结束时的位置，确认是否落在目标地点
            case 2:
                if (Active)
                {
                    if (UI_MouseSpatula.PointUnit != null)
                    {
                        if (UI_MouseSpatula.PointUnit.GetComponent<ButtonTarget>() != null)
                        {
                            if (UI_MouseSpatula.PointUnit.GetComponent<ButtonTarget>().GetComponent<ButtonTarget>().TargetID.StartsWith(AreaID))
                            {
                                Cmd_ButtonDown_Active();
                            }
                        }
                    }
                }
                Active = false;
                ButtonRect.anchoredPosition = StartPos;
                ButtonArt.raycastTarget = true;
                break;


            case 3:
                ButtonRect.anchoredPosition = StartPos;
                ButtonArt.raycastTarget = true;
                break;
        }
    }
}
