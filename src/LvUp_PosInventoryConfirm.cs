/*
 * Picks the comparison set whose level equals the upgrade's current level minus LvUpDelay. Each
 * frame it then marks that set's target inventory unusable while every item in its compare
 * inventory is at MaxCount.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LvUp_PosInventoryConfirm : MonoBehaviour
{
	[Serializable]
	public class CompareInfo
	{
		public int CurrectLv;
		public EventUnit_Inventory CompareInventory;
		public EventUnit_Inventory CurrectInventory;
	}

	[Header("升级项关联部分————————————————")]
	[Tooltip("对应的升级项的ID")]
	public string CurrectLvUpInfoID;
	[Tooltip("对应的升级项")]
	[HideInInspector]
	public LvUpInfo CurrectLvUpInfo;
	[Tooltip("升级延迟，等级结算时减去这个值")]
	public int LvUpDelay;
	[Header("要比对的仓库的部分——————————————")]
	[Tooltip("比对方案列表")]
	public List<CompareInfo> CompareData;
	[Tooltip("当前的比对方案")]
	public CompareInfo CurrectData;

	private void Start()
	{
		int num = 0;
		if ((bool)QuestData_Calculator.Instance)
		{
			CurrectLvUpInfo = QuestData_Calculator.Instance.Cmd_ReturnCurrectLvUpInfo(CurrectLvUpInfoID);
			if (CurrectLvUpInfo == null)
			{
				Debug.LogError("未找到升级项" + CurrectLvUpInfoID);
			}
			// Example: NowLv 3 with LvUpDelay 1 picks level 2; a result below zero, or a missing
			// upgrade, falls back to level 0.
			num = CurrectLvUpInfo == null ? 0 : CurrectLvUpInfo.NowLv - LvUpDelay;
			if (num < 0)
			{
				num = 0;
			}
		}
		foreach (CompareInfo compareDatum in CompareData)
		{
			if (compareDatum.CurrectLv == num)
			{
				CurrectData = compareDatum;
				break;
			}
		}
	}

	private void Update()
	{
		bool flag = true;
		// An empty item list leaves flag true, so the inventory is marked unusable.
		foreach (Data_Trans item in CurrectData.CompareInventory.ItemList)
		{
			if (item.Count < item.MaxCount)
			{
				flag = false;
				break;
			}
		}
		if (flag)
		{
			CurrectData.CurrectInventory.UnableUse = true;
		}
		else
		{
			CurrectData.CurrectInventory.UnableUse = false;
		}
	}
}
