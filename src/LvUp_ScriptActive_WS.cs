/*
 * At start, switches groups of listed scripts on or off according to the effective upgrade level.
 * Each ScriptStatus entry whose InfoLv equals that level sets every script in its ScriptList to
 * its ScriptState. Entries for other levels are left untouched, so scripts keep their scene state
 * unless an entry matches.
 */
using System.Collections.Generic;
using UnityEngine;

public class LvUp_ScriptActive_WS : MonoBehaviour
{
	#region 核心参数
	#region 升级项关联部分
	/// <summary>
	/// 【一阶】升级项关联部分————————————————
	/// </summary>
	[Header("升级项关联部分————————————————")]
	/// <summary>
	/// 对应的升级项的ID
	/// </summary>
	[Tooltip("对应的升级项的ID")]
	public string CurrectLvUpInfoID;
	/// <summary>
	/// 对应的升级项
	/// </summary>
	[Tooltip("对应的升级项")]
	[HideInInspector]
	public LvUpInfo CurrectLvUpInfo;
	/// <summary>
	/// 升级延迟，等级结算时减去这个值
	/// </summary>
	[Tooltip("升级延迟，等级结算时减去这个值")]
	public int LvUpDelay;
	#endregion
	/// <summary>
	/// 【一阶】脚本关联部分—————————————————
	/// </summary>
	[Header("升级项关联部分————————————————")]
	/// <summary>
	/// 对应的升级项
	/// </summary>
	[Tooltip("对应的升级项")]
	public List<ScriptStatus> CurrectScripts;
	#endregion

	private void Start()
	{
		//初始化关联
		if (WorkShop_Manager.Instance != null)
		{
			//获得当前用作计算的升级项
			CurrectLvUpInfo = QuestData_Calculator.Instance.Cmd_ReturnCurrectLvUpInfo(CurrectLvUpInfoID);
			if (CurrectLvUpInfo == null)
			{
				Debug.LogWarning("未找到升级项" + CurrectLvUpInfoID);
				return;
			}
			//升级实效等级等于升级项等级减去升级延迟
			int LvUpGradeRate = CurrectLvUpInfo.NowLv - LvUpDelay;
			// NowLv 2 with LvUpDelay 3 gives -1, clamped to 0, so only entries with InfoLv 0
			// apply.
			if (LvUpGradeRate < 0)
			{
				LvUpGradeRate = 0;
			}

			//遍历客户脚本
			foreach (ScriptStatus item in CurrectScripts)
			{
				//如果客户脚本对应等级跟实效等级相同
				if (item.InfoLv == LvUpGradeRate)
				{
					//遍历对应脚本
					foreach (MonoBehaviour ScriptsItem in item.ScriptList)
					{
						ScriptsItem.enabled = item.ScriptState;
					}
				}
			}
		}
	}
}
