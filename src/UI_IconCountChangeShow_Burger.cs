/*
 * Shows a burger part icon while the inventory exactly matches any configured item set, and hides
 * it otherwise. Start subscribes to the shared change event and takes the part's sprite from the
 * active mode's burger selection. The event handler raises ChangeConfirm, LateUpdate turns it into
 * PointConfirm, and Update waits ActionDelay seconds before running the check. The check only
 * toggles visibility and leaves the sprite unchanged.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

//切换图标的美术信息
public class UI_IconCountChangeShow_Burger : MonoBehaviour
{
    [Tooltip("修改的美术元件")]
    public Image CurrectImage;
    [Tooltip("对应的仓库")]
    public EventUnit_Inventory Inventory;

    [Tooltip("部位的类型。顶部或底部")]
    public string UnitPos;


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
        // Raised here so that the first LateUpdate schedules an initial check.
        ChangeConfirm = true;

        int LoadMode = 0;
        // Rogue mode is tested last, so it wins over the workshop when both are active; with
        // neither active, the menu selection (mode 0) is used.
        if (WorkShop_Manager.Instance.Active)
        {
            LoadMode = 1;
        }
        if (RogueMode_DataTransmitter.Instance.RogueMode_Active)
        {
            LoadMode = 2;
        }

        //确认图标信息
        switch (LoadMode)
        {
            case 0:
                // Each sprite whose name contains UnitPos is assigned in turn, so the last such
                // sprite in the array is kept; with no match, the image keeps its existing sprite.
                foreach (var c in MenuPanel_MealDataConfirm.Instance.NowSelectBurgerSource)
                {
                    if (c.name.Contains(UnitPos))
                    {
                        CurrectImage.sprite = c;
                    }
                }
                break;
            case 1:
                foreach (var c in WorkShop_Manager.Instance.NowSelectBurgerSource_WS)
                {
                    if (c.name.Contains(UnitPos))
                    {
                        CurrectImage.sprite = c;
                    }
                }
                break;
            case 2:
                foreach (var c in RogueMode_DataTransmitter.Instance.NowSelectBurgerSource_WS)
                {
                    if (c.name.Contains(UnitPos))
                    {
                        CurrectImage.sprite = c;
                    }
                }
                break;
        }



    }
    void Update()
    {
        if (FollowPoint != null)
        {
            transform.position = FollowPoint.transform.position;
        }

        // PointConfirm is not reset, so after the first request the check repeats whenever the
        // timer reaches ActionDelay.
        if (PointConfirm)
        {
            ActionDelayTimer += Time.deltaTime;
            if (ActionDelayTimer >= ActionDelay)
            {
                ActionDelayTimer = 0;
                Cmd_ItemCountComfirm();
                ChangeConfirm = false;
            }
        }
    }

    private void LateUpdate()
    {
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
    //根据传入的比对物品信息，切换对应的图标美术
    public void Cmd_ItemCountComfirm()
    {
        CurrectImage.enabled = false;
        bool Conform = false;
            foreach (var m in CompareItemData)
            {
                bool WhetherShow = true;
                foreach (var n in m.CompareItemList)
                {
                    bool HaveItem = false;
                    // Only the first inventory entry with the ID is compared, and its count must
                    // equal ItemCount exactly. Example: an entry needing one A and one B matches
                    // an inventory holding exactly one of each, even if other IDs are also
                    // present. A missing ID or any other count fails the entry, while an entry
                    // with no items matches at once and ends the search.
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


                //记录图标对应情况，如果图标条件符合就替换显示并跳过剩余部分
                if (WhetherShow)
                {

                    Conform = true;
                    break;
                }
            }

            if (Conform)
            {
                CurrectImage.enabled = true;
            }

    }
    #endregion
}
