/*
 * Runs this guest's periodic skill choice. While the guest waits at the front line in phase 1 with
 * no skill running, a timer counts up to ActiveTime. It then picks at random from the skills that
 * currently have a valid target. The throw skill drops a basket on a random eligible counter, and
 * the ray skill spawns a GuestAction_ManRay_Lazer aimed at a full unit. SkillActive pauses the
 * timer until a Spine Complete event calls Cmd_SkillFinishConfirm.
 */
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;

public class GuestAction_ManRay_WS : MonoBehaviour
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

    /// <summary>
    /// Chosen once in Start from the two inspector values.
    /// </summary>
    [Tooltip("技能的发动时间")]
    [HideInInspector]
    public float ActiveTime;

    [Tooltip("技能的发动计时器")]
    [HideInInspector]
    public float ActiveTimer;

    [Tooltip("技能是否发动")]
    [HideInInspector]
    public bool SkillActive;

    [Header("射线技能相关元件————————————————")]
    [Tooltip("射线的预制体")]
    public GameObject Lazer_Prefab;

    [Tooltip("射线的发射位置")]
    public GameObject Lazer_ShootPoint;

    [Header("洗衣篮技能相关元件————————————————")]
    [Tooltip("洗衣篮预制体")]
    public GameObject Basket_Prefab;

    [Tooltip("洗衣篮的存储网格,在设置洗衣篮时自动获取")]
    [HideInInspector]
    public GameObject Basket_Grid;

    void Start()
    {
        // 初始化
        SkillActive = false;
        // Cooker type 1 uses ActiveTime_Type01. Every other value, including 0, uses
        // ActiveTime_Type00.
        if (WorkShop_Manager.Instance.NowSelectCookerType != 1)
        {
            ActiveTime = ActiveTime_Type00;
        }
        else
        {
            ActiveTime = ActiveTime_Type01;
        }

        // 绑定监听
        CurrectSpine.AnimationState.Complete += (a) =>
        {
            // 技能完成反馈
            Cmd_SkillFinishConfirm();
        };
    }

    void Update()
    {
        // 如果正处于前台 并且 没有技能 计时
        if (CurrectAction.GuestPhase == 1 && CurrectAction.TopLineActive && !SkillActive)
        {
            // 计时器判断
            if (ActiveTimer < ActiveTime)
            {
                ActiveTimer += Time.deltaTime;
            }
            else //发动技能
            {
                // 先判断可发动技能
                List<string> TempSkillList = new List<string>();

                // 判断洗衣篮技能发动可能
                foreach (EventUnit_Inventory Burger in GlobalInventory.Instance.InventoryList)
                {
                    if (Burger.InventoryID.Contains("汉堡_操作台") && !Burger.UnableUse)
                    {
                        TempSkillList.Add("洗衣篮投掷"); // 记录
                        break;
                    }
                }

                // 判断射线的可发动目标
                List<EventUnit_Inventory> TempTargetList = new List<EventUnit_Inventory>();
                foreach (EventUnit_Inventory Burger in GlobalInventory.Instance.InventoryList)
                {
                    if ((Burger.InventoryID.Contains("汉堡_") && !Burger.UnableUse))
                    {
                        // 金额判断
                        bool FullFilled = true;
                        foreach (Data_Trans Trans in Burger.ItemList)
                        {
                            // 但凡有一个没满就记录 然后判断退出
                            if (Trans.Count < Trans.MaxCount)
                            {
                                FullFilled = false;
                                break;
                            }
                        }
                        if (FullFilled) TempTargetList.Add(Burger);
                    }
                }
                if (TempTargetList.Count > 0) TempSkillList.Add("射线"); // 记录

                // 随机发动一次
                if(TempSkillList.Count > 0)
                {
                    switch (TempSkillList[Random.Range(0, TempSkillList.Count)])
                    {
                        case "洗衣篮投掷":
                            Cmd_Skill_Basket();
                            break;

                        case "射线":
                            Cmd_Skill_Ray(TempTargetList[Random.Range(0, TempTargetList.Count)]);
                            break;
                    }


                    // 随后
                    SkillActive = true;
                    ActiveTimer = 0;
                }
            }
        }
    }

    // 射线技能
    public void Cmd_Skill_Ray(EventUnit_Inventory Burger)
    {
        // 动画
        ManRaySpine.Cmd_SpecialActionAnimation("射线");

        // 射线生成
        GameObject Lazer = Instantiate(Lazer_Prefab, AnimationRangeInfo.Animation_Grid.transform);
        Lazer.transform.position = Lazer_ShootPoint.transform.position;
        // The beam reads Burger in its Start, which Unity runs after this method returns.
        // Assigning it here is therefore in time.
        Lazer.GetComponent<GuestAction_ManRay_Lazer>().Burger = Burger;
    }

    // 洗衣篮投掷技能
    public void Cmd_Skill_Basket()
    {
        // 先找到可丢洗衣篮的物体
        List<EventUnit_Inventory> TempInventoryList = new List<EventUnit_Inventory>();
        // Rebuilds the same eligibility list that Update checked, so the target is one of the
        // unlocked "汉堡_操作台" units. An empty list creates nothing.
        foreach (EventUnit_Inventory Burger in GlobalInventory.Instance.InventoryList)
        {
            if (Burger.InventoryID.Contains("汉堡_操作台") && !Burger.UnableUse)
            {
                // One entry is then picked at random. The basket is created under that unit's
                // "洗衣篮存储位点_" object, found by name, at a random offset of -5 to 5 on each axis
                // (the integer Range excludes 6). Finally the basket is handed the unit.
                TempInventoryList.Add(Burger);
            }
        }

        // 开始创建
        if(TempInventoryList.Count > 0)
        {
            // 随机选择
            EventUnit_Inventory Burger = TempInventoryList[Random.Range(0, TempInventoryList.Count)];

            // 抓取
            Basket_Grid = GameObject.Find("洗衣篮存储位点_" + Burger.InventoryID);

            // 执行动画
            ManRaySpine.Cmd_SpecialActionAnimation("洗衣篮投掷");

            // 创造洗衣篮单位
            GameObject Basket = Instantiate(Basket_Prefab, Basket_Grid.transform);

            // 设置位置
            Basket.GetComponent<RectTransform>().anchoredPosition = new Vector2(Random.Range(-5, 6), Random.Range(-5, 6));

            // 发送对象
            Basket.GetComponent<GuestAction_ManRay_Basket>().CurrectInventory = Burger;
        }
    }

    // 技能完成确认
    public void Cmd_SkillFinishConfirm()
    {
        // This is reached from every Spine Complete event, and does nothing when no skill is
        // running.
        if (SkillActive)
        {
            // 解除
            SkillActive = false;
        }
    }
}
