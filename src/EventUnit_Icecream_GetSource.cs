/*
 * Drags an ice-cream ingredient from an inventory onto an ice-cream store. Update looks up the
 * cone and box animators by name until it finds them, keeps the stock record and Able in sync, and
 * copies Able into ButtonType. On stations whose InventoryID contains "冰淇淋台_", Update also derives
 * SourceType from the linked pull's flavour. During a drag, OnDrag tracks the store under the
 * pointer and toggles its "呼吸" animator bool and the store alpha. OnEndDrag delivers one unit if
 * the store is packaged and accepts it, or shakes the cone and box animators if it is not
 * packaged.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class EventUnit_Icecream_GetSource : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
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
        // SourceType starts at 0 and changes only in Update, and only on "冰淇淋台_" stations.
        SourceType = 0;
    }

    void Update()
    {
        // The lookup by name repeats every frame until an object with that name and an Animator
        // exists; after that the animator is cached and no longer searched for.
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

        if (Able)
        {
            ButtonLogic.ButtonType = 2;
        }
        else
        {
            ButtonLogic.ButtonType = 4;
        }

        if (CurrectInventory.InventoryID.Contains("冰淇淋台_"))
        {
            // Example: NowFavor 0 gives SourceType 1, and NowFavor 2 gives 3. OnBeginDrag shows
            // this subtype on the spoon, and OnEndDrag passes it to Cmd_GetIcecreamSource.
            SourceType = IcecreamFaverInfo.NowFavor + 1;
        }
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        // SourceType is read when the drag starts, so the spoon shows the subtype current at that
        // moment.
        if (Able)
        {
            Using = true;
            if (WebGrid != null)
            {
                WebGrid.Cmd_HideSelection();
            }
            UI_Icecream_Spoon.Instance.Cmd_Spoon_Active_Show(SourceID, SourceType);
            CurrectAnimator.Play("触发");
        }
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (Using)
        {
            if (eventData.pointerCurrentRaycast.gameObject != null)
            {
                // A store is found either on the hit object itself or on one of its parents, so
                // pointing at a store's child graphics still selects the store.
                if (eventData.pointerCurrentRaycast.gameObject.GetComponent<EventUnit_IcecreamInventory>() != null)
                {
                    if (IcecreamInventory != null)
                    {
                        // When the pointer moves from one store to another, the old store's "呼吸"
                        // bool is turned off before the new one's is turned on, so only the
                        // current target keeps it on.
                        if (IcecreamInventory != eventData.pointerCurrentRaycast.gameObject.GetComponent<EventUnit_IcecreamInventory>())
                        {
                            IcecreamInventory.IcecreamAnimator.SetBool("呼吸", false);
                        }
                    }
                    IcecreamInventory = eventData.pointerCurrentRaycast.gameObject.GetComponent<EventUnit_IcecreamInventory>();
                    IcecreamInventory.IcecreamAnimator.SetBool("呼吸", true);
                }
                else if (eventData.pointerCurrentRaycast.gameObject.GetComponentInParent<EventUnit_IcecreamInventory>() != null)
                {
                    if (IcecreamInventory != null)
                    {
                        if (IcecreamInventory != eventData.pointerCurrentRaycast.gameObject.GetComponentInParent<EventUnit_IcecreamInventory>())
                        {
                            IcecreamInventory.IcecreamAnimator.SetBool("呼吸", false);
                        }
                    }
                    IcecreamInventory = eventData.pointerCurrentRaycast.gameObject.GetComponentInParent<EventUnit_IcecreamInventory>();
                    IcecreamInventory.IcecreamAnimator.SetBool("呼吸", true);
                }
                else
                {
                    // Pointing at anything that is not a store, or at nothing, clears the target
                    // and turns off its "呼吸" bool.
                    if (IcecreamInventory != null)
                    {
                        IcecreamInventory.IcecreamAnimator.SetBool("呼吸", false);
                    }
                    IcecreamInventory = null;
                }
            }
            else
            {
                if (IcecreamInventory != null)
                {
                    IcecreamInventory.IcecreamAnimator.SetBool("呼吸", false);
                }
                IcecreamInventory = null;
            }
            // Cmd_SetIcecreamAlpha receives the current target on every drag event, including null
            // when no store is under the pointer.
            EventUnit_IcecreamInventory_SetAlpha.Instance.Cmd_SetIcecreamAlpha(IcecreamInventory);
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (WebGrid != null)
        {
            WebGrid.Cmd_HideSelection();
        }

        //将冰淇淋库存放到冰淇淋仓库中
        if (IcecreamInventory != null)
        {
            // Only a store with PackageStatus other than 0 can receive the ingredient. Status 0
            // takes the else branch, which shakes the cone and box animators.
            if (IcecreamInventory.PackageStatus != 0)
            {
                // Stock is deducted only when Cmd_GetIcecreamSource returns true, so a refused
                // ingredient keeps its unit. The "呼吸" reset and ChangeEvent below still run in
                // either case.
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
                IcecreamInventory = null;
                // ChangeEvent fires after every drop on a packaged store, accepted or not. This
                // makes registered pull components recheck, two frames later, whether their
                // inventory is full.
                EventCenter.Instance.ChangeEvent.Invoke();
            }
            else
            {
                //冰淇淋还没有包装！
                if(ConeAnimator!=null)
                ConeAnimator.Play("通用_震动");
                if (BoxAnimator != null)
                    BoxAnimator.Play("通用_震动");
                // The target is dropped here too, so a later refused drag cannot reuse it.
                IcecreamInventory.IcecreamAnimator.SetBool("呼吸", false);
                IcecreamInventory = null;
            }
        }
        // Using is cleared even if the drag never began, so Update can recompute Able.
        Using = false;
        // Both branches above set IcecreamInventory to null, and it was already null if no store
        // was targeted, so this call always receives null.
        EventUnit_IcecreamInventory_SetAlpha.Instance.Cmd_SetIcecreamAlpha(IcecreamInventory);
    }

}
