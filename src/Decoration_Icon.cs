/*
 * Shows one decoration in DecorationPanel. Cmd_FirstRefresh copies the name, cost, sprite, sprite
 * size, sprite position and background colour from CurrectDeco, and a click passes the decoration
 * back to the panel. Cmd_DecoStatusConfirm, which the panel also calls after each change, shows
 * the cost only while the decoration is locked and the selection marker only while it is selected.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Decoration_Icon : MonoBehaviour
{
    [Tooltip("对应的面板元件")] public DecorationPanel Panel;
    [Tooltip("对应的装饰")]public LootInfo_Decoration CurrectDeco;
    [Tooltip("装饰的名字")]public Text DecoName;
    [Tooltip("装饰的名字")]public Text DecoCost;
    [Tooltip("装饰的费用详情面板")]public GameObject DecoCostInfo;
    [Tooltip("选取状态显示")]public GameObject Selecting_Show;
    [Tooltip("背景图片")]public Image BackgroundImage;
    public Image CurrectImage;
    [Tooltip("对应所需货币")]public List<Image> CurrectCost;

    void Start()
    {
        foreach(Image NowImage in CurrectCost)
        {
            NowImage.enabled = false;
        }
        // CostType indexes this list, so it needs one image per currency in the panel's order: 0
        // for candy canes, 1 for copper coins.
        CurrectCost[CurrectDeco.CostType].enabled = true;
    }

    public void Cmd_FirstRefresh()
    {
        DecoName.text = CurrectDeco.DecoName;
        DecoCost.text = CurrectDeco.Cost.ToString();
        CurrectImage.sprite = CurrectDeco.CurrectSprite;
        BackgroundImage.color = CurrectDeco.BackGroundColor;
        //图片设置
        CurrectImage.gameObject.GetComponent<RectTransform>().sizeDelta = CurrectDeco.SpriteSize;
        CurrectImage.gameObject.GetComponent<RectTransform>().anchoredPosition = CurrectDeco.SpritePos;

        Cmd_DecoStatusConfirm();
    }

    public void Cmd_DecoStatusConfirm()
    {
        DecoCostInfo.SetActive(true);
        Selecting_Show.SetActive(false);
        if (CurrectDeco.Unlock == true)
        {
            DecoCostInfo.SetActive(false);
        }
        if(CurrectDeco.Selecting == true)
        {
            Selecting_Show.SetActive(true);
        }
    }
    public void Cmd_ButtonDown_Selecting()
    {
        Panel.Cmd_SelectDecoration(CurrectDeco);
    }
    
}
