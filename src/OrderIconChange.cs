/*
 * Picks an order icon when the object starts. It first chooses a data source by game mode: quest
 * data by default, the workshop, or rogue mode, with rogue mode taking precedence. It then uses
 * that source's meal ID for OrderType as the index into SpriteInfoList.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// 订单的图标切换
/// </summary>
public class OrderIconChange : MonoBehaviour
{
    public List<SpriteInfo> SpriteInfoList;
    public int OrderType;
    public Image CurrectImage;


    // Start is called before the first frame update
    void Start()
    {
        int SceneType = 0;

        if(WorkShop_Manager.Instance.Active)
        {
            SceneType = 1;
        }

        if(RogueMode_DataTransmitter.Instance.RogueMode_Active)
        {
            SceneType = 2;
        }

        // SceneType first holds the mode and is then overwritten with the meal ID. For example, in
        // rogue mode with MealIDList[OrderType] = 4, the icon at index 4 is used.
        switch (SceneType)
        {
            default:
                SceneType = QuestData_Calculator.Instance.MealIDList[OrderType];
                break;

            case 1:
                SceneType = WorkShop_Manager.Instance.MealIDList[OrderType];
                break;

            case 2:
                SceneType = RogueMode_DataTransmitter.Instance.MealIDList[OrderType];
                break;
        }

        // The sprite and size are applied only when the list holds that meal index. Otherwise the
        // image stays as it was.
        if (SpriteInfoList.Count > SceneType)
        {
            CurrectImage.sprite = SpriteInfoList[SceneType].Icon;
            CurrectImage.GetComponent<RectTransform>().sizeDelta = SpriteInfoList[SceneType].Size;
        }

        // When QuestNum is 0, the sprite is forced to the first entry, but the size set above is
        // kept.
        if (QuestData_Calculator.Instance.SelectQuestData.QuestNum == 0)
        {
            CurrectImage.sprite = SpriteInfoList[0].Icon;
        }


    }


    [System.Serializable]
    public class SpriteInfo
    {
        [Tooltip("餐品ID")]
        public int Type;

        [Tooltip("关卡图标")]
        public Sprite Icon;

        [Tooltip("关卡尺寸")]
        public Vector2 Size;
    }
}
