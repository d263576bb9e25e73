using UnityEngine;

/// <summary>
/// Grows the capacity of the single shelf entry whose ItemID matches, by CurrectCount per effective
/// level.
/// </summary>
public class LvUp_ShelveGrow_WS : MonoBehaviour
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
	public ShelvesManager CurrectShelve;
	/// <summary>
	/// 对应的物品名称
	/// </summary>
	[Tooltip("对应的物品名称")]
	public string ItemID;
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
			if (LvUpGradeRate < 0)
			{
				LvUpGradeRate = 0;
			}
			//遍历货架数据
			foreach (var item in CurrectShelve.ShelveList)
			{
				//如果货架的食材等于这个物体的食材
				if (item.ItemID == ItemID)
				{
					//给食材槽位
					item.MaxCount += CurrectCount * LvUpGradeRate;
					// Only the first entry with this ItemID grows. If no entry matches, nothing
					// changes.
					break;
				}
			}
		}
	}

}
