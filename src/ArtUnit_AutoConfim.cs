/*
 * Sets a UI Image's sprite, anchored position and size once, at Start, from one entry of
 * ArtUnitInfoList. With FoodMode off, the entry index comes from the active scene's name. With
 * FoodMode on, the index is a meal ID read at position FoodType from one of three singletons'
 * MealIDList, chosen by which game mode is active. ArtUnitInfo holds one entry's sprite, position
 * and size.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public class ArtUnit_AutoConfim : MonoBehaviour
{
    [Tooltip("要修改的美术元件")]
    public Image CurrectImage;

    public int NowMode;


    private void Start()
    {
        Scene CurrectScene;

        // The scene checks run in order and each match overwrites NowMode, so a name containing
        // both "BeachScene" and "SeaGodScene" ends as 3, and a name matching none stays 0.
        if (FoodMode == false)
        {
            NowMode = 0;

            CurrectScene = SceneManager.GetActiveScene();
            if (CurrectScene.name.Contains("BeachScene"))
            {
                NowMode = 1;
            }

            CurrectScene = SceneManager.GetActiveScene();
            if (CurrectScene.name.Contains("DiningCarScene"))
            {
                NowMode = 2;
            }

            CurrectScene = SceneManager.GetActiveScene();
            if (CurrectScene.name.Contains("SeaGodScene"))
            {
                NowMode = 3;
            }

            // NowMode is used directly as a list index, so ArtUnitInfoList needs at least NowMode
            // + 1 entries, kept in mode order.
            CurrectImage.sprite = ArtUnitInfoList[NowMode].CurrectSprite;
            CurrectImage.GetComponent<RectTransform>().anchoredPosition = ArtUnitInfoList[NowMode].CurrectPos;
            CurrectImage.GetComponent<RectTransform>().sizeDelta = ArtUnitInfoList[NowMode].CurrectSize;
        }
        else
        {
            //食物模式
            int CheckMode = 0;
            if (WorkShop_Manager.Instance.Active == true)
            {
                CheckMode = 1;
            }

            // This is checked after the workshop flag, so when both are active the rogue list wins
            // (CheckMode 2).
            if (RogueMode_DataTransmitter.Instance.RogueMode_Active == true)
            {
                CheckMode = 2;
            }

            NowFoodID = 0;

            switch (CheckMode)
            {
                case 0:
                    {
                        NowFoodID = QuestData_Calculator.Instance.MealIDList[FoodType];
                        break;
                    }
                case 1:
                    {
                        NowFoodID = WorkShop_Manager.Instance.MealIDList[FoodType];
                        break;
                    }
                case 2:
                    {
                        NowFoodID = RogueMode_DataTransmitter.Instance.MealIDList[FoodType];
                        break;
                    }
            }
            // The meal ID itself indexes ArtUnitInfoList, so the list must hold an entry at every
            // ID the meal lists can return.
            CurrectImage.sprite = ArtUnitInfoList[NowFoodID].CurrectSprite;
            CurrectImage.GetComponent<RectTransform>().anchoredPosition = ArtUnitInfoList[NowFoodID].CurrectPos;
            CurrectImage.GetComponent<RectTransform>().sizeDelta = ArtUnitInfoList[NowFoodID].CurrectSize;
        }
    }


    /// <summary>
    /// Chooses the branch taken in Start, so it has to be set before Start runs.
    /// </summary>
    public bool FoodMode = false;
    /// <summary>
    /// FoodType is a position in the selected MealIDList, and NowFoodID receives the meal ID found
    /// there.
    /// </summary>
    public int FoodType;
    public int NowFoodID;

    [Tooltip("对应的模式下要修改的信息")]
    public List<ArtUnitInfo> ArtUnitInfoList;
}

[System.Serializable]
public class ArtUnitInfo
{
    [Tooltip("对应的模式ID")]
    public int CurrectModeID;

    [Tooltip("对应的美术资源")]
    public Sprite CurrectSprite;

    [Tooltip("对应的坐标调整信息")]
    public Vector2 CurrectPos;

    [Tooltip("对应的尺寸信息")]
    public Vector2 CurrectSize;
}
