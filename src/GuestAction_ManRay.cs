/*
 * Runs a guest that, while heading its line in phase 1, uses one of two skills every ActiveTime
 * seconds against inventories in GlobalInventory. When the timer is due it collects the options. A
 * basket throw is offered if any usable inventory ID contains "汉堡_操作台". A ray is offered if any
 * usable inventory with "汉堡_" in its ID has every item at its maximum count. One option is picked
 * at random, the Spine action plays, and a Lazer or Basket prefab is spawned with its target
 * inventory. SkillActive then blocks further skills until the Spine animation completes.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Spine;
using Spine.Unity;

public class GuestAction_ManRay : MonoBehaviour
{
    [Tooltip("引用顾客的基础行动状态脚本")]
    public GuestAction CurrectAction;
    [Tooltip("引用射线恶魔的动画脚本")]
    public GuestAction_Spine_ManRay ManRaySpine;
    [Tooltip("对应的Spine元件")]
    public SkeletonGraphic CurrectSpine;

    [Header("海绵宝宝模式数值—————————————")]
    [Tooltip("每几秒发动一次技能")]
    public float ActiveTime_Type00;

    [Header("金哥模式数值———————————————")]
    [Tooltip("每几秒发动一次技能")]
    public float ActiveTime_Type01;

    [Tooltip("技能的发动时间")]
    [HideInInspector] public float ActiveTime;
    [Tooltip("技能的发动计时器")]
    [HideInInspector] public float ActiveTimer;
    [Tooltip("技能是否发动")]
    [HideInInspector] public bool SkillActive;

    [Header("射线技能相关元件————————————————")]
    [Tooltip("射线的预制体")]
    public GameObject Lazer_Prefab;
    [Tooltip("射线的发射位置")]
    public GameObject Lazer_ShootPoint;

    [Header("洗衣篮技能相关元件————————————————")]
    [Tooltip("洗衣篮预制体")]
    public GameObject Basket_Prefab;
    [Tooltip("洗衣篮的存储网格,在设置洗衣篮时自动获取")]
    [HideInInspector]public GameObject Basket_Grid;

    void Start()
    {
        SkillActive = false;
       
        // Player mode 1 uses the Type01 interval, every other mode Type00.
        if (QuestData_Calculator.Instance.PlayerMode != 1)
        {
            ActiveTime = ActiveTime_Type00;
        }
        else
        {
            ActiveTime = ActiveTime_Type01;
        }

        // Complete fires for any finished Spine animation, including each loop of a looping one,
        // so SkillActive is cleared at the first completion after a skill starts.
        CurrectSpine.AnimationState.Complete += delegate { Cmd_SkillFinishConfirm(); };
    }

    // Update is called once per frame
    void Update()
    {
        if (CurrectAction.GuestPhase == 1)
        {
            if (CurrectAction.TopLineActive)
            {
                // While a skill is active the timer does not advance.
                if (SkillActive)
                {

                }
                else
                {
                    if (ActiveTimer >= ActiveTime)
                    {
                        #region 技能判定
                        // The basket option is added at most once, when at least one usable
                        // station exists.
                        List<string> SkillType = new List<string>();
                        foreach (EventUnit_Inventory CheckInventory in GlobalInventory.Instance.InventoryList)
                        {
                            if (CheckInventory.InventoryID.Contains("汉堡_操作台"))
                            {
                                if (CheckInventory.UnableUse == false)
                                {
                                    SkillType.Add("洗衣篮投掷");
                                    break;
                                }
                            }
                        }
                        // An inventory qualifies for the ray only if no item is below its
                        // MaxCount; an empty ItemList therefore qualifies.
                        List<EventUnit_Inventory> CheckBurgerList = new List<EventUnit_Inventory>();
                        foreach (EventUnit_Inventory CheckInventory in GlobalInventory.Instance.InventoryList)
                        {
                            if (CheckInventory.InventoryID.Contains("汉堡_"))
                            {
                                if (CheckInventory.UnableUse == false)
                                {
                                    bool TrueCheck = true;
                                    foreach (Data_Trans CheckData in CheckInventory.ItemList)
                                    {
                                        if (CheckData.Count < CheckData.MaxCount)
                                        {
                                            TrueCheck = false;
                                            break;
                                        }
                                    }
                                    if (TrueCheck)
                                    {
                                        CheckBurgerList.Add(CheckInventory);
                                    }
                                }
                            }
                        }
                        if (CheckBurgerList.Count > 0)
                        {
                            SkillType.Add("射线");
                        }
                        // If neither option exists, ActiveTimer stays at or above ActiveTime, so
                        // the check repeats every frame until a target appears.
                        if (SkillType.Count > 0)
                        {
                            // Integer Random.Range excludes the upper bound, so with both options
                            // each has a 1 in 2 chance.
                            string Random_01 = SkillType[UnityEngine.Random.Range(0, SkillType.Count)];
                            switch (Random_01)
                            {
                                case "洗衣篮投掷":
                                    {
                                        Cmd_Skill_Basket();
                                    }
                                    break;
                                case "射线":
                                    {
                                        EventUnit_Inventory Random_02 = CheckBurgerList[UnityEngine.Random.Range(0, CheckBurgerList.Count)];
                                        Cmd_Skill_Ray(Random_02);
                                    }
                                    break;
                            }
                            SkillActive = true;
                            // The timer restarts from 0 only when a skill was actually used.
                            ActiveTimer = 0;
                        }
                        #endregion
                    }
                    else
                    {
                        ActiveTimer += Time.deltaTime;
                    }
                }
            }
        }

    }

    /// <summary>
    /// Spawns the laser in the shared animation grid at the shoot point and hands it the chosen
    /// burger inventory.
    /// </summary>
    public void Cmd_Skill_Ray(EventUnit_Inventory Burger)
    {
        ManRaySpine.Cmd_SpecialActionAnimation("射线");
        GameObject Lazer = Instantiate(Lazer_Prefab, AnimationRangeInfo.Animation_Grid.transform);
        Lazer.transform.position = Lazer_ShootPoint.transform.position;
        Lazer.GetComponent<GuestAction_ManRay_Lazer>().Burger = Burger;
    }

    public void Cmd_Skill_Basket()
    {
        // Rebuilds the station list with the same filter as Update, then picks one at random.
        List<EventUnit_Inventory> CheckBurgerList = new List<EventUnit_Inventory>();
        foreach (EventUnit_Inventory CheckInventory in GlobalInventory.Instance.InventoryList)
        {
            if (CheckInventory.InventoryID.Contains("汉堡_操作台"))
            {
                if (CheckInventory.UnableUse == false)
                {
                    CheckBurgerList.Add(CheckInventory);
                }
            }
        }
        if (CheckBurgerList.Count > 0)
        {
            EventUnit_Inventory RandomData = CheckBurgerList[UnityEngine.Random.Range(0, CheckBurgerList.Count)];
            // The basket is parented under the scene object named by this prefix plus the
            // inventory ID.
            Basket_Grid = GameObject.Find("洗衣篮存储位点_" + RandomData.InventoryID);
            ManRaySpine.Cmd_SpecialActionAnimation("洗衣篮投掷");
            GameObject CurrectBasket = Instantiate(Basket_Prefab, Basket_Grid.transform);
            // Integer Random.Range(-5, 6) gives an offset of -5 to 5 on each axis.
            CurrectBasket.GetComponent<RectTransform>().anchoredPosition = new Vector2(UnityEngine.Random.Range(-5, 6), UnityEngine.Random.Range(-5, 6));
            CurrectBasket.GetComponent<GuestAction_ManRay_Basket>().CurrectInventory = RandomData;
        }
    }

    /// <summary>
    /// Hooked to the Spine Complete event in Start; it only resets the flag.
    /// </summary>
    public void Cmd_SkillFinishConfirm()
    {
        if (SkillActive)
        {
            SkillActive = false;
        }
    }
}
