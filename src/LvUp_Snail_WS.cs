/*
 * Runs the snail helper across the workshop UI when its effective upgrade level is above 0 and the
 * scene name starts with WS_. Start and Cmd_RefreshLvUpInfo hide it first, then show it and set
 * its speed from the level. Update moves it between the nearest and farthest of MovePoints. A
 * qualifying guest that touches it loses patience time, and each Spine animation completion picks
 * the next walk loop.
 */
using Spine.Unity;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LvUp_Snail_WS : LvUpUnit
{
	#region 核心参数
	/// <summary>
	/// 【全局】升级项关联部分—————————————————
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
	/// 【全局】小蜗关联部分————————————————
	/// </summary>
	[Header("小蜗关联部分————————————————")]
	/// <summary>
	/// 小蜗启动
	/// </summary>
	[Tooltip("小蜗启动")]
	public bool SnailActive;
	/// <summary>
	/// 小蜗元件
	/// </summary>
	[Tooltip("小蜗元件")]
	public GameObject Snail_Unit;
	/// <summary>
	/// 小蜗的UI坐标系
	/// </summary>
	[Tooltip("小蜗的UI坐标系")]
	public RectTransform Snail_Rect;
	/// <summary>
	/// 小蜗的移动点位
	/// </summary>
	[Tooltip("小蜗的移动点位")]
	public List<RectTransform> MovePoints;

	/// <summary>
	/// 【动画】小蜗动画部分————————————————
	/// </summary>
	[Header("小蜗动画部分————————————————")]
	/// <summary>
	/// 对应的Spine元件
	/// </summary>
	[Tooltip("对应的Spine元件")]
	public SkeletonGraphic CurrectSpine;
	/// <summary>
	/// 小蜗的喵喵音频
	/// </summary>
	public AudioClip SnailMeowSE;
	/// <summary>
	/// This is raised on guest contact and is not cleared anywhere in this class.
	/// </summary>
	public bool MeowActive;
	/// <summary>
	/// 基础移动速度
	/// </summary>
	[Header("小蜗移动相关——————————")]
	[Tooltip("基础移动速度")]
	public float BasicMoveSpeed;
	/// <summary>
	/// 移动速度每级加多少
	/// </summary>
	[Tooltip("移动速度每级加多少")]
	public float MoveSpeedGrow_Lv;
	/// <summary>
	/// 移动速度
	/// </summary>
	[Tooltip("移动速度")]
	public float MoveSpeed;
	/// <summary>
	/// 移动距离
	/// </summary>
	[Tooltip("移动距离")]
	[HideInInspector]
	public float MoveDis;
	/// <summary>
	/// 当前移动距离
	/// </summary>
	[Tooltip("当前移动距离")]
	[HideInInspector]
	public float NowMoveDis;
	/// <summary>
	/// 起点
	/// </summary>
	[Tooltip("起点")]
	[HideInInspector]
	public Vector2 StartPos;
	/// <summary>
	/// 终点
	/// </summary>
	[Tooltip("终点")]
	[HideInInspector]
	public Vector2 EndPos;


	/// <summary>
	/// 冷静百分比
	/// </summary>
	[Tooltip("冷静百分比")]
	public float CalmRate;
	#endregion
	//-------------------------------------------------------------------------------------
	private void Start()
	{
		// The snail starts hidden, so a wrong scene, a missing item or level 0 all leave it off.
		SnailActive = false;
		Snail_Unit.SetActive(false);
		//根据所在场景是收银场景，判定是否启用
		if (SceneManager.GetActiveScene().name.StartsWith("WS_") == false)
		{
			return;
		}
		if (WorkShop_Manager.Instance != null)
		{
			//获得当前用作计算的升级项
			CurrectLvUpInfo = QuestData_Calculator.Instance.Cmd_ReturnCurrectLvUpInfo(CurrectLvUpInfoID);
			if (CurrectLvUpInfo == null)
			{
				Debug.LogError("未找到升级项" + CurrectLvUpInfoID);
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
				// Speed grows from level 2 on: BasicMoveSpeed 50 and MoveSpeedGrow_Lv 10 at level
				// 3 give 50 + 10 × 2 = 70.
				SnailActive = true;
				Snail_Unit.SetActive(true);
				//移动速度变得更快
				MoveSpeed = BasicMoveSpeed + MoveSpeedGrow_Lv * (LvUpGradeRate - 1);
			}
			//移动动画登记结束相关
			CurrectSpine.AnimationState.Complete += delegate
			{
				// Every finished animation, including the one-shot skill animation played on guest
				// contact, returns to a walk loop.
				Cmd_FinishConfirm();
			};
		}
	}
	private void Update()
	{
		// NowMoveDis and MoveDis both start at 0, so the first active frame picks a route: the
		// nearest point becomes StartPos and the farthest becomes EndPos. The snail is then lerped
		// between them at MoveSpeed per second, rotated 180 on Y when heading right. On arrival
		// EndPos becomes the nearest point, so it walks back and forth. If all points coincide,
		// MoveDis stays 0 and a route is re-picked every frame.
		if (SnailActive == true)
		{
			//小蜗行动
			Cmd_SnailAction();
		}
	}
	#region 小蜗行动功能
	/// <summary>
	/// 小蜗的行动逻辑
	/// </summary>
	public void Cmd_SnailAction()
	{
		//如果移动距离还不够
		if (NowMoveDis < MoveDis)
		{
			//计算移动
			NowMoveDis = NowMoveDis + MoveSpeed * Time.deltaTime;
			//同步位置
			Snail_Rect.anchoredPosition = Vector2.Lerp(StartPos, EndPos, NowMoveDis / MoveDis);
		}
		else
		{
			//停下后确定小蜗移动
			Cmd_MovePosConfirm();
		}
	}
	/// <summary>
	/// 移动点位的确认
	/// </summary>
	public void Cmd_MovePosConfirm()
	{
		//当前小蜗的点位
		Vector2 NowSnailPos= Snail_Rect.anchoredPosition;
		//记录最大距离
		float Distance = 0;
		//记录最小距离，初始化为无穷大
		float Distance2 = Mathf.Infinity;
		//遍历所有点
		foreach (var item in MovePoints)
		{
			//记录最大距离——找到终点
			if (Vector2.Distance(NowSnailPos, item.anchoredPosition) > Distance)
			{
				//记录当前距离
				Distance = Vector2.Distance(NowSnailPos, item.anchoredPosition);
				//修正终点
				EndPos = item.anchoredPosition;
			}
			//记录最小距离——找到起点
			if (Vector2.Distance(NowSnailPos, item.anchoredPosition) < Distance2)
			{
				//记录当前距离
				Distance2 = Vector2.Distance(NowSnailPos, item.anchoredPosition);
				//修正起点
				StartPos = item.anchoredPosition;
			}
		}
		//初始化当前移动距离
		NowMoveDis = 0;
		//当前移动距离等于首尾两点的距离
		MoveDis = Vector2.Distance(StartPos, EndPos);
		//如果起点的X比终点更大
		if (StartPos.x > EndPos.x)
		{
			//翻转小蜗朝向
			Snail_Unit.transform.localEulerAngles = new Vector3(0, 0, 0);
		}
		else
		{
			//翻转小蜗朝向
			Snail_Unit.transform.localEulerAngles = new Vector3(0, 180, 0);
		}
	}
	#endregion

	#region 小蜗的碰撞功能
	/// <summary>
	/// 如果客户碰撞到了小蜗
	/// </summary>
	/// <param name="collision">碰撞源</param>
	public void OnTriggerEnter2D(Collider2D collision)
	{
		//如果碰撞源是客户
		if (collision.gameObject.GetComponent<GuestAction>() != null)
		{
			// Only a guest in phase 1, with its top bar active and not in skill mode, is affected.
			// Its Timer drops by CalmRate times KeepTime and is floored at 0; for example,
			// KeepTime 20 with CalmRate 0.25 removes 5.
			GuestAction GuestUnit = collision.gameObject.GetComponent<GuestAction>();
			//如果【客户激活且正在购买且非技能中】
			if (GuestUnit.TopLineActive == true && GuestUnit.GuestPhase == 1 && GuestUnit.SkillMode == false)
			{
				//减少客户的容忍时间
				GuestUnit.Timer = GuestUnit.Timer - GuestUnit.KeepTime * CalmRate;
				//如果容忍数值小于0
				if (GuestUnit.Timer < 0)
				{
					GuestUnit.Timer = 0;
				}
				//播放耐心条震动动画
				GuestUnit.GetComponentInChildren<GuestAction_UI_Timer>().BarAni.Play("耐心条_震动");
				//播放小蜗喵喵音效
				GlobalInventory.Instance.SoundEffectPlayer.PlayOneShot(SnailMeowSE);
				//播放小蜗动画
				CurrectSpine.AnimationState.SetAnimation(0, "小蜗技能2", false);
				MeowActive = true;
			}
		}
	}
	#endregion

	#region 动画相关
	/// <summary>
	/// 动画发生变动的判定
	/// </summary>
	public void Cmd_FinishConfirm()
	{
		// Integer Random.Range excludes 100, so 76 to 99 pick 移动2. That is 24 chances in 100; all
		// other values pick 移动.
		if (Random.Range(0, 100) > 75)
		{
			CurrectSpine.AnimationState.SetAnimation(0, "移动2", true);
		}
		else
		{
			CurrectSpine.AnimationState.SetAnimation(0, "移动", true);
		}
	}
	#endregion

	public override void Cmd_RefreshLvUpInfo()
	{
		// Resetting first lets a refresh to a lower level hide the snail again; route progress
		// fields are kept.
		SnailActive = false;
		Snail_Unit.SetActive(false);
		//根据所在场景是收银场景，判定是否启用
		if (SceneManager.GetActiveScene().name.StartsWith("WS_") == false)
		{
			return;
		}
		if (WorkShop_Manager.Instance != null)
		{
			//获得当前用作计算的升级项
			CurrectLvUpInfo = QuestData_Calculator.Instance.Cmd_ReturnCurrectLvUpInfo(CurrectLvUpInfoID);
			if (CurrectLvUpInfo == null)
			{
				Debug.LogError("未找到升级项" + CurrectLvUpInfoID);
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
				SnailActive = true;
				Snail_Unit.SetActive(true);
				//移动速度变得更快
				MoveSpeed = BasicMoveSpeed + MoveSpeedGrow_Lv * (LvUpGradeRate - 1);
			}
			//移动动画登记结束相关
			CurrectSpine.AnimationState.Complete += delegate
			{
				// Each call adds another Complete handler alongside the one added in Start.
				Cmd_FinishConfirm();
			};
		}
	}
}
