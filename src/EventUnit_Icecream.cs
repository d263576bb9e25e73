/*
 * Draws an ice cream and its toppings from an IcecreamData value, and runs a machine that makes
 * ice cream by stepping through animator states. EventUnit_Icecream scatters every topping image
 * around one of two layout sets, chosen by whether a flavour is present, and hides them all. It
 * then re-enables only as many of each topping as the data's ingredient counts ask for.
 * IcecreamData holds the flavour and the ingredient list and can copy itself.
 * EventUnit_IcecreamMeshine polls its linked inventories on a timer, and when space remains it
 * steps through the bucket-move, crafting and cleanup states, each gated by a transport-out button
 * being ready.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class EventUnit_Icecream : MonoBehaviour
{
    [Tooltip("对应的冰淇淋组合数据")]
    public IcecreamData IcecreamData;

    [Header("冰淇淋球相关————————————————————")]
    [Tooltip("冰淇淋颜色")]
    public List<Color> IcecreamColor;
    [Tooltip("冰淇淋图片")]
    public Image IcecreamImage;

    [Header("华夫饼相关—————————————————————")]
    [Tooltip("华夫饼的图片")]
    public List<Image> WaffleImages;
    /// <summary>
    /// Base positions are read at the same index as WaffleImages, so this list needs at least as
    /// many entries as there are waffle images.
    /// </summary>
    [Tooltip("没有冰淇淋时，华夫饼的基础坐标位置")]
    public List<Vector2> CenterPos_Waffle_NoIce;
    [Tooltip("有冰淇淋时，华夫饼的基础坐标位置")]
    public List<Vector2> CenterPos_Waffle_HaveIce;
    [Tooltip("小料的坐标偏移范围，-x到+x，-y到+y")]
    public Vector2 PosOffset_Waffle;
    [Tooltip("小料的角度偏移范围，x到y")]
    public Vector2 AngleOffset_Waffle;

    [Header("樱桃相关——————————————————————")]
    [Tooltip("樱桃的图片")]
    public List<Image> CherryImages;
    [Tooltip("樱桃的美术资源")]
    public List<Sprite> CherrySprite;
    [Tooltip("没有冰淇淋时，樱桃的基础坐标位置")]
    public List<Vector2> CenterPos_Cherry_NoIce;
    [Tooltip("有冰淇淋时，樱桃的基础坐标位置")]
    public List<Vector2> CenterPos_Cherry_HaveIce;
    [Tooltip("小料的坐标偏移范围，-x到+x，-y到+y")]
    public Vector2 PosOffset_Cherry;
    [Tooltip("小料的角度偏移范围，x到y")]
    public Vector2 AngleOffset_Cherry;

    [Header("香蕉相关——————————————————————")]
    [Tooltip("香蕉的图片")]
    public Image BananaImage;
    [Tooltip("没有冰淇淋时，香蕉的基础坐标位置")]
    public Vector2 CenterPos_Banana_NoIce;
    [Tooltip("有冰淇淋时，香蕉的基础坐标位置")]
    public Vector2 CenterPos_Banana_HaveIce;
    [Tooltip("小料的坐标偏移范围，-x到+x，-y到+y")]
    public Vector2 PosOffset_Banana;
    [Tooltip("小料的角度偏移范围，x到y")]
    public Vector2 AngleOffset_Banana;


    [Header("星星相关——————————————————————")]
    [Tooltip("星星的存储网格")]
    public GameObject StarGrid;
    [Tooltip("星星的图片列表")]
    public List<Image> StarImages;
    [Tooltip("没有冰淇淋时，星星的基础坐标位置列表")]
    public List<Vector2> BasePos_Star_NoIce;
    [Tooltip("没有冰淇淋时，星星的坐标偏移")]
    public Vector2 RandomRange_Star_NoIce;
    [Tooltip("没有冰淇淋时，星星的基础坐标位置列表")]
    public List<Vector2> BasePos_Star_HaveIce;
    [Tooltip("没有冰淇淋时，星星的坐标偏移")]
    public Vector2 RandomRange_Star_HaveIce;
    [Tooltip("星星的角度偏移范围，x到y")]
    public Vector2 AngleOffset_Star;



    // Start is called before the first frame update
    void Start()
    {
        Cmd_ResetIcecremArt();
    }

    public void Cmd_ResetIcecremArt()
    {
        
        // Flavour 0 means there is no ice cream: the scoop is hidden and the no-ice layouts are
        // used. Any other value picks the matching colour and uses the have-ice layouts.
        if(IcecreamData.Icecreamfavor == 0)
        {
            IcecreamImage.enabled = false;
            Cmd_RandomIconPoint(WaffleImages, CenterPos_Waffle_NoIce, PosOffset_Waffle, AngleOffset_Waffle);
            Cmd_RandomIconPoint(CherryImages, CenterPos_Cherry_NoIce , PosOffset_Cherry, AngleOffset_Cherry);
            // Each cherry gets a sprite picked uniformly from CherrySprite; the int overload of
            // Random.Range excludes its upper bound, so the index never equals Count.
            for(int i = 0;i< CherryImages.Count;i++)
            {
                CherryImages[i].sprite = CherrySprite[Random.Range(0, CherrySprite.Count)];
                CherryImages[i].SetNativeSize();
            }
            // The banana is hidden in both branches, and only Cmd_ResetArtStatus turns it back on,
            // when the data holds at least one banana.
            BananaImage.enabled = false;
            BananaImage.GetComponent<RectTransform>().anchoredPosition = CenterPos_Banana_NoIce + Cmd_RandomOffset(PosOffset_Banana);
            BananaImage.transform.localEulerAngles = new Vector3(0, 0, Random.Range(AngleOffset_Banana.x, AngleOffset_Banana.y));
            Cmd_RandomStarPoint(BasePos_Star_NoIce,  RandomRange_Star_NoIce);
        }
        else
        {
            IcecreamImage.enabled = true;
            // Colours are indexed from flavour 1, so flavour 3 reads IcecreamColor[2]; the list
            // needs an entry for every nonzero flavour that is used.
            IcecreamImage.color = IcecreamColor[IcecreamData.Icecreamfavor-1] ;
            Cmd_RandomIconPoint(WaffleImages, CenterPos_Waffle_HaveIce, PosOffset_Waffle, AngleOffset_Waffle);
            Cmd_RandomIconPoint(CherryImages, CenterPos_Cherry_HaveIce, PosOffset_Cherry, AngleOffset_Cherry);
            for (int i = 0; i < CherryImages.Count; i++)
            {
                CherryImages[i].sprite = CherrySprite[Random.Range(0, CherrySprite.Count)];
                CherryImages[i].SetNativeSize();
            }
            BananaImage.enabled = false;
            BananaImage.GetComponent<RectTransform>().anchoredPosition = CenterPos_Banana_HaveIce + Cmd_RandomOffset(PosOffset_Banana);
            BananaImage.transform.localEulerAngles = new Vector3(0, 0, Random.Range(AngleOffset_Banana.x, AngleOffset_Banana.y));
            Cmd_RandomStarPoint(BasePos_Star_HaveIce, RandomRange_Star_HaveIce);
        }

        // This must run after the placement calls above, because those disable every topping image
        // and this step re-enables the ones the data asks for.
        Cmd_ResetArtStatus();
    }

    /// <summary>
    /// 根据冰淇淋数据真相对应的美术资源状态
    /// </summary>
    public void Cmd_ResetArtStatus()
    {
        // Ingredients are matched by ID string, and an ID outside the four cases is ignored. For
        // stars, waffles and cherries the first q.Count images of the list are shown, so that
        // count must not exceed the list size.
        foreach(var q in IcecreamData.Ingredients)
        {
            switch (q.ID)
            {
                case ("冰淇淋星星"):
                    {
                        // StarImages was shuffled during placement, so which star slots appear
                        // changes between resets even when the count is the same.
                        for(int i = 0;i<q.Count;i++)
                        {
                            StarImages[i].enabled = true;
                        }
                        break;
                    }
                case ("冰淇淋华夫饼"):
                    {
                        for (int i = 0; i < q.Count; i++)
                        {
                            WaffleImages[i].enabled = true;
                        }
                        break;
                    }
                case ("冰淇淋樱桃"):
                    {
                        for (int i = 0; i < q.Count; i++)
                        {
                            CherryImages[i].enabled = true;
                        }
                        break;
                    }
                case ("冰淇淋香蕉"):
                    {
                        if(q.Count >0)
                        {
                            BananaImage.enabled = true;
                        }
                        break;
                    }
            }
        }
    }

    public Vector2 Cmd_RandomOffset(Vector2 OffsetValue)
    {
        // Each axis is drawn independently from its own symmetric range: an OffsetValue of (10, 5)
        // gives x in -10..10 and y in -5..5, and the float Random.Range includes both ends.
        return new Vector2(Random.Range(-OffsetValue.x, OffsetValue.x), Random.Range(-OffsetValue.y, OffsetValue.y));
    }


    /// <summary>
    /// 随机决定图片列表中的图片坐标和角度
    /// </summary>
    /// <param name="IconList">图片列表</param>
    /// <param name="BasePos">基础坐标列表</param>
    /// <param name="RandomRange">坐标偏移量限制</param>
    /// <param name="AngleOffset">角度偏移量限制</param>
    public void Cmd_RandomIconPoint(List<Image> IconList,List<Vector2> BasePos,Vector2 RandomRange,Vector2 AngleOffset)
    {
        // BasePos is read at each image's index. Every image ends up disabled, which leaves
        // visibility to Cmd_ResetArtStatus.
        for (int i = 0;i< IconList.Count;i++)
        {
            Vector2 Pos = BasePos[i];
            Pos = new Vector2(Pos.x + Random.Range(-RandomRange.x, RandomRange.x), Pos.y + Random.Range(-RandomRange.y, RandomRange.y));
            Image one = IconList[i];
            one.transform.GetComponent<RectTransform>().anchoredPosition =Pos;
            one.transform.localEulerAngles = new Vector3(0, 0, Random.Range(AngleOffset.x, AngleOffset.y));
            one.enabled = false;
        }
    }

    /// <summary>
    /// 随机决定图片列表中的图片坐标和角度,星星
    /// </summary>
    /// <param name="BasePos">基础坐标列表</param>
    /// <param name="RandomRange">坐标偏移量限制</param>
    public void Cmd_RandomStarPoint(List<Vector2> BasePos, Vector2 RandomRange)
    {
        // The images are shuffled before they are placed, so each base position is paired with a
        // random star and no star has a fixed spot.
        OutOfOrder(StarImages);
        // Exactly five stars are placed whatever the list lengths are, so StarImages and BasePos
        // must each hold at least five entries.
        for (int i = 0; i < 5; i++)
        {
            Vector2 Pos = BasePos[i];
            Pos = new Vector2(Pos.x + Random.Range(-RandomRange.x, RandomRange.x), Pos.y + Random.Range(-RandomRange.y, RandomRange.y));
            Image one = StarImages[i];
            one.transform.GetComponent<RectTransform>().anchoredPosition = Pos;
            one.transform.localEulerAngles = new Vector3(0, 0, Random.Range(AngleOffset_Star.x, AngleOffset_Star.y));
            one.enabled = false;
        }
    }



    /// <summary>
    /// 打乱列表中元素的顺序
    /// </summary>
    public void OutOfOrder<T>(List<T> list)
    {
        // Visits each index once and swaps it with a randomly chosen index in 0..Count-1; a list
        // with 0 or 1 elements is left unchanged.
        int random; T temp;
        for (int i = 0; i < list.Count; i++)
        {
            random = Random.Range(0, list.Count);
            if (random != i)
            {
                temp = list[i];
                list[i] = list[random];
                list[random] = temp;
            }
        }
    }

    /// <summary>
    /// 启动图片的射线检测，使小料可拖动
    /// </summary>
    public void Cmd_ActiveRaycast()
    {
        // Reads fixed slots, so it needs at least two waffle images, two cherry images and five
        // star images; Cmd_HideImageRaycast switches the same set back off.
        IcecreamImage.raycastTarget = true;
        WaffleImages[0].raycastTarget = true;
        WaffleImages[1].raycastTarget = true;
        CherryImages[0].raycastTarget = true;
        CherryImages[1].raycastTarget = true;
        BananaImage.raycastTarget = true;
        StarImages[0].raycastTarget = true;
        StarImages[1].raycastTarget = true;
        StarImages[2].raycastTarget = true;
        StarImages[3].raycastTarget = true;
        StarImages[4].raycastTarget = true;
    }

    /// <summary>
    /// 关闭图片的射线监测，避免小料被拿走后物品栏还是出现
    /// </summary>
    public void Cmd_HideImageRaycast()
    {
        IcecreamImage.raycastTarget = false;
        WaffleImages[0].raycastTarget = false;
        WaffleImages[1].raycastTarget = false;
        CherryImages[0].raycastTarget = false;
        CherryImages[1].raycastTarget = false;
        BananaImage.raycastTarget = false;
        StarImages[0].raycastTarget = false;
        StarImages[1].raycastTarget = false;
        StarImages[2].raycastTarget = false;
        StarImages[3].raycastTarget = false;
        StarImages[4].raycastTarget = false;
    }
}
[System.Serializable]
public class IcecreamData
{
    [Tooltip("冰淇淋的口味ID。\n0：空，没有冰淇淋。   1：原味。   2：海草味。   3：草莓味。   4：巧克力味。")]
    public int Icecreamfavor;
    [Tooltip("冰淇淋的小料列表")]
    public List<Data_Trans> Ingredients;


    /// <summary>
    /// 拷贝冰淇淋数据
    /// </summary>
    public static IcecreamData Cmd_Copy(IcecreamData Original)
    {
        // Builds a new Ingredients list and fills it with Data_Trans.Cmd_Copy results, so adding
        // or removing entries on the copy leaves the original's list unchanged.
        IcecreamData New = new IcecreamData();
        New.Icecreamfavor = Original.Icecreamfavor;
        New.Ingredients = new List<Data_Trans>();
        foreach (var q in Original.Ingredients)
        {
            Data_Trans Item = Data_Trans.Cmd_Copy(q);

            New.Ingredients.Add(Item);
        }
        return New;
    }

    
}

/// <summary>
/// 小料的ID、资源、物品信息
/// </summary>
public class IceIngredient
{
    [Tooltip("小料的ID。\n0：星星    1：华夫饼    2：樱桃    3：香蕉")]
    public int IngredientID;
    [Tooltip("小料的美术元件")]
    public List<Sprite> IngredientArt;
    [Tooltip("小料对应的物品")]
    public Data_Trans Item;
}

/// <summary>
/// "华夫饼"机器的事件触发
/// </summary>
public class EventUnit_IcecreamMeshine : MonoBehaviour
{
    [Header("触发周期相关————————————————————")]
    [Tooltip("触发周期时间")]
    public float HoldTime;
    [Tooltip("触发周期计时器")]
    public float HoldTimer = 0;

    [Header("比对仓库相关————————————————————")]
    [Tooltip("要比对的仓库的ID——入库方")]
    public List<string> CompareInventory_In_ID;
    [Tooltip("要比对的物品的ID——入库方")]
    public string CompareItemID_In;
    [Tooltip("要比对的物品的数量——入库方")]
    public List<EventUnit_Inventory> CompareInventory_In;

    [Tooltip("要比对的仓库的ID——出库方")]
    public List<string> CompareInventory_Out_ID;
    [Tooltip("要比对的物品的ID——出库方")]
    public string CompareItemID_Out;
    [Tooltip("要比对的物品的数量——出库方")]
    public List<EventUnit_Inventory> CompareInventory_Out;
    public bool Able;
    [Tooltip("获取到了对应仓库的信息")]
    bool GetCurrectInventory;
    [Tooltip("对应的按钮-开始制造")]
    public EventUnit_Transport_Out CurrectOut_Start;
    [Tooltip("对应的按钮-出库")]
    public EventUnit_Transport_Out CurrectOut_Out;

    [Header("触发状态相关————————————————————")]
    [Tooltip("现在处于触发状态")]
    public bool NowActive;

    [Header("表现动画相关————————————————————")]
    [Tooltip("冰淇淋机的动画状态机")]
    public Animator IcecreamAnimator;
    [Tooltip("冰淇淋制作完成")]
    public PremiseEventInfo Event_IcecreamCraftComplete;
    // Start is called before the first frame update
    void Start()
    {
        NowActive = false;
        // Loaded here so that Cmd_ResetIcecreamCraftingStatus can read its PremiseEvent during
        // crafting.
        Event_IcecreamCraftComplete.Cmd_LoadEvent();
        IcecreamAnimator.Play("冰淇淋机_默认");
    }

    // Update is called once per frame
    void Update()
    {
        // Runs on the first Update instead of in Start. Each global inventory whose ID is listed
        // is appended to the In list, the Out list, or both.
        if(!GetCurrectInventory)
        {
            foreach(var q in GlobalInventory.Instance.InventoryList)
            {
                if(CompareInventory_In_ID.Contains(q.InventoryID))
                {
                    CompareInventory_In.Add(q);
                }
                if (CompareInventory_Out_ID.Contains(q.InventoryID))
                {
                    CompareInventory_Out.Add(q);
                }
            }
            GetCurrectInventory = true;
        }
        if (!NowActive)
        {
            HoldTimer += Time.deltaTime;
            if (HoldTimer >= HoldTime)
            {
                 HoldTimer = 0;
                Able = false;

                // Sums Count and MaxCount of the In item across the In inventories that are
                // usable. It also sums Count of the Out item across all Out inventories, which
                // skips the UnableUse filter.
                int NowCount= 0;
                int NowMaxCount = 0;
                foreach (var q in CompareInventory_In)
                {
                    if(!q.UnableUse)
                    {
                        Data_Trans Item_1 = q.Cmd_SearchCurrectItem(CompareItemID_In, 0);
                        NowCount +=Item_1.Count;
                        NowMaxCount += Item_1.MaxCount;
                    }

                }
                int OutNow = 0;
                foreach (var w in CompareInventory_Out)
                {
                    Data_Trans Item_2 = w.Cmd_SearchCurrectItem(CompareItemID_Out, 0);
                    OutNow += Item_2.Count;
                }
        

                // The machine starts only when capacity exceeds stock plus output. MaxCount 10,
                // Count 6 and OutNow 3 leave 1, so it starts; with OutNow 4 the result is 0 and it
                // waits for the next period.
                if ((NowMaxCount - NowCount- OutNow)> 0 )
                {
                    Able= true;
                }
                if (Able)
                {
                    NowActive =true;
                    IcecreamAnimator.Play("冰淇淋机_冰淇淋桶移动");
                }
            }
        }
        else
        {
            //冰淇淋桶移动完成后不用再等
            if (IcecreamAnimator.GetCurrentAnimatorStateInfo(0).IsName("冰淇淋机_冰淇淋桶移动"))
            {
                // A normalizedTime above 0.95 means the clip has played more than 95 percent of
                // its length. If the start button is busy, this check repeats every frame until it
                // is free.
                if(IcecreamAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.95f)
                {
                    if(CurrectOut_Start != null && CurrectOut_Start.AbleUse &&CurrectOut_Start.LeftCount <= 0)
                    {
                        //播放按钮音乐
                        if(CurrectOut_Start.CurrectSoundEffect != null)
                        {
                            GlobalInventory.Instance.SoundEffectPlayer.PlayOneShot(CurrectOut_Start.CurrectSoundEffect);
                        }
                        // The state switches to crafting right after this, so on later frames the
                        // bucket-move check no longer matches.
                        CurrectOut_Start.LeftCount = CurrectOut_Start.ActiveCount;
                        IcecreamAnimator.Play("冰淇淋机_制作冰淇淋");
                    }
                    
                }

            }

            //在制作中，实时计算冰淇淋是否完成
            if (IcecreamAnimator.GetCurrentAnimatorStateInfo(0).IsName("冰淇淋机_制作冰淇淋"))
            {
                Cmd_ResetIcecreamCraftingStatus();
            }

            if (IcecreamAnimator.GetCurrentAnimatorStateInfo(0).IsName("冰淇淋机_清理"))
            {
                if (IcecreamAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.95f)
                {
                    // Clearing NowActive hands control back to the idle timer, which starts from 0
                    // because it was reset at the last check.
                    NowActive = false;
                }
            }
        }
    }

    /// <summary>
    /// 计算冰淇淋是否完成，计算任务相关事件
    /// </summary>
    public void Cmd_ResetIcecreamCraftingStatus()
    {
        // Called on every frame of the crafting state. It moves on only when the completion
        // event's Active value equals PremiseEventStatus and the out button is present, usable and
        // idle; otherwise it does nothing and is tried again on the next frame.
        if (Event_IcecreamCraftComplete.PremiseEvent.Active == Event_IcecreamCraftComplete.PremiseEventStatus && CurrectOut_Out != null && CurrectOut_Out.AbleUse && CurrectOut_Out.LeftCount <= 0)
        {
            if (CurrectOut_Out.CurrectSoundEffect != null)
            {
                GlobalInventory.Instance.SoundEffectPlayer.PlayOneShot(CurrectOut_Out.CurrectSoundEffect);
            }
            // Switching to the cleanup state ends the crafting checks, and Update clears NowActive
            // near the end of that clip.
            CurrectOut_Out.LeftCount = CurrectOut_Out.ActiveCount;
            IcecreamAnimator.Play("冰淇淋机_清理");
        }

    }
}
