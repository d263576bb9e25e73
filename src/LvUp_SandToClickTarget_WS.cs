/*
 * Lets a click on a guest in GuestPhase 1 with TopLineActive hand over one matching inventory item
 * whose ID contains _操作台 or _货架. Start and Cmd_RefreshLvUpInfo set Active from the upgrade level.
 * Two click paths lead to Cmd_SandOrderToClickGuest with type 0: the per-frame mouse check in
 * Update and the OnPointerClick event. Both run only while Active is set and the time scale is
 * above 0.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class LvUp_SandToClickTarget_WS : LvUpUnit, IPointerClickHandler
{
	#region 核心参数
	/// <summary>
	/// 【全局】升级项关联部分————————————————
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
	
	/// <summary>
	/// 【全局】输出按钮关联部分—————————————————
	/// </summary>
	[Header("输出按钮关联部分—————————————————")]
	/// <summary>
	/// 是否激活
	/// </summary>
	[Tooltip("是否激活")]
	public bool Active;
	#endregion

	private void Start()
	{
		// Outside the workshop everything below is skipped, so Active keeps its serialized value.
		if (WorkShop_Manager.Instance != null)
		{
			//获得当前用作计算的升级项
			CurrectLvUpInfo = QuestData_Calculator.Instance.Cmd_ReturnCurrectLvUpInfo(CurrectLvUpInfoID);
			if (CurrectLvUpInfo == null)
			{
				return;
			}
			//升级实效等级等于升级项等级减去升级延迟
			int LvUpGradeRate = CurrectLvUpInfo.NowLv - LvUpDelay;
			// The effective level is NowLv minus LvUpDelay, floored at 0. NowLv 3 with delay 1
			// gives 2, which turns Active on. NowLv 1 with delay 2 gives -1, clamped to 0, which
			// leaves Active as it was, since nothing here sets it false at level 0.
			if (LvUpGradeRate < 0)
			{
				LvUpGradeRate = 0;
			}
			//实效等级大于0，启用
			if (LvUpGradeRate > 0)
			{
				Active = true;
			}
			// Cooker type 1 overrides the level and switches the feature off.
			if (WorkShop_Manager.Instance.NowSelectCookerType == 1)
			{
				Active = false;
			}
		}
	}
	private void Update()
	{
		//如果满足【启用】状态，且当前按下左键，且游戏不是暂停中
		if (Active && Input.GetMouseButtonDown(0) && Time.timeScale > 0)
		{
			//声明一个物体
			GameObject CurrectResult = null;
			//获取当前所有射线判定
			GraphicRaycaster[] Raycasts = FindObjectsOfType<GraphicRaycaster>();
			//创建一个射线事件数据
			PointerEventData eventData = new PointerEventData(EventSystem.current);
			//将事件数据的点位设定到当前鼠标位置
			eventData.pressPosition = Input.mousePosition;
			eventData.position = Input.mousePosition;
			//创建一个射线命中结果列表
			List<RaycastResult> results = new List<RaycastResult>();
			//遍历射线列表
			foreach (GraphicRaycaster item in Raycasts)
			{
				//射线判定，获取结果
				item.Raycast(eventData, results);
				// results is never cleared between raycasters, so results[0] stays the first hit
				// added by the first raycaster that hit anything; later raycasters only append
				// behind it.
				if (results.Count > 0)
				{
					//如果结果列表中有东西，返回这个东西
					CurrectResult = results[0].gameObject;
				}
			}
			//如果命中的东西不是空的，且命中的东西上有客户控制脚本
			if (CurrectResult != null && CurrectResult.GetComponent<GuestAction>() != null)
			{
				//获取当前被选定交互的客户
				GuestAction CurrectUnit = UI_MouseSpatula.PointUnit.GetComponent<GuestAction>();
				//如果【客户阶段为购买阶段，且客户顶栏激活】
				if (CurrectUnit.GuestPhase == 1 && CurrectUnit.TopLineActive == true)
				{
					//交互客户
					Cmd_SandOrderToClickGuest(CurrectUnit, 0);
				}
			}
		}
	}
	#region 点击功能单元
	/// <summary>
	/// 【触发】点击的交互逻辑
	/// </summary>
	/// <param name="eventData">点击事件数据</param>
	public void OnPointerClick(PointerEventData eventData)
	{
		// This path uses the EventSystem's own raycast result in eventData instead of the manual
		// raycast done in Update.
		if (Active == false)
		{
			return;
		}
		//游戏不是暂停状态下执行操作
		if (Time.timeScale <= 0)
		{
			return;
		}
		//如果命中的东西不是空的，且命中的东西上有客户控制脚本
		if (eventData.pointerCurrentRaycast.gameObject != null)
		{
			if (eventData.pointerCurrentRaycast.gameObject.GetComponent<GuestAction>() != null)
			{
				//获取被点击到的客户
				GuestAction CurrectClick = eventData.pointerCurrentRaycast.gameObject.GetComponent<GuestAction>();
				//如果【客户阶段为购买阶段，且客户顶栏激活】
				if (CurrectClick.GuestPhase == 1 && CurrectClick.TopLineActive == true)
				{
					//交互客户
					Cmd_SandOrderToClickGuest(CurrectClick, 0);
				}
			}
		}
	}
	/// <summary>
	/// 当指向客户时交互部分
	/// </summary>
	/// <param name="ClickUnit">点击到的客户</param>
	/// <param name="ActiveType">激活类型</param>
	public void Cmd_SandOrderToClickGuest(GuestAction ClickUnit, int ActiveType)
	{
		//创建一个字符串列表
		List<string> OrderTypeList = new List<string>();
		//遍历客户的所有订单
		foreach (OrderInfo item in ClickUnit.GuestOrder.Info)
		{
			//如果订单没被完成，且订单不在记录名单内
			if (item.Get == false && OrderTypeList.Contains(item.OrderType) == false)
			{
				//将该订单记录到记录名单中
				OrderTypeList.Add(item.OrderType);
			}
		}
		string Contains = "";
		for (int i = 0; i < OrderTypeList.Count; i++)
		{
			Contains = Contains + OrderTypeList[i] + ",";
		}
		// A guest whose orders all have Get set yields an empty list, so the method stops before
		// it scans the inventory.
		if (OrderTypeList.Count <= 0)
		{
			return;
		}
		//初始化判定结果
		bool ResultCompare = false;
		//遍历全局库存
		foreach (EventUnit_Inventory item in GlobalInventory.Instance.InventoryList)
		{
			//不是强制不可用
			if (item.UnableUse == false)
			{
				//是操作台或者货架
				if (item.InventoryID.Contains("_操作台") || item.InventoryID.Contains("_货架"))
				{
					//将判定初始化为否
					bool Result = false;
					//遍历判定名单
					foreach (var OrderTypeItem in OrderTypeList)
					{
						//如果库存的ID包含了列表中的内容，或者列表中的内容为随机
						if (item.InventoryID.Contains(OrderTypeItem) || OrderTypeItem == "随机")
						{
							//将判定设定为真
							Result = true;
							// One matching order type, or any entry equal to 随机, is enough to try
							// this inventory item.
							break;
						}
					}

					//如果判定正确，比较判定结果
					if (Result)
					{
						// ResultCompare can only be true right after a successful comparison for
						// this item, because a true value always ends the loop below by break or
						// return.
						ResultCompare = ClickUnit.Cmd_CompareOrderInventory(item);
					}
					//如果比较成功
					if(ResultCompare == true)
					{
						//如果点击的是货架，销毁货架
						if (item.InventoryID.Contains("_货架"))
						{
							// Items with _货架 in the ID are removed at once; _操作台 items stay in the
							// scene.
							DestroyImmediate(item.gameObject);
						}
						//剑叁道具的功能，将道具名称记录下来
						if (SeaGod_OrderQuest.Instance != null)
						{
							//判定是点击航海，点击可出此事件
							if (ActiveType == 0)
							{
								SeaGod_OrderQuest.Instance.Cmd_OrderGiveInfo(item.InventoryID);
								// When SeaGod_OrderQuest exists and the type is 0, the item ID is
								// reported and the method ends here. Otherwise the break below
								// still limits each call to one served item.
								return;
							}
						}

						//跳出库存遍历
						break;
					}
				}
			}
		}
	}
	#endregion

	/// <summary>
	/// 获得当前关联的升级项
	/// </summary>
	public override void Cmd_RefreshLvUpInfo()
	{
		// This is the same level rule as Start, rerun on demand so Active can turn on after an
		// upgrade; Active is not reset to false first.
		if (WorkShop_Manager.Instance != null)
		{
			//获得当前用作计算的升级项
			CurrectLvUpInfo = QuestData_Calculator.Instance.Cmd_ReturnCurrectLvUpInfo(CurrectLvUpInfoID);
			if (CurrectLvUpInfo == null)
			{
				return;
			}
			//升级实效等级等于升级项等级减去升级延迟
			int LvUpGradeRate = CurrectLvUpInfo.NowLv - LvUpDelay;
			if (LvUpGradeRate < 0)
			{
				LvUpGradeRate = 0;
			}
			//实效等级大于0，启用
			if (LvUpGradeRate > 0)
			{
				Active = true;
			}
			if (WorkShop_Manager.Instance.NowSelectCookerType == 1)
			{
				Active = false;
			}
		}
	}
}
