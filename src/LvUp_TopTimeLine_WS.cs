/*
 * Sets the inherited Lv of the single top time line to the effective upgrade level. This happens
 * at start and again on each refresh, replacing any earlier value.
 */
using UnityEngine;

public class LvUp_TopTimeLine_WS :LvUp_TopTimeLine
{
    void Awake()
    {
		//核验是否重复
		if (Instance != null)
		{
			// A duplicate removes only this component and leaves the first Instance in place.
			Destroy(this);
			return;
		}
		Instance = this;
	}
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
			// NowLv 4 with LvUpDelay 1 gives Lv 3. Unlike the Active flags elsewhere, Lv is
			// written even when the level is 0.
			if (LvUpGradeRate < 0)
			{
				LvUpGradeRate = 0;
			}
			//将当前全局等级设定到实效等级
			Lv = LvUpGradeRate;
		}
	}
	/// <summary>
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
			//升级实效等级等于升级项等级减去升级延迟
			int LvUpGradeRate = CurrectLvUpInfo.NowLv - LvUpDelay;
			if (LvUpGradeRate < 0)
			{
				LvUpGradeRate = 0;
			}
			//将当前全局等级设定到实效等级
			Lv = LvUpGradeRate;
		}
	}
}
