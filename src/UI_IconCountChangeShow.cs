/*
 * Shows or hides an inventory-linked icon and picks its sprite, and checks again after a delay
 * whenever the shared change event fires. Start subscribes to the event, gives each comparison
 * entry a sprite that depends on the scene, and fixes Mode. The event handler raises
 * ChangeConfirm, LateUpdate turns that into PointConfirm, and Update waits ActionDelay seconds
 * before running Cmd_ItemCountComfirm. Mode decides whether that check compares exact item counts,
 * a total count threshold, or whether every slot is full.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

//切换图标的美术信息
public class UI_IconCountChangeShow : MonoBehaviour
{
    [Tooltip("修改的美术元件")]
    public Image CurrectImage;
    [Tooltip("对应的仓库")]
    public EventUnit_Inventory Inventory;
    [Header("比对的物品信息列表——————————————")]
    [Tooltip("比对的物品信息列表")]
    public List<CompareData> CompareItemData;

    [Tooltip("触发此方法时，执行一次造型的刷新")]
    public bool ChangeConfirm;
    [Tooltip("这个美术元件的跟随点位")]
    public GameObject FollowPoint;
    [Tooltip("执行一次这个美术元件的坐标信息确认")]
    [HideInInspector]
    public bool PointConfirm;
    [Tooltip("触发状态刷新时的延迟时间")]
    public float ActionDelay;
    [Tooltip("触发状态刷新时的延迟时间计时器")]
    public float ActionDelayTimer;
    void Start()
    {
        EventCenter.Instance.ChangeEvent.AddListener(Cmd_ItemCountComfirm_Active);
        // Raising the flag here makes the first LateUpdate schedule an initial check, so the icon
        // gets its state without waiting for an event.
        ChangeConfirm = true;

        NowMode = 0;
        // These tests are not exclusive, so a scene name that contains several of these words gets
        // the mode of the last match; any other scene keeps mode 0.
        if (SceneManager.GetActiveScene().name.Contains("BeachScene"))
        {
            NowMode = 1;
        }
        if (SceneManager.GetActiveScene().name.Contains("DiningCarScene"))
        {
            NowMode = 2;
        }
        if (SceneManager.GetActiveScene().name.Contains("SeaGodScene"))
        {
            NowMode = 3;
        }


        Mode = 0;
        // JustCountMode takes precedence, so with both flags set Mode is 1.
        if (JustCountMode)
        {
            Mode = 1;
        }
        else if (JustMaxMode)
        {
            Mode = 2;
        }

        // Each entry stores the first sprite whose ModeID equals the scene mode, and the image
        // ends up with the last entry's match; entries with no match keep the CurrectSprite they
        // already had.
        foreach (var c in CompareItemData)
        {
            foreach (var d in c.CurrectSpriteData)
            {
                if (d.ModeID==NowMode)
                {
                    c.CurrectSprite = d.CurrectSprite;
                    CurrectImage.sprite = c.CurrectSprite;
                    break;
                }
            }

        }

    }
    void Update()
    {
        if (FollowPoint!=null)
        {
            transform.position = FollowPoint.transform.position;
        }

        // PointConfirm is not cleared here, so once it is set the check repeats each time the
        // timer reaches ActionDelay.
        if (PointConfirm)
        {
            ActionDelayTimer += Time.deltaTime;
            if (ActionDelayTimer>=ActionDelay)
            {
                ActionDelayTimer = 0;
                Cmd_ItemCountComfirm();
                ChangeConfirm = false;
            }
        }
    }

    private void LateUpdate()
    {
        // Because this runs in LateUpdate, the delay timer starts counting on the next Update
        // after the event fired.
        if (ChangeConfirm)
        {
            ChangeConfirm = false;
            PointConfirm = true;
        }
    }

    //物品状态确认触发
    public void Cmd_ItemCountComfirm_Active()
    {
        ChangeConfirm = true;
    }

    #region 物品比对
    [Tooltip("只看数量模式")]
    public bool JustCountMode;
    [Tooltip("最小数量")]
    public int MinCount;
    [Tooltip("只看满了没有")]
    public bool JustMaxMode;

    public  int Mode;
    public bool UnableHide;
    [Tooltip("当前的模式")]
    public int NowMode;
    //根据传入的比对物品信息，切换对应的图标美术
    public void Cmd_ItemCountComfirm()
    {
        switch (Mode)
        {
            case 0:

                CurrectImage.enabled = false;

                // No entry stops this loop, so when several entries match, the last matching entry
                // with a sprite decides the image; an entry with an empty item list always
                // matches.
                foreach (var m in CompareItemData)
                {
                    bool WhetherShow = true;
                    foreach (var n in m.CompareItemList)
                    {
                        bool HaveItem = false;
                        // Only the first inventory entry with the wanted ID is checked, and its
                        // count must equal ItemCount exactly: holding 3 of an item when 2 are
                        // required hides the icon, just as a missing ID does.
                        foreach (var o in Inventory.ItemList)
                        {
                            if (o.ID == n.ItemID)
                            {
                                HaveItem = true;

                                if (o.Count == n.ItemCount)
                                {
                                    break;
                                }
                                else
                                {
                                    HaveItem = false;
                                    break;
                                }
                            }
                        }

                        if (!HaveItem)
                        {
                            WhetherShow = false;
                            break;
                        }
                    }


                    //记录图标对应情况，如果图标条件符合就替换显示
                    if (WhetherShow)
                    {

                        if (m.CurrectSprite!=null)
                        { 
                        CurrectImage.sprite = m.CurrectSprite;


                        }
                        CurrectImage.enabled = true;

                    }
                }
                break;


            case 1:

                CurrectImage.enabled = false;

                int NowCount = 0;
                // Example: counts 2 and 3 sum to 5, so MinCount 5 shows the icon and MinCount 6
                // keeps it hidden; an empty inventory sums to 0.
                foreach (var o in Inventory.ItemList)
                {
                    NowCount += o.Count;
                }

                if (NowCount >= MinCount)
                {
                    CurrectImage.enabled = true;

                }

                break;

            case 2:
                // The icon starts visible and hides at the first slot below its MaxCount, so an
                // empty item list leaves it shown.
                CurrectImage.enabled = true;

                foreach (var o in Inventory.ItemList)
                {
                    if (o.Count < o.MaxCount) {

                        CurrectImage.enabled = false;
                        break;

                    }

                }

                break;
        }
    }
    #endregion
}

//对应数量的比对类型
[System.Serializable]
public class CompareData
{
    [Tooltip("用于对比的物品信息。")]
    public List<CompareItem> CompareItemList;

    [Tooltip("当上面的比对物品与数量完全一致时，使按钮变为此美术资源")]
    public List<CompareSprite> CurrectSpriteData;
    [Tooltip("当前选定的美术元件。")]
    public Sprite CurrectSprite;
}


//单件物品的比对类型
[System.Serializable]
public class CompareItem
{
    [Tooltip("对应的物品ID")]
    public string ItemID;
    [Tooltip("对应的物品数量")]
    public int ItemCount;
}

[System.Serializable]
public class CompareSprite
{
    [Tooltip("当前模式的ID")]
    public int ModeID;
    [Tooltip("对应的美术元件信息")]
    public Sprite CurrectSprite;
}
