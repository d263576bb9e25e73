/*
 * Switches one star marker between an unlit sprite (CurrectSprite[0]) and a lit sprite
 * (CurrectSprite[1]). Each frame it compares its Rate with the level's current income share from
 * QuestEventManager.Instance. The star goes dark again if that share drops below Rate.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UI_IncomeShow_Star : MonoBehaviour
{
    [Tooltip("对应的比例")]
    public float Rate;
    [Tooltip("对应的美术元件")]
    public Image CurrectImage;
    [Tooltip("对应的sprite")]
    public List<Sprite> CurrectSprite;
    public int CurrectIncome;
    // Start is called before the first frame update
    void Start()
    {
        CurrectImage.sprite = CurrectSprite[0];
    }

    // Update is called once per frame
    void Update()
    {
        // With no QuestEventManager instance, the star keeps whatever sprite it last had.
        if (QuestEventManager.Instance != null)
        {
            float NowRate = (float)QuestEventManager.Instance.QuestIncome_Now / (float)QuestEventManager.Instance.QuestIncome;
            // The star lights once the share reaches its Rate. For example, Rate 0.5 with 60 of
            // 100 income gives 0.6, so it is lit.
            if (Rate > NowRate)
            {
                CurrectImage.sprite = CurrectSprite[0];
            }
            else
            {
                CurrectImage.sprite = CurrectSprite[1];
            }
        }
    }
}
