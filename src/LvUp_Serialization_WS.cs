/*
 * Sets the SerializationCount of a linked output event from a per-level table in Awake, so the
 * change is in place before any Start runs. Nothing changes outside the workshop, when the upgrade
 * item is missing, or when the raw NowLv is 0.
 */
using System.Collections.Generic;
using UnityEngine;

public class LvUp_Serialization_WS : MonoBehaviour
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

	#region 输出关联部分
	/// <summary>
	/// 对应的输出事件
	/// </summary>
	[Tooltip("对应的输出事件")]
	public EventUnit_Transport_Out CurrectOut;
	/// <summary>
	/// 升级数量列表
	/// </summary>
	public List<ChangeInfo> ChangeInfoList;
	#endregion
	#endregion

	private void Awake()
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
			// The guard below checks the raw NowLv, not this effective level. So NowLv 1 with
			// delay 1 still runs and can match a ChangeInfo with Lv 0.
			int LvUpGradeRate = CurrectLvUpInfo.NowLv - LvUpDelay;
			if (LvUpGradeRate < 0)
			{
				LvUpGradeRate = 0;
			}
			//升级项等级大于0
			if (CurrectLvUpInfo.NowLv > 0)
			{
				//遍历升级数量模组
				foreach (ChangeInfo item in ChangeInfoList)
				{
					//如果升级数量模组等级和升级等级一样
					if (item.Lv == LvUpGradeRate)
					{
						//更改输出的序列化数量
						CurrectOut.SerializationCount = item.Count;
						// The first ChangeInfo whose Lv matches wins; with no match,
						// SerializationCount keeps its value.
						break;
					}
				}
			}
		}
	}
	private void Start()
	{
		
	}
	private void Update()
	{
		
	}
}
