/*
 * Delivers an ice-cream ingredient to one fixed store, found by IcecreamInventoryID, driven by the
 * linked button's Active flag instead of drag events. Update does all the work: it waits for the
 * store, finds the cone and box animators, syncs stock and Able, and copies Able into ButtonType
 * as 5 or 4. When Active becomes true, a use starts: the spoon is shown and the animator plays
 * "触发". When Active becomes false, the use finishes, delivering one unit to a packaged store or
 * shaking the animators otherwise.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class EventUnit_Icecream_GetSource_Single : MonoBehaviour
{
    [Header("拖动模块相关——————————————————————")]
    [Tooltip("对应的仓库")]
    public EventUnit_Inventory CurrectInventory;
    [Tooltip("对应的按钮")]
    public EventUnit_Transport_Out ButtonLogic;
    [Tooltip("对应冰淇淋素材的名称")]
    public string SourceID;
    [Tooltip("对应冰淇淋素材的子类型")]
    public int SourceType;
    [Tooltip("冰淇淋仓库的ID")]
    public string IcecreamInventoryID;
    [Tooltip("拖动到哪个冰淇淋仓库上")]
    public EventUnit_IcecreamInventory IcecreamInventory;
    [HideInInspector]
    [Tooltip("按钮的初始坐标")]
    public Vector2 HoldingPos;
    [Tooltip("这个拖动元件对应的素材")]
    [SerializeField]
    Data_Trans CurrectSource;
    [Tooltip("这个按钮能否被拖动")]
    bool Able;
    [Tooltip("这个按钮是否在被拖动")]
    bool Using;

    [Header("冰淇淋出库相关——————————————")]
    [Tooltip("拖动到哪个冰淇淋仓库上")]
    public EventUnit_Icecream_Pull IcecreamFaverInfo;

    [Tooltip("触发的动画状态机")]
    public Animator CurrectAnimator;


    [Header("冰淇淋包装相关——————————————————————")]
    public string ConeAnimator_ObjID;
    [Tooltip("触发的动画状态机")]
    public Animator ConeAnimator;
    public string BoxAnimator_ObjID;
    [Tooltip("触发的动画状态机")]
    public Animator BoxAnimator;

    [Header("小料台相关——————————————————————")]
    [Tooltip("对应的网格元件")]
    public UI_IconRangeShow_WebGrid WebGrid;
 

    void Start()
    {
        //按钮坐标
        HoldingPos = gameObject.GetComponent<RectTransform>().anchoredPosition;

        CurrectSource = CurrectInventory.Cmd_SearchCurrectItem(SourceID);//获取初始的数量
        SourceType = 0;
    }

    void Update()
    {
        // Until the store is found, Update returns early, so none of the logic below runs,
        // including the button handling.
        if(IcecreamInventory == null)
        {
            var obj = GameObject.Find(IcecreamInventoryID);
            if (obj != null)
            {
                IcecreamInventory = obj.GetComponent<EventUnit_IcecreamInventory>();
            }
            return;
        }

        if (ConeAnimator == null)
        {
            var Obj = GameObject.Find(ConeAnimator_ObjID);
            if (Obj != null)
            {
                ConeAnimator = Obj.GetComponent<Animator>();
            }
        }

        if (BoxAnimator == null)
        {
            var Obj = GameObject.Find(BoxAnimator_ObjID);
            if (Obj != null)
            {
                BoxAnimator = Obj.GetComponent<Animator>();
            }
        }
        //判断这个素材是否还存在。

        if (!CurrectInventory.ItemList.Contains(CurrectSource))
        {
            CurrectSource = CurrectInventory.Cmd_SearchCurrectItem(SourceID);
        }

        if (CurrectSource != null && !Using)
        {
            bool flag = false;
            if (CurrectSource.Count > 0) flag = true;
            if (flag != Able) Able = flag;
        }

        // While the linked pull is changing flavour or fading in, Able is forced to false for this
        // frame, even with stock available. This override applies even during a use, when the
        // stock check above is skipped.
        if (IcecreamFaverInfo != null)
        {
            if (IcecreamFaverInfo.ChangeFavor || IcecreamFaverInfo.ColorChange)
            {
                Able = false;
            }

        }

        if (Able)
        {
            ButtonLogic.ButtonType = 5;
        }
        else
        {
            ButtonLogic.ButtonType = 4;
        }

        if (CurrectInventory.InventoryID.Contains("冰淇淋台_"))
        {
            SourceType = IcecreamFaverInfo.NowFavor + 1;
        }

        // Using turns the Active flag into edges: the start block runs once when Active becomes
        // true, and the finish block runs once when it becomes false.
        if (ButtonLogic.Active && !Using)
        {
            Using = true;
            if (WebGrid != null)
            {
                WebGrid.Cmd_HideSelection();
            }
            UI_Icecream_Spoon.Instance.Cmd_Spoon_Active_Show(SourceID, SourceType);
            CurrectAnimator.Play("触发");
        }
        if (!ButtonLogic.Active && Using)
        {
            //将冰淇淋库存放到冰淇淋仓库中
            if (IcecreamInventory.PackageStatus != 0)
            {
                // One unit is deducted only if the store is packaged and Cmd_GetIcecreamSource
                // accepts the ingredient.
                if (CurrectSource != null && IcecreamInventory.Cmd_GetIcecreamSource(SourceID, SourceType))
                {
                    //拖动成功
                    CurrectSource.Count -= 1;//在对应的仓库中扣除一个药剂生产指标。
                    if (WebGrid != null)
                    {
                        WebGrid.RefreshIcon = true;
                    }
                    //这一步处理几个参数——把原本的底座变成小料台
                    EventUnit_IcecreamInventory_SandLogic.Instance.Cmd_ChangeIcecreamInventoryToBaseInventory(IcecreamInventory.GetComponent<EventUnit_Inventory>(), IcecreamInventory);
                }
                //拖动结束，取消当前的呼吸状态
                IcecreamInventory.IcecreamAnimator.SetBool("呼吸", false);
                Debug.LogError("关闭呼吸");
                // Clearing the store reference makes the next Update find it again by
                // IcecreamInventoryID and return, so one frame passes before the button is handled
                // again.
                IcecreamInventory = null;
                EventCenter.Instance.ChangeEvent.Invoke();
            }
            else
            {
                //冰淇淋还没有包装！
                if (ConeAnimator != null)
                    ConeAnimator.Play("通用_震动");
                if (BoxAnimator != null)
                    BoxAnimator.Play("通用_震动");
            }

            Using = false;
            // In the packaged branch, IcecreamInventory is already null here; in the unpackaged
            // branch, the store is still passed.
            EventUnit_IcecreamInventory_SetAlpha.Instance.Cmd_SetIcecreamAlpha(IcecreamInventory);
            // The spoon's inside art is hidden after every use, whether the store was packaged or
            // not.
            UI_Icecream_Spoon.Instance.Spoon_Inside_Art.enabled = false;
        }
     
    }

}
