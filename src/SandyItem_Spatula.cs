/*
 * This is a hold-and-drag tool. Once used, holding the left mouse button for over 0.1 s shows a
 * timer widget at the cursor. Every ClickTime seconds, a drag longer than SlideDis fires every
 * spatula-enabled button and sequence on the operation panel. Time only runs down during an active
 * hold, and when KeepTime is spent the item resets for another use. The target lists are built
 * from the panel whenever DataLoading is false and no loading bar runs, and again after a rogue
 * layer cycle.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SandyItem_Spatula : SandyItem
{
    [Tooltip("触发时间")]
    public float ClickTime;
    [Tooltip("触发时间计时器")]
    [HideInInspector]
    public float ClickTimer;

    [Tooltip("冷却显示元件")]
    public GameObject CD_Show;
    [Tooltip("持续时间显示")]
    public Image CDBar;
    [Tooltip("是否处于长按状态")]
    [HideInInspector]
    public bool Holding;
    [Tooltip("被触发")]
    [HideInInspector]
    public bool NowActive;
    [Tooltip("处于长按状态的计时")]
    [HideInInspector]
    public float HoldingTimer;
    [Tooltip("拖动阈值")]
    public float SlideDis;
    [Tooltip("拖动起点")]
    [HideInInspector]
    public Vector2 StartPos;

    [Tooltip("操作台面板")]
    public GameObject MainCanves;
    [Tooltip("可以被多功能铲激活的按钮")]
    public List<EventUnit_Transport_Out> AbleOutEvents;
    [Tooltip("可以被多功能铲激活的序列")]
    public List<EventUnit_SerializationAction> AbleSerializationEvents;
    /// <summary>
    /// This stays false until the target lists have been built, and Update rebuilds them while it
    /// is false.
    /// </summary>
    public bool DataLoading;
    /// <summary>
    /// This is set while the rogue layer status is 3, so that a later status 0 triggers one
    /// rebuild.
    /// </summary>
    public bool Prepare;

    [Header("多功能铲教学模块————————————————————")]
    [Tooltip("教学事件01")]
    public PremiseEventInfo TeachEvent01;
    [Tooltip("教学事件02")]
    public PremiseEventInfo TeachEvent02;
    [Tooltip("教学事件03")]
    public PremiseEventInfo TeachEvent03;
    
    public override bool Cmd_ItemUsing()
    {
        if (NowUsing)
        {
            return false;
        }
        TeachEvent01.PremiseEvent.Active = TeachEvent01.PremiseEventStatus;
        NowUsing = true;
        return true;
    }
    
    // Start is called before the first frame update
    void Start()
    {
        CD_Show.SetActive(false);
        Prepare = false;
        DataLoading = false;
        Cmd_TeachEventConfirm();
    }
    
    // Update is called once per frame
    void Update()
    {
        // This only applies when a rogue mode manager exists. Status 3 arms a reload, and the next
        // status 0 clears DataLoading so the lists are rebuilt for the new layer.
        if (RogueMode_Manager.Instance != null)
        {
            if (RogueMode_Manager.Instance.LayerStatus == 3)
            {
                Prepare = true;
            }

            if (RogueMode_Manager.Instance.LayerStatus == 0 && Prepare)
            {
                Prepare = false;
                DataLoading = false;
            }
        }

        // Waiting for loading to finish means the panel's buttons are present before they are
        // collected.
        if (DataLoading == false && !LoadBar_Manager.Instance.NowLoading)
        {
            Cmd_GetCurrectEvent();
            DataLoading = true;
        }
        //扳手冷却UI显示
        if (NowUsing)
        {
            // Holding comes from the previous frame's mouse state, which is set at the end of
            // Update.
            if (Holding && NowActive == false)
            {
                HoldingTimer += Time.deltaTime;
                // A hold must last over 0.1 s before the widget appears, so a plain click does not
                // start it.
                if (HoldingTimer > 0.1f)
                {
                    TeachEvent02.PremiseEvent.Active = TeachEvent02.PremiseEventStatus;
                    NowActive = true;
                    CD_Show.transform.position = Input.mousePosition;
                    // Drag distance is measured in the widget's anchored position, starting from
                    // where the hold began.
                    StartPos = CD_Show.GetComponent<RectTransform>().anchoredPosition;
                }
            }
            // Releasing ends the active hold but keeps KeepTimer, so the remaining time carries
            // over to the next hold.
            if (!Holding && NowActive)
            {
                HoldingTimer = 0;
                NowActive = false;
            }

            if (NowActive)
            {
                CD_Show.SetActive(true);
                // The bar shows the remaining fraction, so KeepTime 5 and KeepTimer 2 give 0.6.
                CDBar.fillAmount = ((KeepTime - KeepTimer) / KeepTime);
                CD_Show.transform.position = Input.mousePosition;
                ClickTimer += Time.deltaTime;
                if (ClickTimer >= ClickTime)
                {
                    ClickTimer = 0;
                    // This is checked once per ClickTime interval, and only a move longer than
                    // SlideDis since the last check fires. StartPos is then moved up, so each
                    // interval is measured on its own.
                    if (Vector2.Distance(StartPos, CD_Show.GetComponent<RectTransform>().anchoredPosition) > SlideDis)
                    {
                        Cmd_RangeClick();
                    }
                    StartPos = CD_Show.GetComponent<RectTransform>().anchoredPosition;
                }
                KeepTimer += Time.deltaTime;
                // The item only expires through held time. All timers and flags are reset so it
                // can be used again.
                if (KeepTimer >= KeepTime)
                {
                    TeachEvent03.PremiseEvent.Active = TeachEvent03.PremiseEventStatus;
                    HoldingTimer = 0;
                    KeepTimer = 0;
                    ClickTimer = 0;
                    NowActive = false;
                    NowUsing = false;
                }                
            } else
            {
                CD_Show.SetActive(false);
            }
        } else
        {
            CD_Show.SetActive(false);
        }

        if (Input.GetMouseButton(0))
        {
            Holding =true;
        } else
        {
            Holding = false;
        }
    }

    public void Cmd_RangeClick()
    {
        foreach (EventUnit_Transport_Out etc in AbleOutEvents)
        {
            // A button fires only when it is enabled and its LeftCount has run out. Refilling
            // LeftCount to ActiveCount makes later sweeps skip it while the count stays above
            // zero.
            if (etc.AbleUse && etc.LeftCount <= 0)
            {
                if (etc.CurrectSoundEffect != null)
                {
                    GlobalInventory.Instance.SoundEffectPlayer.PlayOneShot(etc.CurrectSoundEffect);
                }
                etc.LeftCount = etc.ActiveCount;
            }
        }

        foreach (EventUnit_SerializationAction esac in AbleSerializationEvents)
        {
            // Sequences are triggered on every sweep, with no condition.
            esac.Cmd_ButtonDown_Active();
        }
    }

    //获取当前有没有按钮能激活
    public void Cmd_GetCurrectEvent()
    {
        //获取按钮激活的输出
        AbleOutEvents = new List<EventUnit_Transport_Out>();
        // GetComponentsInChildren without arguments skips inactive objects, so buttons hidden when
        // the list is built are left out until the next rebuild.
        foreach (EventUnit_Transport_Out ei_o in MainCanves.GetComponentsInChildren<EventUnit_Transport_Out>())
        {
            if (ei_o.AbleActiveBySpatula)
            {
                AbleOutEvents.Add(ei_o);
            }
        }

        //获取序列动作
        AbleSerializationEvents = new List<EventUnit_SerializationAction>();
        foreach (EventUnit_SerializationAction ed_esa in MainCanves.GetComponentsInChildren<EventUnit_SerializationAction>())
        {
            if (ed_esa.AbleActiveBySpatula)
            {
                AbleSerializationEvents.Add(ed_esa);
            }
        }
    }

    public void Cmd_TeachEventConfirm()
    {
        TeachEvent01.Cmd_LoadEvent();
        TeachEvent02.Cmd_LoadEvent();
        TeachEvent03.Cmd_LoadEvent();
    }
}
