/*
 * Draws one pooled icon per unit held of each counted inventory item, placed either on a grid
 * between StartPoint and EndPoint or at random points inside that rectangle. Start resolves the
 * premise events, adds this object to GlobalItemMoveAnimation's list, sizes the grid and requests
 * a rebuild. LateUpdate carries out a requested rebuild once sprites are loaded, while OnEnable
 * rebuilds straight away. Sprites load once per instance, guarded by BeenRefresh, from a Resources
 * folder named after the inventory. Cmd_CreatItemIcon_Active requests a rebuild when a premise
 * event reaches its wanted state, and Cmd_HideSelection toggles hiding one placed icon.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UIElements;

public class UI_IconRangeShow_WebGrid : UI_IconRangeShow
{
    [Header("网格化生成图标相关变量")]

    [Tooltip("美术元件生成的模式\n" +
        "0：网格化生成  1：范围内随机生成")]
    public int ScatteringMode;

    [Tooltip("横向生成还是纵向生成\n" +
        "0：横着生成  1：竖着生成")]
    public int ChangeLineWay;

    [Tooltip("每生成几个换一次行")]
    public int ChangeLineCount;

    [Tooltip("网格尺寸")]
    public Vector2 GridSize;

    [Tooltip("每一行/每一列的偏移")]
    public Vector2 LineOffset;

    [Tooltip("对应的动画状态机")]
    public Animator CurrectAnimator;
    /// <summary>
    /// When set, pressing T in Update resizes the grid and requests a rebuild.
    /// </summary>
    public bool test= false;
    void Start()
    {
        foreach (PremiseEventInfo Items in PremiseRefreshEventInfo)
        {
            Items.PremiseEvent = EventCenter.Instance.Cmd_ReturnCurrectEvent(Items.PremiseEventID);
        }

        GlobalItemMoveAnimation.Instance.IconRangeShowList.Add(this);
        // The grid is sized before the first rebuild, because slot positions read GridSize.
        Cmd_CreatRangeConfirm();
        RefreshIcon = true;
        // Starts with no icon hidden, so the first Cmd_HideSelection call hides one.
        ActiveHide = false;
    }
    private void OnEnable()
    {
        // Loading here lets an object that is enabled before LateUpdate runs draw its icons
        // immediately.
        if(BeenRefresh == false)
        {
            Cmd_LoadArtResource();
            BeenRefresh = true;
        }
        
        // An empty sprite set skips both the rebuild and the animation.
        if (AllIcon.Length != 0)
        {
            Cmd_CreatItemIcon();
            CurrectAnimator.Play("触发");
        }
    }

    // Update is called once per frame
    void Update()
    {
        if(Input.GetKeyDown(KeyCode.T)&&test)
        {
            Cmd_CreatRangeConfirm();
            RefreshIcon = true;
        }
    }

    private void LateUpdate()
    {
        if (RefreshIcon == true)
        {
            if (BeenRefresh == false)
            {
                Cmd_LoadArtResource();
                BeenRefresh = true;
            }
            // RefreshIcon stays set while AllIcon is empty, so the request stays pending instead
            // of being used up.
            if (AllIcon.Length != 0)
            {
                Cmd_CreatItemIcon();
                CurrectAnimator.Play("触发");
                RefreshIcon = false;
            }
        }
    }

    public override void Cmd_CreatItemIcon_Active()
    {
        // A single premise event matching its wanted Active value is enough; an empty premise list
        // never requests a rebuild.
        bool ContinueRefresh = false;
        foreach (PremiseEventInfo Items in PremiseRefreshEventInfo)
        {
            if (Items.PremiseEvent.Active == Items.PremiseEventStatus)
            {
                ContinueRefresh = true;
                break;
            }
        }
        // A pending request is only ever set here, never cleared.
        if (RefreshIcon == false)
        {
            RefreshIcon = ContinueRefresh;
        }
    }

    public override void Cmd_LoadArtResource()
    {
        InventoryName = Inventory.InventoryID;
        // A trailing numeric part is removed so that numbered copies share one folder: an ID of
        // Shelf_2 loads from InventoryIcon/Shelf.
        string[] InventoryNames = InventoryName.Split("_");
        int i;
        if(int.TryParse(InventoryNames[InventoryNames.Length - 1],out i)==true)
        {
           InventoryName = InventoryName.Replace("_"+ i, "");
        }
            

        AllIcon = Resources.LoadAll<Sprite>("InventoryIcon/" + InventoryName);
    }

    public void Cmd_CreatRangeConfirm()
    {
        // The sum of MaxCount over counted items sizes the grid, so it fits a full inventory
        // rather than the current count.
        int Count = 0;
        foreach (Data_Trans Items in Inventory.ItemList)
        {
            if (UnCountItem.Contains(Items.ID) == false)
            {
                Count = Count + Items.MaxCount;
            }
        }

        int width = 1 ;
        int Count_Change = Count;
        // The line count is Count divided by ChangeLineCount rounded up, with a minimum of 1:
        // Count 25 at 10 per line steps 25, 15, 5 and gives width 3, and Count 0 still gives 1.
        while (Count_Change > ChangeLineCount)
        {
            Count_Change = Count_Change-ChangeLineCount;
            width++;
        }
        Count_Change = ChangeLineCount;
        float GridSize_X, GridSize_Y;
        if (ChangeLineWay != 1)
        {
            // The line axis is split into width cells and the slot axis into ChangeLineCount
            // cells; a 300 by 200 span with width 3 and 10 per line gives cells of 100 by 20.
            GridSize_X = Mathf.Abs(EndPoint.GetComponent<RectTransform>().anchoredPosition.x - StartPoint.GetComponent<RectTransform>().anchoredPosition.x) / width;
            GridSize_Y = Mathf.Abs(StartPoint.GetComponent<RectTransform>().anchoredPosition.y - EndPoint.GetComponent<RectTransform>().anchoredPosition.y) / Count_Change;

        }
        else
        {
            // Placed with slots along x and lines along y, so the divisors swap.
            GridSize_X = Mathf.Abs(EndPoint.GetComponent<RectTransform>().anchoredPosition.x - StartPoint.GetComponent<RectTransform>().anchoredPosition.x) / Count_Change;
            GridSize_Y = Mathf.Abs(StartPoint.GetComponent<RectTransform>().anchoredPosition.y - EndPoint.GetComponent<RectTransform>().anchoredPosition.y) / width;

        }
        GridSize = new Vector2(GridSize_X, GridSize_Y);
    }
    public override void Cmd_CreatItemIcon()
    {

        // Every current child goes back to the pool first; walking down from the last index keeps
        // the remaining indices valid if returning an object detaches it.
        for (int i = ImageUnit_Grid.transform.childCount - 1; i >= 0; i--)
        {
            SingletonBase<BufferPoolManager>.GetInstance().pushObj("Prefab/拼接美术元件", ImageUnit_Grid.transform.GetChild(i).gameObject);
        }
        // Shared by all items and advanced inside the pool callback, so each icon takes the next
        // slot in delivery order, starting at 1.
        int NowCount = 1;

        if (ScatteringMode != 1)
        {
            foreach (Data_Trans Items in Inventory.ItemList)
            {
                if (UnCountItem.Contains(Items.ID) == false)
                {
                    List<Sprite> CurrectIcon = new List<Sprite>();
                    // Sprites are matched only when ColorData is null; otherwise CurrectIcon stays
                    // empty and a pooled object keeps whatever sprite it already had.
                    if (ColorData== null)
                    {
                        foreach (Sprite Items1 in AllIcon)
                        {
                            // Every sprite whose name starts with the item ID is a candidate, and
                            // each icon picks one of them at random.
                            if (Items1.name.StartsWith(Items.ID))
                            {
                                CurrectIcon.Add(Items1);
                            }
                        }
                    }
                    
                    // One icon is placed per unit currently held, not per unit of capacity.
                    for (int i = 0; i < Items.Count; i++)
                    {
                        SingletonBase<BufferPoolManager>.GetInstance().GetObj("Prefab/拼接美术元件", (ImageUnit) =>
                        {
                            ImageUnit.transform.SetParent(ImageUnit_Grid.transform);
                            // SetParent keeps world scale by default, so local scale is reset to 1
                            // to undo the new parent's effect.
                            ImageUnit.transform.localScale = new Vector3(1, 1, 1);
                            // Zeroing local rotation first stops the random tilt below from
                            // building up across reuses of a pooled object.
                            ImageUnit.GetComponent<RectTransform>().localEulerAngles = new Vector3(0,0,0);
                            if (ChangeWay == true)
                            {
                                // Earlier UI siblings are drawn first, so newer icons end up
                                // behind older ones.
                                ImageUnit.transform.SetAsFirstSibling();
                            }

                            int LineNum = 1;
                            int Num = NowCount;
                            // Splits NowCount into a line and a slot, both counted from 1: at 10
                            // per line, NowCount 23 gives LineNum 3 and Num 3.
                            while (Num > ChangeLineCount)
                            {
                                Num = Num - ChangeLineCount;
                                LineNum++;
                            }

                            Vector2 ImagePos = StartPoint.GetComponent<RectTransform>().anchoredPosition;

                            if (ChangeLineWay != 1)
                            {
                                // The line index steps along x by GridSize.x and the slot index
                                // along y by GridSize.y, measured from StartPoint.
                                ImagePos = new Vector2(ImagePos.x + GridSize.x * (LineNum - 1) + LineOffset.x * (Num - 1), ImagePos.y + GridSize.y * (Num - 1) + LineOffset.y * (LineNum - 1));
                            }
                            else
                            {
                                ImagePos = new Vector2(ImagePos.x + GridSize.x * (Num - 1) + LineOffset.x * (LineNum - 1), ImagePos.y + GridSize.y * (LineNum - 1) + LineOffset.y * (Num - 1));
                            }
                            // Jitter is added after the grid position, so icons scatter around
                            // their slot rather than replacing it.
                            ImagePos = new Vector2(ImagePos.x + Random.Range(ImagePosChangeRange_X.x, ImagePosChangeRange_X.y), ImagePos.y + Random.Range(ImagePosChangeRange_Y.x, ImagePosChangeRange_Y.y));
                            ImageUnit.transform.GetComponent<RectTransform>().anchoredPosition = ImagePos;
                            Vector3 ImageAngle = ImageUnit.transform.GetComponent<RectTransform>().eulerAngles;
                            ImageAngle.z = ImageAngle.z + Random.Range(ImageAngleChangeRange.x, ImageAngleChangeRange.y);
                            ImageUnit.transform.GetComponent<RectTransform>().eulerAngles = ImageAngle;
                            if (CurrectIcon.Count > 0)
                            {
                                Sprite Icon = CurrectIcon[Random.Range(0, CurrectIcon.Count)];
                                ImageUnit.GetComponent<UnityEngine.UI.Image>().sprite = Icon;
                                ImageUnit.GetComponent<UnityEngine.UI.Image>().SetNativeSize();
                            }
                            

                            NowCount = NowCount + 1;
                        });
                    }
                }
            }
        }
        else
        {
            foreach (Data_Trans Items in Inventory.ItemList)
            {
                if (UnCountItem.Contains(Items.ID) == false)
                {

                    // Unlike the grid branch, sprites are matched here whatever ColorData holds.
                    List<Sprite> CurrectIcon = new List<Sprite>();
                    foreach (Sprite Items1 in AllIcon)
                    {
                        if (Items1.name.StartsWith(Items.ID))
                        {
                            CurrectIcon.Add(Items1);
                        }
                    }
                    for (int i = 0; i < Items.Count; i++)
                    {
                        SingletonBase<BufferPoolManager>.GetInstance().GetObj("Prefab/拼接美术元件", (ImageUnit) =>
                        {
                            ImageUnit.transform.SetParent(ImageUnit_Grid.transform);
                            ImageUnit.transform.localScale = new Vector3(1, 1, 1);
                            ImageUnit.GetComponent<RectTransform>().localEulerAngles = new Vector3(0, 0, 0);
                            if (ChangeWay == true)
                            {
                                ImageUnit.transform.SetAsFirstSibling();
                            }

                            // The position is random inside the StartPoint and EndPoint rectangle;
                            // NowCount still advances but plays no part in it.
                            float RandomX=Random.Range(StartPoint.GetComponent<RectTransform>().anchoredPosition.x, EndPoint.GetComponent<RectTransform>().anchoredPosition.x);
                            float RandomY = Random.Range(StartPoint.GetComponent<RectTransform>().anchoredPosition.y, EndPoint.GetComponent<RectTransform>().anchoredPosition.y);


                            Vector2 ImagePos = new Vector2(RandomX, RandomY);
                            ImagePos = new Vector2(ImagePos.x + Random.Range(ImagePosChangeRange_X.x, ImagePosChangeRange_X.y), ImagePos.y + Random.Range(ImagePosChangeRange_Y.x, ImagePosChangeRange_Y.y));
                            ImageUnit.transform.GetComponent<RectTransform>().anchoredPosition = ImagePos;
                            Vector3 ImageAngle = ImageUnit.transform.GetComponent<RectTransform>().eulerAngles;
                            ImageAngle.z = ImageAngle.z + Random.Range(ImageAngleChangeRange.x, ImageAngleChangeRange.y);
                            ImageUnit.transform.GetComponent<RectTransform>().eulerAngles = ImageAngle;
                            if (CurrectIcon.Count > 0)
                            {
                                Sprite Icon = CurrectIcon[Random.Range(0, CurrectIcon.Count)];
                                ImageUnit.GetComponent<UnityEngine.UI.Image>().sprite = Icon;
                                ImageUnit.GetComponent<UnityEngine.UI.Image>().SetNativeSize();
                            }


                            NowCount = NowCount + 1;
                        });
                    }
                }
            }
        }
        
    }


    /// <summary>
    /// Holds the icon whose Image Cmd_HideSelection turned off, so the next call can turn it back
    /// on.
    /// </summary>
    UnityEngine.UI.Image SelectImage;

    bool ActiveHide;
    public void Cmd_HideSelection()
    {
        if (ActiveHide == false)
        {
            // The grid layout hides the first child, and the scattered layout hides a randomly
            // chosen child.
            if (ScatteringMode != 1)
            {
                SelectImage = ImageUnit_Grid.transform.GetChild(0).GetComponent<UnityEngine.UI.Image>();
                
            }
            else
            {

                SelectImage = ImageUnit_Grid.transform.GetChild(Random.Range(0, ImageUnit_Grid.transform.childCount - 1)).GetComponent<UnityEngine.UI.Image>();
            }
            SelectImage.enabled = false;
            ActiveHide = true;
        }
        else
        {
            // The null check skips re-enabling if the hidden icon's Image no longer exists; the
            // flag is reset either way.
            if(SelectImage != null)
            {
                SelectImage.enabled = true;
            }

            ActiveHide = false;
        }

    }


}
