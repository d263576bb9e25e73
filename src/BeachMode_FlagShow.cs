/*
 * Hides the flag image, then shows it with sprite 0 when the selected quest is in beach mode, or
 * with sprite 1 when it is in dining-car mode.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BeachMode_FlagShow : MonoBehaviour
{
	[Tooltip("小旗子组件")]
	public GameObject FlagUnit;
	public Image CurrectImage;
	[Tooltip("对应的美术资源")]
	public List<Sprite> CurrectSprite;

	private void Start()
	{
		CurrectImage.enabled = false;
		if ((bool)QuestData_Calculator.Instance)
		{
			if (QuestData_Calculator.Instance.SelectQuestData.BeachMode)
			{
				CurrectImage.enabled = true;
				CurrectImage.sprite = CurrectSprite[0];
			}
			// This check runs after the beach test, so a quest with both flags ends on sprite
			// index 1.
			if (QuestData_Calculator.Instance.SelectQuestData.DiningCarMode)
			{
				CurrectImage.enabled = true;
				CurrectImage.sprite = CurrectSprite[1];
			}
			if (QuestData_Calculator.Instance.SelectQuestData.DiningCarMode)
			{
				CurrectImage.enabled = true;
				CurrectImage.sprite = CurrectSprite[1];
			}
		}
	}
}
