/*
 * Turns one UI element into a conditional trigger: when every premise event matches and the linked
 * inventory is usable, a click, a hold, a drop on a target, a drag held over a target, a slide, or
 * a Cmd_Active call plays the sound and loads LeftCount from ActiveCount. Update then spends that
 * count, calling Cmd_ActiveEvent_Out once per interval to write states and ButtonID into the
 * resolved events and broadcast EventCenter.ChangeEvent. Pointer callbacks and the
 * Cmd_ButtonAction_* methods, driven by UI_MouseSpatula, share Active, the timers and StartPos,
 * which is where dragged buttons return unless a GridLayoutGroup parent re-lays them.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Collections.Generic;

public class EventUnit_Transport_Out : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler,IPointerExitHandler,IBeginDragHandler,IDragHandler,IEndDragHandler
{
    [Header("先决条件————————————————")]
    [Tooltip("先决条件列表")]
    public List<PremiseEventInfo> PremiseEventInfoList;
    [Tooltip("对应的仓库。如果有记录仓库，且仓库处于无法使用状态，则这个按钮也无法使用")]
    public EventUnit_Inventory CurrectInventory;

    [Header("触发方式————————————————")]
    [Tooltip("按钮类型.0：点击 1、长按  2、拖动  3、摇晃  4、序列化执行   5、划动")]
    public int ButtonType;

    [Header("序列化执行逻辑")]
    [Tooltip("此按钮的触发方式为序列化时，隶属的序列化按钮脚本")]
    public EventUnit_SerializationAction SerializationOwner;
    [Tooltip("此按钮的触发方式为序列化时，隶属的序列化按钮脚本")]
    bool Serialization;
    [Tooltip("按钮序号，被序列化执行时，对应的执行顺序")]
    public List<int> SerializationCount;
    [Tooltip("是否是追加逻辑，在所有序列化逻辑执行后都额外执行一次")]
    public bool AppendLogic;
    [Tooltip("是否是额外序列化逻辑，在所有序列化逻辑都无法执行时才执行")]
    public bool ExtraLogic;

    [Header("发送事件————————————————")]
    [Tooltip("交互后发送事件")]
    public List<ActiveEventInfo> ActiveEventList;
    [Tooltip("触发此事件的ID")]
    [HideInInspector]
    public string ButtonID;
    [Tooltip("触发此事件的次数")]
    public int ActiveCount;
    [Tooltip("此事件剩余的触发次数")]
    public int LeftCount;
    [Tooltip("两次事件之间触发的间隔")]
    public float IntervalTime;
    [Tooltip("两次事件之间触发间隔的计时器")]
    [HideInInspector]
    public float IntervalTimer;
    [Tooltip("两次事件之间触发间隔的加算速度")]
    [HideInInspector]
    public float IntervalSpeed;
    [Tooltip("对应的音效")]
    public AudioClip CurrectSoundEffect;
    [Tooltip("能被铲子交互")]
    public bool AbleActiveBySpatula;

    [Header("点击事件的编辑参数————————")]
    [Tooltip("触发时间，现在默认为0.2秒")]
    float ActiveTime = 0.3f;
    [Tooltip("触发时间计时器，当计时器大于触发时间时，不再视作单击事件。")]
    float ActiveTimer;

    [Header("长按事件的编辑参数————————")]
    [Tooltip("满足长按事件所需的时间。因为点击事件的触发时间为0.2秒内，所以得设置在0.2秒以上")]
    public float PressTime;
    [Tooltip("长按事件的计时器")]
    [HideInInspector]
    public float PressTimer;

    [Header("拖动事件的编辑参数————————")]
    [Tooltip("拖动到指定位置的ID")]
    public string AreaID;
    [Tooltip("拖动事件触发时，按钮的初始位置")]
    [SerializeField]
    Vector2 StartPos;
    [Tooltip("二次确认")]
    bool Reconfirm;

    [Header("晃动事件的编辑参数————————")]
    [Tooltip("摇晃事件的触发周期阈值(摇晃多少时间触发)")]
    public float ShakeTime;
    [Tooltip("摇晃事件的触发计时器")]
    [HideInInspector]
    public float ShakeTimer;

    [Header("划动事件的编辑参数————————")]
    [Tooltip("划动多少距离才会触发")]
    public float SlideDis;
    [Tooltip("划动方向。0纵向，1横向\n8向上  2向下  4向左  6向右")]
    public int SlideWay;
    [Tooltip("划动事件的触发器")]
    [HideInInspector]
    public bool SlideActive;

    [Header("调试监测变量参数—————————")]
    [Tooltip("是否可以适用")]
    public bool AbleUse;
    [Tooltip("是否处于激活状态")]
    public bool Active;
    [Tooltip("按钮的UI坐标信息")]
    [HideInInspector]
    public RectTransform ButtonRect;
    [Tooltip("按钮的美术元件信息")]
    [HideInInspector]
    public Image ButtonArt;
    [Tooltip("判断鼠标是否在范围内")]
    public bool MouseInZone;
    [Tooltip("测试变量")]
    [SerializeField]
    PointerEventData eventPointer;

    private void Start()
    {
        //获取按钮ID
        if (this.GetComponent<ButtonTarget>() != null)
        {
            this.ButtonID = this.GetComponent<ButtonTarget>().TargetID;
        }
        //获取对应的先决事件
        foreach (var i in PremiseEventInfoList)
        {
            // Resolves each premise ID through EventCenter; Update reads these every frame, so
            // EventCenter.Instance must exist by the time Start runs.
            i.PremiseEvent = EventCenter.Instance.Cmd_ReturnCurrectEvent(i.PremiseEventID);
        }
        //获取对应的触发事件
        foreach (var a in ActiveEventList)
        {
            // Cmd_ActiveEvent_Out later writes the configured state and ButtonID into whatever
            // these calls return.
            a.ActiveEvent = EventCenter.Instance.Cmd_ReturnCurrectEvent(a.ActiveEventID);
        }
        //获取按钮本体的位置
        ButtonRect = GetComponent<RectTransform>();
        ButtonArt = GetComponent<Image>();
        StartPos = ButtonRect.anchoredPosition;
    }

    private void Update()
    {
        //将此事件绑定到序列化事件上
        if (ButtonType == 4)
        {
            // Registration is guarded by Serialization so the button joins AllButton only once,
            // after which SerializationOwner.Cmd_ButtonConfirm is called.
            if (SerializationOwner != null && !Serialization)
            {
                Serialization = true;
                SerializationOwner.AllButton.Add(this);
                SerializationOwner.Cmd_ButtonConfirm();
            }
        }

        //确认起始位置
        if (!Reconfirm)
        {
            StartPos = ButtonRect.anchoredPosition;
            Reconfirm = true;
        }

        //如果先决事件全部符合，则可以执行
        bool readyAble = true;
        // One mismatched premise is enough to block the button; the loop does not stop early, so
        // every entry is read each frame.
        foreach (var i in PremiseEventInfoList)
        {
            if (i.PremiseEvent.Active != i.PremiseEventStatus)
            {
                readyAble = false;
            }
        }
        //如果有仓库判定，切至仓库判定
        if (CurrectInventory != null)
        {
            // The inventory check runs after the premises and can only turn readyAble off, never
            // on.
            if (CurrectInventory.UnableUse)
            {
                readyAble = false;
            }
        }
        //最终决定是否可以交互
        if (readyAble)
        {
            AbleUse = true;
        }
        else
        {
            AbleUse = false;
        }

        //判定按钮交互类型
        switch (ButtonType)
        {
            //点击交互
            case 0:
                Cmd_ButtonEvent_Click();
                break;
            //长按交互
            case 1:
                Cmd_ButtonEvent_Press();
                break;
        }


        //如果剩余次数大于0，按间隔发送事件
        if (LeftCount > 0)
        {
            // Scaled time, unlike the unscaled click, hold and hold-over timers, so a timeScale of
            // 0 pauses the countdown between sends.
            IntervalTimer -= (1 + IntervalSpeed) * Time.deltaTime;
            if (IntervalTimer < 0)
            {
                // Example with ActiveCount 3, IntervalTime 0.5 and IntervalSpeed 0: the first send
                // needs no wait, two more follow 0.5 s apart, and LeftCount ends at 0 with the
                // timer left below zero.
                Cmd_ActiveEvent_Out();
                LeftCount--;
                if (!AbleUse)
                {
                    // If the button has become unusable the burst is dropped here; since
                    // Cmd_ActiveEvent_Out does nothing while AbleUse is false, this last call sent
                    // nothing either.
                    LeftCount = 0;
                }
                if(LeftCount > 0)
                {
                    IntervalTimer = IntervalTime;
                }
            }
        }

        //按钮复原逻辑
        if (ButtonType == 2 || ButtonType == 3 || ButtonType == 5)
        {
            //鼠标左键起来后，按钮还在地图上
            if (Active && ButtonRect.anchoredPosition != StartPos && !Input.GetMouseButton(0))
            {
                Active = false;
                ButtonArt.raycastTarget = true;
                //判定是否有格子组件父上级
                if (transform.parent.GetComponent<GridLayoutGroup>() != null)
                {
                    // With a GridLayoutGroup parent the rebuild returns the button to its cell, so
                    // StartPos is not applied there.
                    LayoutRebuilder.ForceRebuildLayoutImmediate((RectTransform)transform.parent);
                }
                else
                {
                    ButtonRect.anchoredPosition = StartPos;
                }
            }
        }
    }

    /// <summary>
    /// 发送交互后的触发事件
    /// </summary>
    public void Cmd_ActiveEvent_Out()
    {
        // Refresh turns true only if ActiveEventList has an entry while AbleUse holds, so an empty
        // list or an unusable button produces no ChangeEvent broadcast.
        bool Refresh = false;
        //如果可以使用
        if (AbleUse)
        {
            //逐一修改每一个触发事件
            foreach (var i in ActiveEventList)
            {
                // Written for every entry even if the event already had this status, and the
                // broadcast below still fires.
                i.ActiveEvent.Active = i.ActiveEventStatus;
                i.ActiveEvent.EventActiver = ButtonID;
                Refresh = true;
            }
        }

        //完成后，全局广播一次事件
        if (Refresh)
        {
            // One broadcast after all writes, so listeners see every event in the list already
            // updated.
            EventCenter.Instance.ChangeEvent.Invoke();
        }
    }

    /// <summary>
    /// 铲子按钮按下事件
    /// </summary>
    public void Cmd_ButtonAction_Down()
    {
        // Spatula counterpart of OnPointerDown without the GlobalInventory confirm call; only
        // click and hold buttons react.
        switch (ButtonType)
        {
            //点击交互
            case 0:
                if (AbleUse)
                {
                    Active = true;
                }
                break;
            //长按交互
            case 1:
                if (AbleUse)
                {
                    Active = true;
                }
                break;
        }
    }

    /// <summary>
    /// 铲子按钮抬起事件
    /// </summary>
    public void Cmd_ButtonAction_Up()
    {
        switch (ButtonType)
        {
            //点击交互
            case 0:
                // Unlike OnPointerUp, this also requires Active, so a spatula release only fires
                // after a spatula press was accepted while AbleUse was true.
                if (AbleUse && Active && MouseInZone && ActiveTimer <= ActiveTime)
                {
                    if (LeftCount <= 0)
                    {
                        if (CurrectSoundEffect != null)
                        {
                            GlobalInventory.Instance.SoundEffectPlayer.PlayOneShot(CurrectSoundEffect);
                        }
                        LeftCount = ActiveCount;
                    }
                }
                Active = false;
                break;
            //长按交互
            case 1:
                Active = false;
                break;
        }
    }

    /// <summary>
    /// 鼠标按下事件
    /// </summary>
    /// <param name="eventData"></param>
    public void OnPointerDown(PointerEventData eventData)
    {
        // Runs for every button type and before the AbleUse check, so even an unusable button
        // makes GlobalInventory run Cmd_InventoryEventConfirm.
        if (GlobalInventory.Instance != null)
        {
            GlobalInventory.Instance.Cmd_InventoryEventConfirm();
        }
        switch (ButtonType)
        {
            //点击交互
            case 0:
                if (AbleUse)
                {
                    Active = true;
                }
                break;
            //长按交互
            case 1:
                if (AbleUse)
                {
                    Active = true;
                }
                break;
        }
    }

    /// <summary>
    /// 鼠标抬起事件
    /// </summary>
    /// <param name="eventData"></param>
    public void OnPointerUp(PointerEventData eventData)
    {
        switch (ButtonType)
        {
            //点击交互
            case 0:
                // Click fires on release only if the hold stayed within ActiveTime and the pointer
                // is still over the button; ActiveTimer is accumulated in Update by
                // Cmd_ButtonEvent_Click.
                if (AbleUse && MouseInZone && ActiveTimer <= ActiveTime)
                {
                    if (LeftCount <= 0)
                    {
                        if (CurrectSoundEffect != null)
                        {
                            GlobalInventory.Instance.SoundEffectPlayer.PlayOneShot(CurrectSoundEffect);
                        }
                        LeftCount = ActiveCount;
                    }
                }
                Active = false;
                break;
            //长按交互
            case 1:
                Active = false;
                break;
        }
    }
    /// <summary>
    /// 具体的点击事件逻辑
    /// </summary>
    public void Cmd_ButtonEvent_Click()
    {
        //如果被按住
        if (Active)
        {
            // Unscaled time, so clicks still register when timeScale is 0; the timer returns to 0
            // on the first Update after Active clears.
            ActiveTimer += Time.unscaledDeltaTime;
        }
        else
        {
            ActiveTimer = 0;
        }
    }

    /// <summary>
    /// 具体的长按事件逻辑
    /// </summary>
    public void Cmd_ButtonEvent_Press()
    {
        //如果被按住
        if (AbleUse && Active && MouseInZone)
        {
            // Example with PressTime 1: holding inside the button for one unscaled second starts a
            // burst, and clearing Active makes the next Update reset PressTimer, so another burst
            // needs a new press.
            PressTimer += Time.unscaledDeltaTime;
            if (PressTimer >= PressTime)
            {
                if (LeftCount <= 0)
                {
                    if (CurrectSoundEffect != null && GlobalInventory.Instance != null)
                    {
                        GlobalInventory.Instance.SoundEffectPlayer.PlayOneShot(CurrectSoundEffect);
                    }
                    LeftCount = ActiveCount;
                }
                Active = false;
            }
        }
        else
        {
            // Any frame without the full condition, including one after the pointer leaves the
            // button, restarts the hold from zero.
            PressTimer = 0;
        }
    }

    /// <summary>
    /// 鼠标进入范围事件
    /// </summary>
    /// <param name="eventData"></param>
    public void OnPointerEnter(PointerEventData eventData)
    {
        MouseInZone = true;
    }

    /// <summary>
    /// 鼠标退出范围事件
    /// </summary>
    /// <param name="eventData"></param>
    public void OnPointerExit(PointerEventData eventData)
    {
        MouseInZone = false;
    }

    /// <summary>
    /// 拖动事件开始
    /// </summary>
    /// <param name="eventData"></param>
    public void OnBeginDrag(PointerEventData eventData)
    {
        eventPointer = eventData;
        switch (ButtonType)
        {
            //拖动交互
            case 2:
                if (AbleUse)
                {
                    // Turning off this Image's raycast target lets the pointer raycast see what is
                    // under the dragged button, which the drop and hold-over checks read through
                    // pointerCurrentRaycast.
                    ButtonArt.raycastTarget = false;
                    Active = true;
                }
                break;
            //摇晃交互
            case 3:
                if (AbleUse)
                {
                    ButtonArt.raycastTarget = false;
                    Active = true;
                    if (transform.GetComponentInParent<GridLayoutGroup>() != null)
                    {
                        // Under a grid the position is retaken at drag start, so the restore point
                        // refers to where the button sits now.
                        StartPos = ButtonRect.anchoredPosition;
                    }
                }
                break;
            //划动交互
            case 5:
                if (AbleUse)
                {
                    ButtonArt.raycastTarget = false;
                    Active = true;
                    // Cleared so a rule met in an earlier slide does not carry into this one.
                    SlideActive = false;
                    if (transform.GetComponentInParent<GridLayoutGroup>() != null)
                    {
                        StartPos = ButtonRect.anchoredPosition;
                    }
                }
                break;
            //序列化交互
            case 4:
                break;
        }
    }

    /// <summary>
    /// 拖动中事件
    /// </summary>
    /// <param name="eventData"></param>
    public void OnDrag(PointerEventData eventData)
    {
        switch (ButtonType)
        {
            //拖动交互
            case 2:
                if (AbleUse && Active)
                {
                    // The pointer's screen position goes straight into the world position, so the
                    // button follows the pointer.
                    transform.position = eventData.position;
                }
                break;
            //摇晃交互
            case 3:
                if (AbleUse && Active)
                {
                    transform.position = eventData.position;
                    //线性匹配
                    if (eventData.pointerCurrentRaycast.gameObject != null)
                    {
                        if (eventData.pointerCurrentRaycast.gameObject.GetComponent<ButtonTarget>() != null)
                        {
                            // Prefix match on the target's ID, so AreaID "Slot" accepts "Slot",
                            // "Slot1" and "Slot12".
                            if (eventData.pointerCurrentRaycast.gameObject.GetComponent<ButtonTarget>().GetComponent<ButtonTarget>().TargetID.StartsWith(AreaID))
                            {
                                ShakeTimer += Time.unscaledDeltaTime;
                                if (ShakeTimer > ShakeTime)
                                {
                                    ShakeTimer = 0;
                                    if (LeftCount <= 0)
                                    {
                                        if (CurrectSoundEffect != null)
                                        {
                                            GlobalInventory.Instance.SoundEffectPlayer.PlayOneShot(CurrectSoundEffect);
                                        }
                                        LeftCount = ActiveCount;
                                        // Active clears only when a burst actually starts; if one
                                        // is already running the timer has been reset and holding
                                        // continues.
                                        Active = false;
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Reached on every drag event while not active, including after this button
                    // fired, so the Image takes raycasts again while the pointer keeps moving.
                    ButtonArt.raycastTarget = true;
                }
                break;
            //划动交互
            case 5:
                if (AbleUse && Active)
                {
                    transform.position = eventData.position;
                    // Direction is judged on anchored position, with y growing upward: for
                    // SlideWay 8, StartPos.y 0 and SlideDis 50, a drag to y 60 sets SlideActive
                    // because 60 - 0 > 50.
                    Vector2 currectPos = ButtonRect.anchoredPosition;
                    switch (SlideWay)
                    {
                        case 0:
                            if (Mathf.Abs(StartPos.y - currectPos.y) > SlideDis)
                            {
                                SlideActive = true;
                            }
                            break;
                        case 1:
                            if (Mathf.Abs(StartPos.x - currectPos.x) > SlideDis)
                            {
                                SlideActive = true;
                            }
                            break;
                        case 4:
                            if (StartPos.x - currectPos.x > SlideDis)
                            {
                                SlideActive = true;
                            }
                            break;
                        case 6:
                            if (currectPos.x - StartPos.x > SlideDis)
                            {
                                SlideActive = true;
                            }
                            break;
                        case 8:
                            if (currectPos.y - StartPos.y > SlideDis)
                            {
                                SlideActive = true;
                            }
                            break;
                        case 2:
                            if (StartPos.y - currectPos.y > SlideDis)
                            {
                                SlideActive = true;
                            }
                            break;
                    }
                    // Firing happens during the drag, not at release; the button is let go and
                    // sent back even if a burst was already running.
                    if (SlideActive)
                    {
                        if (LeftCount <= 0)
                        {
                            if (CurrectSoundEffect != null)
                            {
                                GlobalInventory.Instance.SoundEffectPlayer.PlayOneShot(CurrectSoundEffect);
                            }
                            LeftCount = ActiveCount;
                        }
                        SlideActive = false;
                        Active = false;
                        ButtonArt.raycastTarget = true;
                        //判定是否有格子组件父上级
                        if (transform.GetComponentInParent<GridLayoutGroup>() != null)
                        {
                            LayoutRebuilder.ForceRebuildLayoutImmediate(transform.parent.GetComponent<RectTransform>());
                        }
                        else
                        {
                            ButtonRect.anchoredPosition = StartPos;
                        }
                    }
                    if (!SlideActive)
                    {
                        // Cancel rule: moving more than twice SlideDis without meeting the
                        // direction rule ends the slide; with SlideWay 6 and SlideDis 50, a drag
                        // 110 units to the left is cancelled.
                        if (Vector2.Distance(StartPos, currectPos) > SlideDis * 2)
                        {
                            SlideActive = false;
                            Active = false;
                            ButtonArt.raycastTarget = true;
                            //判定是否有格子组件父上级
                            if (transform.GetComponentInParent<GridLayoutGroup>() != null)
                            {
                                LayoutRebuilder.ForceRebuildLayoutImmediate(transform.parent.GetComponent<RectTransform>());
                            }
                            else
                            {
                                ButtonRect.anchoredPosition = StartPos;
                            }
                        }
                    }
                }
                else
                {
                    // Once not active, every further drag event keeps putting the button back, so
                    // it stays in place until the pointer is released.
                    ButtonArt.raycastTarget = true;
                    //判定是否有格子组件父上级
                    if (transform.parent.GetComponent<GridLayoutGroup>() != null)
                    {
                        LayoutRebuilder.ForceRebuildLayoutImmediate((RectTransform)transform.parent);
                    }
                    else
                    {
                        ButtonRect.anchoredPosition = StartPos;
                    }
                }
                break;
            //序列化执行
            case 4:
                break;
        }
    }

    /// <summary>
    /// 拖动事件结束
    /// </summary>
    /// <param name="eventData"></param>
    public void OnEndDrag(PointerEventData eventData)
    {
        switch (ButtonType)
        {
            //拖动交互
            case 2:
                if (AbleUse && Active)
                {
                    // The drop counts only if the object under the pointer at release has a
                    // ButtonTarget whose ID starts with AreaID.
                    if (eventData.pointerCurrentRaycast.gameObject != null)
                    {
                        if (eventData.pointerCurrentRaycast.gameObject.GetComponent<ButtonTarget>() != null)
                        {
                            if (eventData.pointerCurrentRaycast.gameObject.GetComponent<ButtonTarget>().GetComponent<ButtonTarget>().TargetID.StartsWith(AreaID))
                            {
                                if (LeftCount <= 0)
                                {
                                    if (CurrectSoundEffect != null)
                                    {
                                        GlobalInventory.Instance.SoundEffectPlayer.PlayOneShot(CurrectSoundEffect);
                                    }
                                    LeftCount = ActiveCount;
                                }
                            }
                        }
                    }
                }
                // Active and raycasts are reset and the button is returned whether or not the drop
                // matched.
                Active = false;
                ButtonArt.raycastTarget = true;
                //判定是否有格子组件父上级
                if (transform.GetComponentInParent<GridLayoutGroup>() != null)
                {
                    LayoutRebuilder.ForceRebuildLayoutImmediate((RectTransform)transform.parent);
                }
                else
                {
                    ButtonRect.anchoredPosition = StartPos;
                }
                break;
            //摇晃交互
            case 3:
                // Hold-over gives nothing on release; ending the drag only returns the button.
                Active = false;
                ButtonArt.raycastTarget = true;
                //判定是否有格子组件父上级
                if (transform.parent.GetComponentInParent<GridLayoutGroup>() != null)
                {
                    LayoutRebuilder.ForceRebuildLayoutImmediate((RectTransform)transform.parent);
                }
                else
                {
                    ButtonRect.anchoredPosition = StartPos;
                }
                break;
            //划动交互
            case 5:
                Active = false;
                ButtonArt.raycastTarget = true;
                //判定是否有格子组件父上级
                if (transform.parent.GetComponentInParent<GridLayoutGroup>() != null)
                {
                    LayoutRebuilder.ForceRebuildLayoutImmediate((RectTransform)transform.parent);
                }
                else
                {
                    ButtonRect.anchoredPosition = StartPos;
                }
                break;
            //序列化执行
            case 4:
                break;
        }
    }
    /// <summary>
    /// 开始拖拽
    /// </summary>
    public void Cmd_ButtonAction_Drag_Start()
    {
        // Starts the spatula drag for types 2, 3 and 5; StartPos keeps its current value.
        switch (ButtonType)
        {
            //拖动交互
            case 2:
                if (AbleUse)
                {
                    ButtonArt.raycastTarget = false;
                    Active = true;
                }
                break;
            //摇晃交互
            case 3:
                if (AbleUse)
                {
                    ButtonArt.raycastTarget = false;
                    Active = true;
                }
                break;
            //划动交互
            case 5:
                if (AbleUse)
                {
                    ButtonArt.raycastTarget = false;
                    Active = true;
                    SlideActive = false;
                }
                break;
            //序列化执行
            case 4:
                break;
        }
    }

    /// <summary>
    /// 拖拽进行时
    /// </summary>
    public void Cmd_ButtonAction_Draging()
    {
        switch (ButtonType)
        {
            //拖动交互
            case 2:
                if (AbleUse && Active)
                {

                    // UI_MouseSpatula.MousePosition and PointUnit take the place of the
                    // PointerEventData used by OnDrag and OnEndDrag.
                    transform.position = UI_MouseSpatula.MousePosition;
                }
                break;
            //摇晃交互
            case 3:
                if (AbleUse && Active)
                {

                    transform.position = UI_MouseSpatula.MousePosition;
                    //线性匹配
                    if (UI_MouseSpatula.PointUnit != null)
                    {
                        if (UI_MouseSpatula.PointUnit.GetComponent<ButtonTarget>() != null)
                        {
                            // Same prefix and ShakeTime rule as OnDrag, read from the object
                            // UI_MouseSpatula reports under the pointer.
                            if (UI_MouseSpatula.PointUnit.GetComponent<ButtonTarget>().GetComponent<ButtonTarget>().TargetID.StartsWith(AreaID))
                            {
                                ShakeTimer += Time.unscaledDeltaTime;
                                if (ShakeTimer > ShakeTime)
                                {
                                    ShakeTimer = 0;
                                    if (LeftCount <= 0)
                                    {
                                        if (CurrectSoundEffect != null)
                                        {
                                            GlobalInventory.Instance.SoundEffectPlayer.PlayOneShot(CurrectSoundEffect);
                                        }
                                        LeftCount = ActiveCount;
                                        Active = false;
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    // When not active, the button is put back at StartPos directly, without a grid
                    // rebuild.
                    ButtonRect.anchoredPosition = StartPos;
                }
                break;
            //划动交互
            case 5:
                if (AbleUse && Active)
                {
                    transform.position = UI_MouseSpatula.MousePosition;
                    // Like OnDrag, the distance here uses the anchored position against StartPos,
                    // but with no directional rule.
                    Vector2 currectPos = ButtonRect.anchoredPosition;
                    // Here SlideActive only records that the slide went far enough; the burst
                    // starts in Cmd_ButtonAction_Drag_End.
                    if (Vector2.Distance(StartPos, currectPos) > SlideDis)
                    {
                        SlideActive = true;
                    }
                }
                else
                {
                    //判定是否有格子组件父上级
                    if (transform.parent.GetComponentInParent<GridLayoutGroup>() != null)
                    {
                        LayoutRebuilder.ForceRebuildLayoutImmediate((RectTransform)transform.parent);
                    }
                    else
                    {
                        ButtonRect.anchoredPosition = StartPos;
                    }
                }
                break;
            //序列化执行
            case 4:
                break;
        }
    }

    /// <summary>
    /// 拖拽结束
    /// </summary>
    public void Cmd_ButtonAction_Drag_End()
    {
        switch (ButtonType)
        {
            //拖动交互
            case 2:
                if (AbleUse && Active)
                {
                    if (UI_MouseSpatula.PointUnit != null)
                    {
                        if (UI_MouseSpatula.PointUnit.GetComponent<ButtonTarget>() != null)
                        {
                            if (UI_MouseSpatula.PointUnit.GetComponent<ButtonTarget>().GetComponent<ButtonTarget>().TargetID.StartsWith(AreaID))
                            {
                                if (LeftCount <= 0)
                                {
                                    if (CurrectSoundEffect != null)
                                    {
                                        GlobalInventory.Instance.SoundEffectPlayer.PlayOneShot(CurrectSoundEffect);
                                    }
                                    LeftCount = ActiveCount;
                                }
                            }
                        }
                    }
                }
                // Released and returned whether or not the drop matched.
                Active = false;
                //判定是否有格子组件父上级
                if (transform.parent.GetComponentInParent<GridLayoutGroup>() != null)
                {
                    LayoutRebuilder.ForceRebuildLayoutImmediate((RectTransform)transform.parent);
                }
                else
                {
                    ButtonRect.anchoredPosition = StartPos;
                }
                ButtonArt.raycastTarget = true;
                break;
            //摇晃交互
            case 3:

                Active = false;
                //判定是否有格子组件父上级
                if (transform.parent.GetComponentInParent<GridLayoutGroup>() != null)
                {
                    LayoutRebuilder.ForceRebuildLayoutImmediate((RectTransform)transform.parent);
                }
                else
                {
                    ButtonRect.anchoredPosition = StartPos;
                }
                ButtonArt.raycastTarget = true;
                break;
            //序列化执行
            case 4:
                break;
            //划动交互
            case 5:
                if (LeftCount <= 0)
                {
                    // A slide that went far enough fires at release unless a burst is still
                    // running, in which case SlideActive stays set.
                    if (SlideActive)
                    {
                        if (CurrectSoundEffect != null)
                        {
                            GlobalInventory.Instance.SoundEffectPlayer.PlayOneShot(CurrectSoundEffect);
                        }
                        LeftCount = ActiveCount;
                        SlideActive = false;
                    }
                }

                Active = false;
                //判定是否有格子组件父上级
                if (transform.parent.GetComponentInParent<GridLayoutGroup>() != null)
                {
                    LayoutRebuilder.ForceRebuildLayoutImmediate((RectTransform)transform.parent);
                }
                else
                {
                    ButtonRect.anchoredPosition = StartPos;
                }
                ButtonArt.raycastTarget = true;
                break;
        }
    }
    /// <summary>
    /// 被序列化触发
    /// </summary>
    public void Cmd_Active()
    {
        //如果可以使用
        if (AbleUse)
        {
            // Uses the AbleUse from the most recent Update and is ignored while a burst is
            // running.
            if (LeftCount <= 0)
            {
                if (CurrectSoundEffect != null)
                {
                    GlobalInventory.Instance.SoundEffectPlayer.PlayOneShot(CurrectSoundEffect);
                }
                LeftCount = ActiveCount;
            }
        }
    }

}
