/*
 * Adds the effective upgrade level to the shared TopTimeCount in PlayerDataManager, at start and
 * on each refresh. AppliedLv keeps the same levels from being counted twice.
 */
using UnityEngine;

public class LvUp_TopTimeCountUp_WS : LvUpUnit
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
	//已经加到进店时间上限的等级
	private int AppliedLv;
	#endregion
	#endregion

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
			int LvUpGradeRate = CurrectLvUpInfo.NowLv - LvUpDelay;
			if (LvUpGradeRate < 0)
			{
				LvUpGradeRate = 0;
			}
			//增加进店时间上限（只加上次之后新增的等级）
			PlayerDataManager.Instance.TopTimeCount += LvUpGradeRate - AppliedLv;
			// AppliedLv starts at 0. A first run at level 2 adds 2, and a refresh at level 3 then
			// adds 1. A refresh at level 1 subtracts 2, and a repeat at the same level adds 0.
			AppliedLv = LvUpGradeRate;
		}
	}
	/// 获得当前关联的升级项
	/// </summary>
	public override void Cmd_RefreshLvUpInfo()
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
			int LvUpGradeRate = CurrectLvUpInfo.NowLv - LvUpDelay;
			if (LvUpGradeRate < 0)
			{
				LvUpGradeRate = 0;
			}
			//增加进店时间上限（只加上次之后新增的等级）
			PlayerDataManager.Instance.TopTimeCount += LvUpGradeRate - AppliedLv;
			// This must follow the addition; updating AppliedLv first would make the delta 0.
			AppliedLv = LvUpGradeRate;
		}
	}
}
