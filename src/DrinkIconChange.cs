/*
 * Picks a drink icon and size when the object starts. The sprite list index comes from the active
 * scene's name. Outside the SeaGodScene, a positive effective upgrade level switches to the grown
 * sprite list.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// 饮料的图标切换
/// </summary>
public class DrinkIconChange : MonoBehaviour
{
    public List<SpriteInfo> SpriteInfoList;
    public Image CurrectImage;

    public string GrowLvUpInfo_ID;
    public LvUpInfo GrowLvUpInfo;

    [Tooltip("升级延迟，等级结算时减去这个值")]
    public int LvUpDelay;

    public int TrueLv;
    public List<SpriteInfo> GrowSpriteInfoList;

    // Start is called before the first frame update
    void Start()
    {
        // The scene checks run in order and a later match overrides an earlier one. A name
        // containing "BeachScene" gives index 1, and a name matching none of them gives 0.
        int SceneType = 0;

        if(SceneManager.GetActiveScene().name.Contains("BeachScene"))
        {
            SceneType = 1;
        }

        if(SceneManager.GetActiveScene().name.Contains("DiningCarScene"))
        {
            SceneType = 2;
        }

        if(SceneManager.GetActiveScene().name.Contains("SeaGodScene"))
        {
            SceneType = 3;
        }

        TrueLv = 0;

        // The effective level is NowLv minus LvUpDelay, clamped at 0. It stays 0 in SeaGodScene or
        // when no upgrade info is found.
        if (SceneType != 3 && GrowLvUpInfo_ID != null)
        {
            GrowLvUpInfo = QuestData_Calculator.Instance.Cmd_ReturnCurrectLvUpInfo(GrowLvUpInfo_ID);
            if (GrowLvUpInfo != null)
            {
                TrueLv = GrowLvUpInfo.NowLv - LvUpDelay;
                if (TrueLv < 0)
                {
                    TrueLv = 0;
                }
            }
        }

        // The chosen list is indexed by the scene index, so it needs at least SceneType + 1
        // entries.
        List<SpriteInfo> NewOrder = SpriteInfoList;

        if(TrueLv > 0)
        {
            NewOrder = GrowSpriteInfoList;
        }

        CurrectImage.sprite = NewOrder[SceneType].Icon;
        CurrectImage.GetComponent<RectTransform>().sizeDelta = NewOrder[SceneType].Size;

    }


}


[System.Serializable]
public class SpriteInfo
{
    [Tooltip("关卡类型")]
    public int Type;

    [Tooltip("关卡图标")]
    public Sprite Icon;

    [Tooltip("关卡尺寸")]
    public Vector2 Size;
}
