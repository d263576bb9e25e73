/*
 * Shows one order-task icon. Start hides the completion marks and enables the image for the task's
 * order type, and Update shows both marks once the shared task is flagged as served.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SeaGod_OrderQuest_Icon : MonoBehaviour
{
	[Tooltip("订单任务信息")]
	public SeaGod_OrderQuest.OrderQuest QuestInfo;
	[Tooltip("图标元件合集")]
	public List<Image> IconUnit;
	[Tooltip("任务完成背景")]
	public GameObject GetMark_BG;
	[Tooltip("任务完成勾")]
	public GameObject GetMark;

	private void Start()
	{
		GetMark_BG.SetActive(value: false);
		GetMark.SetActive(value: false);
		// An unlisted order type enables no image.
		switch (QuestInfo.OrderType)
		{
		case "汉堡":
			IconUnit[0].enabled = true;
			break;
		case "薯条":
			IconUnit[1].enabled = true;
			break;
		case "饮料":
			IconUnit[2].enabled = true;
			break;
		case "沙拉":
			IconUnit[3].enabled = true;
			break;
		}
	}

	private void Update()
	{
		if (QuestInfo.Get && !GetMark_BG.activeSelf)
		{
			GetMark_BG.SetActive(value: true);
			GetMark.SetActive(value: true);
		}
	}
}
