/*
 * Each frame, shows the icon with the sprite of the last entry whose premise events all match
 * their required states. Each entry's sprite is chosen once by the current meal ID. Start resolves
 * the meal ID for FoodType from the active mode's meal list, copies the matching sprite onto each
 * entry, and looks up every premise event by ID, so Update only compares those events.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UI_IconEventChangeShow_FoodArt : MonoBehaviour
{
    [Tooltip("事件的比对列表")]
    public List<CompareEventData_FoodArt> CompareEventList;
    [Tooltip("修改的美术图标")]
    public Image Icon;


    [Tooltip("食物类型")]
    public int FoodType;

    [Tooltip("当前的食物ID")]
    public int NowFoodID;

    void Start()
    {

        //确认食物信息
        int Mode = 0;
        // Rogue mode is checked last and wins over the workshop; FoodType has to be a valid index
        // into the chosen MealIDList.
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
                NowFoodID = QuestData_Calculator.Instance.MealIDList[FoodType];
                break;
            case 1:
                NowFoodID = WorkShop_Manager.Instance.MealIDList[FoodType];
                break;
            case 2:
                NowFoodID = RogueMode_DataTransmitter.Instance.MealIDList[FoodType];
                break;
        }



        Icon.enabled = false;

        foreach (var c in CompareEventList)
        {
// The first sprite whose ModeID equals the meal ID is used; if none matches, the entry keeps its
// existing CurrectSprite.
foreach (var d in c.SpriteData)
            {
                    if (d.ModeID == NowFoodID)
                    {
                    c.CurrectSprite = d.CurrectSprite;
                    break;
                    }
            }
            foreach (var d in c.PremiseEventList)
            { 
                d.PremiseEvent = EventCenter.Instance.Cmd_ReturnCurrectEvent(d.PremiseEventID);
            }
        }
    }

    void Update()
    {
        Sprite WillSet = null;

        // Later matching entries overwrite earlier ones, and a null sprite there hides the icon;
        // an entry without premises always matches.
        foreach (var c in CompareEventList)
        {
            bool Conform = true;

            foreach (var d in c.PremiseEventList)
            {
                if (d.PremiseEvent.Active != d.PremiseEventStatus)
                {

                    Conform = false;
                    break;
                }
            }


            if (Conform)
            {
                WillSet = c.CurrectSprite;
            }
        }

        if (WillSet != null)
        {
            Icon.enabled = true;
            Icon.sprite = WillSet;
        }
        else
        {
            Icon.enabled = false;

        }

    }
}
[System.Serializable]
public class CompareEventData_FoodArt
{
    [Tooltip("对应事件的列表")]
    public List<PremiseEventInfo> PremiseEventList;


    [Tooltip("对应的美术元件")]
    public List<CompareSprite> SpriteData;
    [Tooltip("切换的美术元件")]
    public Sprite CurrectSprite;
}
