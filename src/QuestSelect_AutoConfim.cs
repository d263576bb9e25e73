/*
 * Sets a UI Image's sprite, anchored position and size at Start from the ArtUnitInfoList entry
 * indexed by the MapMode of Icon's CurrectData. The list therefore needs an entry for every
 * MapMode value in use.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class QuestSelect_AutoConfim : MonoBehaviour
{
    public QuestData_Icon Icon;

    [Tooltip("要修改的美术元件")]
    public Image CurrectImage;
    public int NowMode;

    [Tooltip("对应的模式下要修改的信息")]
    public List<ArtUnitInfo> ArtUnitInfoList;

    private void Start()
    {
        NowMode = Icon.CurrectData.MapMode;
        CurrectImage.sprite = ArtUnitInfoList[NowMode].CurrectSprite;
        CurrectImage.GetComponent<RectTransform>().anchoredPosition = ArtUnitInfoList[NowMode].CurrectPos;
        CurrectImage.GetComponent<RectTransform>().sizeDelta = ArtUnitInfoList[NowMode].CurrectSize;
    }
}
