/*
 * Once at start, grows a ShelvesManager_SeaGod by a fixed number of slots per effective upgrade
 * level. The guard is QuestData_Calculator.Instance rather than the workshop manager.
 */
using UnityEngine;

public class LvUp_ShelveGrow_SeaGod_WS : MonoBehaviour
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

	#region 货架部分
	/// <summary>
	/// 【一阶】货架关联部分—————————————————
	/// </summary>
	[Header("货架关联部分—————————————————")]
	/// <summary>
	/// 对应的货架
	/// </summary>
	[Tooltip("对应的货架")]
	public ShelvesManager_SeaGod CurrectShelve;
	/// <summary>
	/// 每级获得的货架槽位
	/// </summary>
	[Tooltip("每级获得的货架槽位")]
	public int CurrectCount;
	#endregion
	#endregion

	/// 获得当前关联的升级项
	/// </summary>
	private void Start()
	{
		if (QuestData_Calculator.Instance != null)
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
			if (LvUpGradeRate < 0)
			{
				LvUpGradeRate = 0;
			}
			// The bonus is added, not assigned, to the total and to every shelf's MaxCount, so
			// each run stacks. For example, CurrectCount 2 at effective level 3 adds 6 to each;
			// level 0 adds nothing.
			CurrectShelve.TotalShelveCount += CurrectCount * LvUpGradeRate;
			//每级给食材槽位
			foreach (var item in CurrectShelve.ShelveList)
			{
				item.MaxCount += CurrectCount * LvUpGradeRate;
			}
		}
	}

}
