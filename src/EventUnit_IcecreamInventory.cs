/*
 * Holds one ice cream being assembled: a list of up to six scoop records, a package state, and the
 * UI that draws them. Cmd_GetIcecreamSource adds a scoop or a topping and then calls
 * Cmd_RefreshIcecreamArt, which keeps one grid child for each scoop record. Each added scoop
 * extends a flavour timer that Update counts down. When the timer runs out, or when
 * Cmd_CleanIcecreamInfo is called from outside, the list and package are reset and the paired
 * EventUnit_Inventory is rewritten through the SandLogic singleton. PackageList must hold at least
 * four images, since Cmd_PackageConfirm and Cmd_SwitchArtRaycase index 0 to 3.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// 冰淇淋仓库
public class EventUnit_IcecreamInventory : MonoBehaviour
{
    [Tooltip("冰淇淋的仓库列表")]
    public List<IcecreamData> IcecreamList;
    [Tooltip("冰淇淋的包装状态。\n0：无包装   1：甜筒   2：纸盒")]
    public int PackageStatus;
    [Tooltip("主检测区域")]
    public Image MainImage;
    [Tooltip("冰淇淋的包装列表")]
    public List<Image> PackageList;
    [Tooltip("冰淇淋的动画状态机")]
    public Animator IcecreamAnimator;
    [Tooltip("原始的冰淇淋球仓库数据")]
    public IcecreamData OriginalData;
    [Tooltip("冰淇淋球遮罩")]
    public Image IcecreamBall_Mask;
    [Tooltip("冰淇淋球存储网格")]
    public GameObject IcecreamBall_Prefab;
    [Tooltip("冰淇淋球存储网格")]
    public GameObject IcecreamBall_Grid;
    [Tooltip("冰淇淋球之间的默认间隔距离")]
    public float MoveDistence;

    [Header("风味评分相关变量————————————————————")]
    [Tooltip("总计风味计数")]
    public float TotalFaverCount;
    [Tooltip("当前风味计数")]
    public float NowFavorCount;
    [Tooltip("冰淇淋球的风味计数")]
    public float IceFavorCount;

    /// <summary>
    /// Start clears both flavour counters and the list, then applies the inspector PackageStatus so
    /// the images match it from the first frame.
    /// </summary>
    private void Start()
    {
        TotalFaverCount = 0;
        NowFavorCount = 0;
        IcecreamList = new List<IcecreamData>();
        Cmd_PackageConfirm();
    }

    private void Update()
    {

        // The main image shows only while a package is set. It is re-checked every frame, so
        // outside writes to PackageStatus take effect without a call.
        if (PackageStatus != 0)
        {
            MainImage.enabled = true;
        }
        else
        {
            MainImage.enabled = false;
        }
        // Runs the flavour countdown once per frame; see Cmd_KeepTimerConfirm.
        Cmd_KeepTimerConfirm();
    }

    // 包装状态刷新
    public void Cmd_PackageConfirm()
    {

        // Every package image is hidden first, so each case only turns on the images for the new
        // state. State 0, or any other value, leaves all of them hidden, does not move the grid
        // and plays no animation.
        foreach (var package in PackageList)
        {
            package.enabled = false;
        }

        switch (PackageStatus)
        {
            // 甜筒情况的包装图片切换
            case 1:
                PackageList[0].enabled = true;
                PackageList[2].enabled = true;
                PackageList[3].enabled = true;
                // The cone lifts the scoop grid to y -265 and turns the mask off. The box in case
                // 2 puts the grid at -358 with the mask on.
                IcecreamBall_Grid.transform.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -265);
                IcecreamBall_Mask.enabled = false;
                IcecreamAnimator.Play("组装台冰淇淋_弹跳");
                break;
            // 盒子情况的包装图片切换
            case 2:
                PackageList[1].enabled = true;
                IcecreamBall_Grid.transform.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -358);
                IcecreamBall_Mask.enabled = true;
                IcecreamAnimator.Play("组装台冰淇淋_弹跳");
                break;
        }
    }

    // 获取F1原料的信息
    public bool Cmd_GetIcecreamSource(string SourceID, int SourceType)
    {
        // Returns true when anything was added. Otherwise the caller gets false and the '晃动'
        // animation plays.
        bool Action = false;

        // 冰淇淋球获取
        if (SourceID == "冰淇淋")
        {
            // A scoop record with flavour 0 is an empty slot, and it is filled before any new
            // record is made.
            foreach (var Ice in IcecreamList)
            {
                if (Ice.Icecreamfavor == 0)
                {
                    Ice.Icecreamfavor = SourceType;
                    Action = true;
                    break;
                }
            }
            if (!Action)
            {
                // New scoops are copies of OriginalData. The list holds at most six records, so a
                // seventh scoop is refused.
                if (IcecreamList.Count < 6)
                {
                    IcecreamData newIce = IcecreamData.Cmd_Copy(OriginalData);
                    newIce.Icecreamfavor = SourceType;
                    IcecreamList.Add(newIce);
                    Action = true;
                }
            }

            // 风味评分常量检测
            if (Action)
            {
                // Each scoop that lands adds IceFavorCount to both flavour counters, so the
                // countdown is extended rather than restarted.
                Cmd_GetFavorCount(0);
            }


        }
        // 辅助原料获取
        else
        {
            // A topping goes to the first scoop, in list order, that has an ingredient whose ID
            // contains SourceID and is below its MaxCount. Each call adds one unit. Example: with
            // MaxCount 2 on scoop 0, the third call moves on to scoop 1.
            foreach (var Ice in IcecreamList)
            {
                foreach (var Ite in Ice.Ingredients)
                {
                    if (Ite.ID.Contains(SourceID) && Ite.Count < Ite.MaxCount)
                    {
                        Ite.Count++;
                        Action = true;
                        break;
                    }
                }

                // Leaves the outer loop once the inner loop has placed the topping.
                if (Action)
                {
                    break;
                }
            }
        }


        // 动画执行
        if (Action)
        {
            IcecreamAnimator.Play("组装台冰淇淋_弹跳");
        }
        else
        {
            IcecreamAnimator.Play("组装台冰淇淋_晃动");
        }


        // The art is refreshed even when nothing was added.
        Cmd_RefreshIcecreamArt();


        return Action;
    }

    // 冰淇淋球美术刷新
    public void Cmd_RefreshIcecreamArt()
    {
        // 清理多余物体
        for (int i = IcecreamBall_Grid.transform.childCount - 1; i >= 0; i--)
        {
            // Walks backwards so that destroying a child does not shift the indices still to
            // visit. Any child whose scoop record is no longer in the list is removed.
            if (!IcecreamList.Contains(IcecreamBall_Grid.transform.GetChild(i).gameObject.GetComponent<EventUnit_Icecream>().IcecreamData))
            {
                Destroy(IcecreamBall_Grid.transform.GetChild(i).gameObject);
            }
        }

        // 冰淇淋球图片刷新
        Vector2 Point = new Vector2(0, 0);
        // Scoops are stacked from the grid origin. Each flavoured scoop moves the next point up by
        // MoveDistence times the current scale, and every record, flavoured or empty, shrinks the
        // scale by 0.8. Example with MoveDistence 100 and three flavoured scoops: positions 0,
        // 100, 180 at scales 1, 0.8, 0.64.
        float Scale = 1;
        for (int i = 0; i < IcecreamList.Count; i++)
        {
            // 检测冰淇淋图片是否已经存在
            bool exitd = false;
            for (int j = 0; j < IcecreamBall_Grid.transform.childCount; j++)
            {
                if (IcecreamBall_Grid.transform.GetChild(j).gameObject.GetComponent<EventUnit_Icecream>().IcecreamData == IcecreamList[i])
                {
                    // Setting the sibling index to i keeps the hierarchy order, and so the draw
                    // order, the same as the list order.
                    IcecreamBall_Grid.transform.GetChild(j).SetSiblingIndex(i);
                    IcecreamBall_Grid.transform.GetChild(j).localScale = new Vector3(Scale, Scale, Scale);
                    IcecreamBall_Grid.transform.GetChild(j).localEulerAngles = new Vector3(0, 0, 0);
                    IcecreamBall_Grid.transform.GetChild(j).GetComponent<RectTransform>().anchoredPosition = Point;


                    // 如果没有为空 创建美术
                    if (!IcecreamBall_Grid.transform.GetChild(j).gameObject.GetComponent<EventUnit_Icecream>().IcecreamImage.enabled && IcecreamList[i].Icecreamfavor != 0)
                    {
                        IcecreamBall_Grid.transform.GetChild(j).gameObject.GetComponent<EventUnit_Icecream>().Cmd_ResetIcecremArt();
                    }

                    IcecreamBall_Grid.transform.GetChild(j).gameObject.GetComponent<EventUnit_Icecream>().Cmd_ResetArtStatus();


                    exitd = true;
                    // 还原图片记录
                    if (IcecreamList[i].Icecreamfavor == 0)
                    {
                        Scale *= 0.8f;
                    }
                    else
                    {
                        Point = new Vector2(Point.x, Point.y + MoveDistence * Scale);
                        Scale *= 0.8f;
                    }
                    break;
                }
            }


            // 不存在则创建
            if (!exitd)
            {
                IcecreamData Data = IcecreamList[i];
                // No child matched this record by reference, so a new one is made under the grid
                // and given the record before its art is built.
                GameObject NewIceCream = Instantiate(IcecreamBall_Prefab, IcecreamBall_Grid.transform);
                NewIceCream.transform.SetParent(IcecreamBall_Grid.transform);
                NewIceCream.transform.localScale = new Vector3(Scale, Scale, Scale);

                NewIceCream.transform.GetComponent<RectTransform>().localEulerAngles = new Vector3(0, 0, 0);
                NewIceCream.GetComponent<RectTransform>().anchoredPosition = Point;
                NewIceCream.GetComponent<EventUnit_Icecream>().IcecreamData = Data;
                NewIceCream.GetComponent<EventUnit_Icecream>().Cmd_ResetIcecremArt();

                // 还原图片记录
                if (Data.Icecreamfavor == 0)
                {
                    Scale *= 0.8f;
                }
                else
                {
                    Point = new Vector2(Point.x, Point.y + MoveDistence * Scale);
                    Scale *= 0.8f;
                }
                // Each newly created scoop clears the shading on all ice creams.
                EventUnit_IcecreamInventory_SetAlpha.Instance.Cmd_SetIcecreamColor(null);
            }
        }
    }

    // 冰淇淋清除
    public void Cmd_CleanIcecreamInfo()
    {
        // Resets the counters, list and package. With an empty list, the refresh destroys every
        // grid child, and the base inventory gets the empty-inventory ID and an empty item list.
        TotalFaverCount = 0;
        NowFavorCount = 0;

        PackageStatus = 0;
        IcecreamList = new List<IcecreamData>();
        Cmd_PackageConfirm();
        Cmd_RefreshIcecreamArt();

        EventUnit_IcecreamInventory_SandLogic.Instance.Cmd_ChangeIcecreamInventoryToBaseInventory(GetComponent<EventUnit_Inventory>(), this);
    }

    /// <summary>
    /// 0 makes the package images and every scoop ignore raycasts and hides package images 2 and 3.
    /// 1 reverses this, and other values do nothing.
    /// </summary>
    public void Cmd_SwitchArtRaycase(int ChangeType)
    {
        switch (ChangeType)
        {
            case 0:
                PackageList[0].raycastTarget = false;
                PackageList[1].raycastTarget = false;
                PackageList[2].raycastTarget = false;
                PackageList[3].raycastTarget = false;
                PackageList[2].gameObject.SetActive(false);
                PackageList[3].gameObject.SetActive(false);
                
                foreach(Transform Son in IcecreamBall_Grid.transform)
                {
                    Son.GetComponent<EventUnit_Icecream>().Cmd_HideImageRaycast();
                }
                break;
            case 1:
                PackageList[0].raycastTarget = true;
                PackageList[1].raycastTarget = true;
                PackageList[2].raycastTarget = true;
                PackageList[3].raycastTarget = true;
                PackageList[2].gameObject.SetActive(true);
                PackageList[3].gameObject.SetActive(true);
                foreach (Transform Son in IcecreamBall_Grid.transform)
                {
                    Son.GetComponent<EventUnit_Icecream>().Cmd_ActiveRaycast();
                }
                break;
        }
    }



    // 获取风味计数表
    public void Cmd_GetFavorCount(int GetType)
    {
        // Only type 0 adds; any other type leaves both counters unchanged.
        if (GetType == 0)
        {
            TotalFaverCount += IceFavorCount;
            NowFavorCount += IceFavorCount;
        }
    }

    // 风味计时器运行
    public void Cmd_KeepTimerConfirm()
    {
        // The countdown runs only while the counter is positive, so a 0 from Start or from a clear
        // triggers no clear. On the frame it reaches zero or below, the whole ice cream is
        // cleared.
        if (NowFavorCount > 0)
        {
            NowFavorCount -= Time.deltaTime;
            if (NowFavorCount <= 0)
            {
                Cmd_CleanIcecreamInfo();
            }
        }
    }
}
