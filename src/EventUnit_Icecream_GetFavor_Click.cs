/*
 * Applies a flavour topping with a click instead of a drag. Update keeps the stock record and Able
 * in sync and copies Able into ButtonType as 2 or 4. Cmd_ChangeFavor, which is public and not
 * called here, flavours the first ice cream in IcecreamFaverInfoList that is ready and deducts one
 * unit.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class EventUnit_Icecream_GetFavor_Click : MonoBehaviour
{
    [Header("拖动模块相关——————————————————————")]
    [Tooltip("对应的仓库")]
    public EventUnit_Inventory CurrectInventory;
    [Tooltip("对应的按钮")]
    public EventUnit_Transport_Out ButtonLogic;
    [HideInInspector]
    [Tooltip("按钮的初始坐标")]
    public Vector2 HoldingPos;
    [Tooltip("这个拖动元件对应的素材ID")]
    public string SourceID;
    [Tooltip("这个拖动元件对应的素材")]
    [SerializeField]
    Data_Trans CurrectSource;
    [Tooltip("这个按钮能否被拖动")]
    bool Able;
    [Tooltip("这个按钮是否在被拖动")]
    bool Using;

    [Header("冰淇淋出库相关——————————————")]
    [Tooltip("这个小料台的口味ID")]
    public int FavorID;
    [Tooltip("口味影响列表")]
    public List<EventUnit_Icecream_Pull> IcecreamFaverInfoList;

    [Tooltip("触发的动画状态机")]
    public Animator CurrectAnimator;

    [Header("小料台相关——————————————————————")]
    [Tooltip("对应的网格元件")]
    public UI_IconRangeShow_WebGrid WebGrid;


    void Start()
    {
        HoldingPos = gameObject.GetComponent<RectTransform>().anchoredPosition;
        CurrectSource = CurrectInventory.Cmd_SearchCurrectItem(SourceID);
    }

    void Update()
    {
        //判断这个素材是否还存在。

        if (!CurrectInventory.ItemList.Contains(CurrectSource))
        {
            CurrectSource = CurrectInventory.Cmd_SearchCurrectItem(SourceID);
        }

        if (!Using)
        {
            bool flag = false;
            if (CurrectSource != null && CurrectSource.Count > 0) flag = true;
            // Able is recomputed while not in use. With no stock record, it is false.
            if (flag != Able) Able = flag;
        }

        if (Able)
        {
            ButtonLogic.ButtonType = 2;
        }
        else
        {
            ButtonLogic.ButtonType = 4;
        }
    }

    public void Cmd_ChangeFavor()
    {
        if (Able && CurrectSource != null)
        {
            // The list is scanned in order and the loop stops after the first ice cream that is
            // unflavoured, not fading in and visible. So one call flavours at most one ice cream
            // and deducts one unit; with three ready entries, only the first one changes.
            foreach (var item in IcecreamFaverInfoList)
            {
                if (item.NowFavor == 0
                && !item.ColorChange
                && item.IcecreamArt.enabled)
                {
                    Debug.LogError("触发了口味变化：" + FavorID);
                    item.NowFavor = FavorID;
                    item.ChangeFavor = true;
                    CurrectSource.Count -= 1;
                    if (WebGrid != null)
                    {
                        WebGrid.RefreshIcon = true;
                    }
                    EventCenter.Instance.ChangeEvent.Invoke();
                    if (CurrectAnimator != null)
                    {
                        CurrectAnimator.Play("触发");
                    }
                    break;
                }
            }
        }
    }
}
