/*
 * Shows one upgrade in the shop grid. Cmd_CountCost sets its price, level label and icon from
 * CurrectLvUpInfo, and Update checks every frame whether it can be bought and highlights it when
 * it is the ShopPanel selection. Pressing it hands the upgrade to Manager to check and describe,
 * then asks SelectSlot to center it. GrowTypeLvUp icons show no level or price and are never
 * marked buyable.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ShopPanel_LvUpIcon : MonoBehaviour
{
    [Tooltip("引用商店界面管理器")]public ShopPanel Manager;
    [Tooltip("此按钮对应的升级选项")]public LvUpInfo CurrectLvUpInfo;

    [Tooltip("等级显示")]
    public Text Lv_Show;
    public List<Color> Lv_Color;
    [Tooltip("费用显示")]
    public Text Cost_Show;
    [Tooltip("费用颜色")]
    public List<Color> Cost_Color;
    [Tooltip("对应的图标")]
    public Image Icon;

    [Tooltip("跟随角色成长解锁的升级项")]
    public bool GrowTypeLvUp;

    [Tooltip("能否升级")]
    public bool AbleLvUp;
    [Tooltip("当前所需的货币数量")]
    public int NowNeedCost;

    [Tooltip("图标动画")]
    public Animator IconAnimator;
    public bool UIUnit;

    // Start is called before the first frame update
    void Start()
    {
        Cmd_CountCost();
    }
    /// <summary>
    /// Uses the same rule as ShopPanel.Cmd_AbleLvUpConfirm: the base doubled once per level,
    /// replaced by a nonzero SpecialValue for the current level. It must rerun after NowLv changes,
    /// because Update only reads the stored NowNeedCost.
    /// </summary>
    public void Cmd_CountCost()
    {
        int value = CurrectLvUpInfo.Cost_Base;//获取基础费用
        for (int i = 0; i < CurrectLvUpInfo.NowLv; i++)//实际费用
        {
            value = value * 2;
        }
        NowNeedCost = value;//展示得到具体需求
        foreach (NameLvInfo i in CurrectLvUpInfo.NameLvInfoList)
        {
            if (i.Lv == CurrectLvUpInfo.NowLv && i.SpecialValue != 0)
            {
                NowNeedCost = i.SpecialValue;
                break;
            }
        }

        Lv_Show.text = "";
        //等级显示
        if (!GrowTypeLvUp)
        {
            bool The_MaxkLv = false;
            
            //是否已满级
            if (CurrectLvUpInfo.NowLv >= CurrectLvUpInfo.MaxLv && CurrectLvUpInfo.MaxLv != -1)
            {
                The_MaxkLv = true;
            }

            Lv_Show.text = "Lv." + CurrectLvUpInfo.NowLv.ToString();
           
            // A capped upgrade shows "Lv.Max" instead of its number; MaxLv -1 never caps.
            if (The_MaxkLv)
            {
                Lv_Show.text = "Lv.Max";
            }
        }

        //图标显示
        if (CurrectLvUpInfo.Icon != null)
        {
            Icon.sprite = CurrectLvUpInfo.Icon;
        }
        // The first NameLvInfo matching the current level decides; its icon replaces the base icon
        // only when it has one.
        foreach(NameLvInfo i in CurrectLvUpInfo.NameLvInfoList)
        {
            if(i.Lv == CurrectLvUpInfo.NowLv)
            {
                if(i.Icon != null)
                {
                    Icon.sprite = i.Icon;
                }
                break;
            }
        }

        // Colors the level text from Manager's current character, Lv_Color[1] when ExLv is above
        // zero; Manager.CurrectCharacter must already be set.
        if (UIUnit)
        {
            Debug.LogError("执行变色");
            if (Manager.CurrectCharacter.ExLv > 0)
            {
                Lv_Show.color = Lv_Color[1];
            }
            else
            {
                Lv_Show.color = Lv_Color[0];
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        //判断是否可以升级
        bool The_MaxkLv = false;
        //是否已满级
        if (CurrectLvUpInfo.NowLv >= CurrectLvUpInfo.MaxLv && CurrectLvUpInfo.MaxLv != -1)
        {
            The_MaxkLv = true;
        }
        // Checked every frame, so a change in Coin updates the label without any call; the price
        // is the one from the last Cmd_CountCost.
        List<LvUpInfo> LvUpList = QuestData_Calculator.Instance.LvUpInfoList;
        bool The_PremiseCorrect = true;
        //判断是否满足前置升级项目
        foreach (LvUpInfo i in LvUpList)
        {
            if (CurrectLvUpInfo.PremiseLvUpInfo.Contains(i.ID))//如果含有前置项目
            {
                if (i.NowLv <= 0)
                {
                    The_PremiseCorrect = false;break;
                }
            }
        }
        //显示费用
        //可升级
        if (The_PremiseCorrect && !The_MaxkLv && NowNeedCost <= QuestData_Calculator.Instance.Coin)
        {
            // Cost_Color[0] is used for buyable and for maxed items, Cost_Color[1] for locked or
            // unaffordable ones.
            Cost_Show.text = NowNeedCost.ToString();
            Cost_Show.color = Cost_Color[0];
            AbleLvUp = true;
        }
        //不可升级
        else
        {
            if (The_MaxkLv)
            {
                Cost_Show.text = "已满级";
                Cost_Show.color = Cost_Color[0];
            }
            else if (!The_PremiseCorrect)
            {
                Cost_Show.text = "未解锁";
                Cost_Show.color = Cost_Color[1];
            }
            else
            {
                Cost_Show.text = NowNeedCost.ToString();
                Cost_Show.color = Cost_Color[1];
            }
            AbleLvUp = false;
        }
        //如果是跟随角色等级的项目
        if (GrowTypeLvUp)
        {
            // Growth items blank the price text and stay unbuyable.
            Cost_Show.text = "";
            AbleLvUp = false;
        }


        // The icon that is Manager's current selection breathes; all others play the normal state.
        if (IconAnimator != null && !GrowTypeLvUp)
        {
            if (Manager.SelectingLvUpInfo != CurrectLvUpInfo)
            {
                IconAnimator.Play("商店_升级项_正常");
            }
            else
            {
                IconAnimator.Play("商店_升级项_呼吸");
            }
        }
    }
    
    public void Cmd_ButtonDown_LvUp()//选取升级项
    {
        // Acts only on a change of selection. This also ends the cycle when Cmd_ClickSelection
        // calls back into this method on the same icon.
        if(Manager.SelectingLvUpInfo != CurrectLvUpInfo)
        {
            Manager.SelectingLvUpInfo = CurrectLvUpInfo;
            Manager.Cmd_AbleLvUpConfirm(GrowTypeLvUp);
            Manager.Cmd_ShowLvUpInfo();

            if (!GrowTypeLvUp)
            {
                Manager.SelectSlot.Cmd_ClickSelection(this.transform);
            }

        }
    }
}
