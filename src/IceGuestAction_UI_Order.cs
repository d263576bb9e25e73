/*
 * Builds the order bubble once at Start from guestAction.GuestIceOrder. It adds one icon per
 * flavour entry, one per topping unit and a package icon last, then sizes Selection_BG by the icon
 * count. Update shows the bubble only while the customer is at the queue head and in phase 1.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;

public class IceGuestAction_UI_Order : MonoBehaviour
{
    [Tooltip("顾客信息")]
    public IceGuestAction guestAction;
    [Tooltip("图标集合元件，负责元件的显隐")]
    public GameObject OrderUnit;

    [Tooltip("冰淇淋图标预制体")]
    public GameObject Icon_Prefab_Big;
    [Tooltip("图标存储网格")]
    public GameObject Icon_Grid_Big;

    [Tooltip("冰淇淋图标预制体")]
    public GameObject Icon_Prefab_Small;
    [Tooltip("图标存储网格")]
    public GameObject Icon_Grid_Small;

    [Tooltip("订单动画表现")]
    public Animator OrderAni;

    public bool UnComplete;
    private float CloseDelay;

    public RectTransform Selection_BG;
    private void Start()
    {
        // If no customer was assigned, the first IceGuestAction on this object or its parents is
        // used.
        if(guestAction == null)
        {
            guestAction = GetComponentInParent<IceGuestAction>();
        }
        // Hidden until Update decides whether the customer is at the queue head and ordering.
        OrderUnit.SetActive(false);
        Cmd_ShowOrderInfo();
        CloseDelay = 0.5f;
    }
    private void Update()
    {      
        if (guestAction.TopLineActive == true && guestAction.GuestPhase == 1)
        {          
            
            OrderUnit.SetActive(true);       
        }
        else
        {          
            OrderUnit.SetActive(false);
        }
    }

    /// <summary>
    /// 读取并表现点单内容
    /// </summary>
    public void Cmd_ShowOrderInfo()
    {
        //清空上次表现的内容
        for (int i = Icon_Grid_Big.transform.childCount - 1; 0 <= i; i--)
        {
            // Children are destroyed from the last index down to the first, so each GetChild index
            // still points at an existing child.
            Destroy(Icon_Grid_Big.transform.GetChild(i).gameObject);
        }
        // Starts at 1 to count the package icon added at the end. For example, 2 flavours and 1
        // topping make 4, which picks the narrow layout.
        int PackCount = 1;
        //首先，创建冰淇淋球
        foreach (int i in guestAction.GuestIceOrder.FavorCount)
        {
            IceGuestAction_UI_OrderIcon Order = GameObject.Instantiate(Icon_Prefab_Big, Icon_Grid_Big.transform).GetComponent<IceGuestAction_UI_OrderIcon>();
            Order.IconType = 0;
            // Flavour values are stored from 1, while FavorColor is indexed from 0, so flavour 1
            // uses colour 0.
            Order.IceFavor = i - 1;
            Order.Count = 1;
            Order.Cmd_RefreshIconStatus();
            PackCount++;
        }        
        //其次，创建小料
        foreach (Data_Trans Ingre in guestAction.GuestIceOrder.IngredientsInfo)
        {
            //数量大于0时，创建一样数量的小料
            if (Ingre.Count > 0)
            {
                // A topping with count 3 produces three separate icons, each with Count 1.
                for (int i = 0; i < Ingre.Count; i++)
                {
                    IceGuestAction_UI_OrderIcon Order = GameObject.Instantiate(Icon_Prefab_Big, Icon_Grid_Big.transform).GetComponent<IceGuestAction_UI_OrderIcon>();
                    Order.IconType = 2;
                    Order.IceFavor = guestAction.GuestIceOrder.PackageType;
                    Order.IngredientID = Ingre.ID;
                    Order.Count = 1;
                    Order.Cmd_RefreshIconStatus();
                    PackCount++;
                }
            }
        }
        //最后，创建包装
        IceGuestAction_UI_OrderIcon Order3 = GameObject.Instantiate(Icon_Prefab_Big, Icon_Grid_Big.transform).GetComponent<IceGuestAction_UI_OrderIcon>();
        Order3.IconType = 1;
        Order3.PackType = guestAction.GuestIceOrder.PackageType;
        Order3.Count = 1;
        Order3.Cmd_RefreshIconStatus();

        // Four icons or fewer use a single 80-wide column offset by -35. More icons use the
        // 160-wide layout.
        if(PackCount <= 4)
        {
            Selection_BG.anchoredPosition = new Vector2(-35, 0);
            Selection_BG.sizeDelta = new Vector2(80, 260);
        }            
        else
        {
            Selection_BG.anchoredPosition = new Vector2(0, 0);
            Selection_BG.sizeDelta = new Vector2(160, 260);
        }
    }
}
