/*
 * Fills a UI grid with one sprite per counted inventory item, each randomly offset and rotated,
 * spread along a line from StartPoint toward EndPoint. Start resolves the premise events,
 * registers the component with GlobalItemMoveAnimation and requests a refresh; OnDestroy
 * unregisters it. Cmd_LoadArtResource loads sprites once, from the current burger selection or
 * from a Resources folder named after the inventory. Cmd_CreatItemIcon rebuilds the grid from
 * pooled objects on OnEnable or when LateUpdate finds RefreshIcon set.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Collections.Generic;
using System;
using Spine.Unity;
public class UI_IconRangeShow : MonoBehaviour
{

    [Header("配置元件————————————")]
    [Tooltip("起点坐标")]
    public GameObject StartPoint;
    [Tooltip("终点坐标")]
    public GameObject EndPoint;
    [Tooltip("图标美术元件")]
    public GameObject ImageUnit_Prefab;
    [Tooltip("图标美术元件存储网格")]
    public GameObject ImageUnit_Grid;

    [Header("编辑项————————————")]
    [Tooltip("对应的仓库")]
    public EventUnit_Inventory Inventory;
    [Tooltip("满足任意前提条件时，执行刷新")]
    public List<PremiseEventInfo> PremiseRefreshEventInfo;
    [Tooltip("不参与计算的物品")]
    public List<string> UnCountItem;

    [Tooltip("图片美术元件的尺寸")]
    public Vector2 ImageUnitSize;

    [Tooltip("图片美术元件的角度变化")]
    public Vector2 ImageAngleChangeRange;

    [Tooltip("图片美术元件的X轴坐标偏移")]
    public Vector2 ImagePosChangeRange_X;

    [Tooltip("图片美术元件的X轴坐标偏移")]
    public Vector2 ImagePosChangeRange_Y;

    [Tooltip("终点的变化方式。0：不变  1：沿X轴变化  2：沿Y轴变化")]
    public int EndPointChangeType;
    [Tooltip("终点的变化方式为1：沿X轴变化 或 2：沿Y轴变化 时，每个物品会使终点移动多少距离")]
    public float EndPointChangeRange;

    [Tooltip("执行数量刷新")]
    public bool RefreshIcon;

    [Tooltip("仓库名称")]
    public string InventoryName;

    [Tooltip("汉堡的美术资源列表")]
    public Sprite[] AllIcon;

    [Tooltip("生成的间隔时间")]
    public float CreatIntervalTime;

    [Tooltip("生成的间隔时间计时器")]
    public float IntervalTimer;

    [Tooltip("更改排序方向")]
    public bool ChangeWay;

    [Tooltip("是食物类，加载时按照食物的类型加载对应的美术资源")]
    public bool IsFood;

    [Tooltip("食物的类型")]
    public int FoodType;

    [Tooltip("是汉堡")]
    public bool IsBurger;

    [Tooltip("当前食物的ID")]
    public int NowFoodID;


    [Tooltip("引用色彩模块，以判断是否是彩色汉堡")]
    public MealInfo_Burger_Color ColorData;

    [Tooltip("是海神关")]
    public bool IsSeaGodScene;
    void Start()
    {



        foreach (var c in PremiseRefreshEventInfo)
        {
            c.PremiseEvent = EventCenter.Instance.Cmd_ReturnCurrectEvent(c.PremiseEventID);
        }

        GlobalItemMoveAnimation.Instance.IconRangeShowList.Add(this);




        RefreshIcon = true;

    }


    /// <summary>
    /// Set once art has been loaded, so sprites are loaded only on the first call, even if that
    /// load found nothing.
    /// </summary>
    public bool BeenRefresh;

    private void OnDestroy()
    {
        if (GlobalItemMoveAnimation.Instance!=null)
        {
GlobalItemMoveAnimation.Instance.IconRangeShowList.Remove(this);

        }
    }
    private void OnEnable()
    {
        if (BeenRefresh == false)
        {
            Cmd_LoadArtResource();
            BeenRefresh = true;
        }

        // Icons are rebuilt on every enable, but only when sprites were found.
        if (AllIcon.Length != 0)
        {
            Cmd_CreatItemIcon();
        }
    }


    private void LateUpdate()
    {

        if (RefreshIcon)
        {


            if (BeenRefresh == false)
            {
                Cmd_LoadArtResource();
                BeenRefresh = true;
            }

            // RefreshIcon is cleared only after a rebuild, so while no sprites are loaded the
            // request stays pending and is tested again every frame.
            if (AllIcon.Length!=0)
            {
                Cmd_CreatItemIcon();
                RefreshIcon = false;

            }

        }


    }

    //图标范围刷新触发
    public virtual void Cmd_CreatItemIcon_Active()
    {
        bool Confirm = false;
        // A single premise in its wanted state is enough to trigger a refresh; an empty list never
        // triggers one.
        foreach (var c in PremiseRefreshEventInfo)
        {

            if (c.PremiseEvent.Active == c.PremiseEventStatus)
            {
                Confirm = true;
                break;
            }
        }

        if (Confirm)
        {
            Debug.LogError("触发刷新" + this.gameObject.name);
        }

        // A pending request is never cleared here, so a later call whose premises fail cannot
        // cancel an earlier one.
        if (RefreshIcon == false)
        {
            RefreshIcon = Confirm;
        }
    }

    //加载艺术资源
    public virtual void Cmd_LoadArtResource()
    {
        if (IsFood)
        {
            //获取选择的食物的ID,区分本身选定食物的汉堡与固定的汉堡两类
            if (FoodType == 0&&IsBurger)
            {
                // FoodType 0 with IsBurger takes the whole selected burger sprite set from the
                // active mode's source, with rogue mode winning over the workshop; this path does
                // not use NowFoodID.
                int Mode = 0;
                if (WorkShop_Manager.Instance.Active)
                {
                    Mode = 1;
                }
                if (RogueMode_DataTransmitter.Instance.RogueMode_Active)
                {
                    Mode = 2;
                }
                NowFoodID = 0;
                switch (Mode)
                {
                    case 0:
                        AllIcon = MenuPanel_MealDataConfirm.Instance.NowSelectBurgerSource;
                        break;
                    case 1:
                        AllIcon = WorkShop_Manager.Instance.NowSelectBurgerSource_WS;
                        break;
                    case 2:
                        AllIcon = RogueMode_DataTransmitter.Instance.NowSelectBurgerSource_WS;
                        break;
                }
            }
            else
            {
                InventoryName = Inventory.InventoryID;
                   // A trailing numeric suffix is stripped so that numbered inventories share one
                   // folder: "Plate_2" has a last part "2" that parses as 2, and removing "_2"
                   // leaves "Plate". Replace removes every "_2" in the name, not only the last
                   // one.
                   string[] NameSplit = InventoryName.Split("_");
                   if (int.TryParse(NameSplit[NameSplit.Length - 1], out int a))
                   {
                    InventoryName = InventoryName.Replace("_"+a, "");
                   }


                 // FoodType -99 loads the default subfolder and skips the meal ID lookup.
                 if (FoodType==-99)
                 {
                AllIcon = Resources.LoadAll<Sprite>("InventoryIcon/" +InventoryName + "/default");
                return;
                 }


                int NowMode = 0;
                if (WorkShop_Manager.Instance.Active)
                {
                    NowMode = 1;
                }
                if (RogueMode_DataTransmitter.Instance.RogueMode_Active)
                {
                    NowMode = 2;
                }
                NowFoodID = 0;
                // The meal ID for FoodType names the subfolder, so meal ID 4 loads
                // InventoryIcon/<name>/4; FoodType must be a valid index into the chosen
                // MealIDList.
                switch (NowMode)
                {
                    case 0:
                        NowFoodID = QuestData_Calculator.Instance.MealIDList[FoodType];
                        break;
                    case 1:
                        NowFoodID = WorkShop_Manager.Instance.MealIDList[FoodType];
                        break;
                    case 2:
                        NowFoodID = RogueMode_DataTransmitter.Instance.MealIDList[FoodType];
                        break;
                }


                // The sea god scene always uses subfolder 0, whatever the meal ID.
                if (IsSeaGodScene)
                {
                    NowFoodID = 0; 
                }
                AllIcon = Resources.LoadAll<Sprite>("InventoryIcon/" + InventoryName + "/"+NowFoodID.ToString());
            }

        }
        else
        {
            InventoryName = Inventory.InventoryID;
            string[] NameSplit = InventoryName.Split("_");
            if (int.TryParse(NameSplit[NameSplit.Length - 1], out int a))
            {
                InventoryName = InventoryName.Replace("_" + a, "");
            }
            AllIcon = Resources.LoadAll<Sprite>("InventoryIcon/" + InventoryName);
        }



    }

    //生成相关的食物图标信息
    public virtual void Cmd_CreatItemIcon()
    {
        //清空美术UI容器中旧的美术资源
        for (int i = ImageUnit_Grid.transform.childCount - 1; i >= 0; i--)
        {
            // Each existing child goes back to the pool under the same key used to spawn it;
            // walking from the last index keeps the remaining indices valid if a pushed object
            // leaves the grid.
            SingletonBase<BufferPoolManager>.GetInstance().pushObj("Prefab/拼接美术元件", ImageUnit_Grid.transform.GetChild(i).gameObject);

        }

        //计算总数，用于分配位置
        int TotalCount = 1;
        // Because the total starts at 1, icons fall at fractions 1/T to (T-1)/T of the line and
        // never sit on either end: three counted items give T = 4 and positions 0.25, 0.5 and
        // 0.75. IDs in UnCountItem are left out of both the total and the icons.
        foreach (var c in Inventory.ItemList)
        {
            if (UnCountItem.Contains(c.ID) == false)
            {
                TotalCount += c.Count;
            }

        }


        Vector2 WillSetPos = StartPoint.GetComponent<RectTransform>().anchoredPosition;
        // Types 1 and 2 place EndPoint at StartPoint's anchored position plus TotalCount times
        // EndPointChangeRange on one axis, so a start x of 0, a range of 20 and three items put
        // EndPoint at x 80. Any other type leaves EndPoint where it is.
        switch (EndPointChangeType)
        {
            case 1:
                WillSetPos.x += TotalCount * EndPointChangeRange;
                EndPoint.GetComponent<RectTransform>().anchoredPosition = WillSetPos;

                break;
            case 2:
                WillSetPos.y += TotalCount * EndPointChangeRange;
                EndPoint.GetComponent<RectTransform>().anchoredPosition = WillSetPos;
                break;
        }

        //生成对应食物图标，根据最小分配的偏移量，插值处图标位置
        //暂时约定，同类物品要排列在一起
        int NowCount = 1;
        foreach (var c in Inventory.ItemList)
        {

            if (UnCountItem.Contains(c.ID) == false)
            {

                //获取当前物品对应的艺术资源
                List<Sprite> CurrectIcon = new List<Sprite>();
                // Sprites are matched by name prefix, so any sprite whose name starts with the
                // item ID qualifies.
                foreach (var d in AllIcon)
                {
                    if (d.name.StartsWith(c.ID))
                    {
                        CurrectIcon.Add(d);
                    }
                }

                // One pooled unit is requested per item in stock; NowCount rises inside each
                // callback, so each placed unit takes the next slot along the line.
                for (int i = 0; i < c.Count; i++)
                {
                        //生成食物的美术信息
                        SingletonBase<BufferPoolManager>.GetInstance().GetObj("Prefab/拼接美术元件", (ImageUnit) =>
                        {
                            // Scale and local rotation are reset before the random offsets so that
                            // each placement starts from the same base.
                            ImageUnit.transform.SetParent(ImageUnit_Grid.transform);
                            ImageUnit.transform.localScale = new Vector3(1, 1, 1);
                            ImageUnit.GetComponent<RectTransform>().localEulerAngles = new Vector3(0, 0, 0);
                            if (ChangeWay)
                            {
                                // With ChangeWay, each new icon becomes the first child; UI draws
                                // later siblings on top, so this reverses which icons overlap
                                // which.
                                ImageUnit.transform.SetAsFirstSibling();

                            }

                            //设定初始位置及旋转角,插值
                            Vector2 WillSetFirstPos = Vector2.Lerp(StartPoint.transform.position, EndPoint.transform.position, (float)NowCount / (float)TotalCount);
                            // The interpolation uses the two points' world positions, even though
                            // EndPoint was moved by anchored position above; the random X and Y
                            // offsets are then added in world units.
                            WillSetFirstPos.x += UnityEngine.Random.Range(ImagePosChangeRange_X.x, ImagePosChangeRange_X.y);
                            WillSetFirstPos.y += UnityEngine.Random.Range(ImagePosChangeRange_Y.x, ImagePosChangeRange_Y.y);


                            ImageUnit.transform.position = WillSetFirstPos;
                            ImageUnit.GetComponent<RectTransform>().sizeDelta = ImageUnitSize;

                            Vector3 WillSetFirstRotate = ImageUnit.GetComponent<RectTransform>().eulerAngles;
                            WillSetFirstRotate.z += UnityEngine.Random.Range(ImageAngleChangeRange.x, ImageAngleChangeRange.y);
                            ImageUnit.GetComponent<RectTransform>().eulerAngles = WillSetFirstRotate;



                            //随机分配一个假体信息

                            if (CurrectIcon.Count > 0)
                            {


                                // One matching sprite is picked at random for each icon, and its
                                // color is reset to white before ColorData, when set, recolors it;
                                // with no match, the pooled object keeps whatever sprite and color
                                // it already had.
                                Sprite WillSetIcon = CurrectIcon[UnityEngine.Random.Range(0, CurrectIcon.Count)];
                                ImageUnit.GetComponent<Image>().sprite = WillSetIcon;
                                ImageUnit.GetComponent<Image>().color = Color.white;



                                if (ColorData!=null)
                                {
                                ColorData.Cmd_ChangeColorAction(ImageUnit.GetComponent<Image>());

                                }
                            }

                            //计数+1,区分下一个食物
                            NowCount += 1;
                        });
                    }
            }
        }

    }
}
