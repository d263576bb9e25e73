/*
 * Drops chip coins after a number of guests, with both numbers chosen by the effective upgrade
 * level. Awake keeps a single Instance, and Start and Cmd_RefreshLvUpInfo fill GuestCountValue and
 * ChipValue from a level table. Update watches NowGuestCount; once it reaches the threshold, it
 * resets the count and splits ChipValue into pooled coins placed near a coin point.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class LvUp_TopTimeChip_WS : LvUp_TopTimeChip
{
	private void Awake()
	{
		//核验是否重复
		if (Instance != null)
		{
			// Only this component is destroyed, not its GameObject, and the first instance stays
			// registered.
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
			if (LvUpGradeRate < 0)
			{
				LvUpGradeRate = 0;
			}
			//实效等级大于0，启用
			if (LvUpGradeRate > 0)
			{
				Active = true;
			}
			//开启5个客户，掉落2个筹码
			switch (LvUpGradeRate)
			{
				// Levels 1 to 3 drop 2, 3 and 4 chips every 5 guests. Levels 4 to 7 keep 4 chips
				// and need 4, 3, 2, then 1 guest.
				case 1:
					{
						GuestCountValue = 5;
						ChipValue = 2;
						break;
					}
				case 2:
					{
						GuestCountValue = 5;
						ChipValue = 3;
						break;
					}
				case 3:
					{
						GuestCountValue = 5;
						ChipValue = 4;
						break;
					}
				case 4:
					{
						GuestCountValue = 4;
						ChipValue = 4;
						break;
					}
				case 5:
					{
						GuestCountValue = 3;
						ChipValue = 4;
						break;
					}
				case 6:
					{
						GuestCountValue = 2;
						ChipValue = 4;
						break;
					}
				case 7:
					{
						GuestCountValue = 1;
						ChipValue = 4;
						break;
					}
				// Level 0 or any level above 7 leaves both values as they were.
				default:
					break;
			}
		}
	}
	private void Update()
	{
		if (Active == true && NowGuestCount >= GuestCountValue)
		{
			// The count is set back to 0 rather than reduced by the threshold, so any guests
			// counted beyond it are discarded.
			NowGuestCount = 0;
			Cmd_CoinDrop_Confirm(ChipValue);
		}
	}
	/// <summary>
	/// 金币掉落的确认
	/// </summary>
	/// <param name="Value"></param>
	public override void Cmd_CoinDrop_Confirm(int Value)
	{
		int RestCoin = Value;
		// Greedy split into 10, 5, 2 and 1 coins: 4 gives two 2-coins, 3 gives a 2 and a 1, and 17
		// gives 10, 5 and 2. A value of 0 or less drops nothing.
		while (RestCoin > 0)
		{
			//如果剩余金钱大于10，每次扣10
			if (RestCoin >= 10)
			{
				RestCoin = RestCoin - 10;
				Cmd_LootDrop(10);
			}
			else if (RestCoin >= 5)
			{
				RestCoin = RestCoin - 5;
				Cmd_LootDrop(5);
			}
			else if (RestCoin >= 2)
			{
				RestCoin = RestCoin - 2;
				Cmd_LootDrop(2);
			}
			else
			{
				RestCoin--;
				Cmd_LootDrop(1);
			}
		}
	}

	#region 战利品掉落相关
	/// <summary>
	/// 掉落战利品，传入金额
	/// </summary>
	/// <param name="CoinValue"></param>
	public override void Cmd_LootDrop(int CoinValue)
	{
		//提取金币
		SingletonBase<BufferPoolManager>.GetInstance().GetObj("Prefab/Coin", delegate (GameObject Coin)
		{
			// Setup runs in the pool's callback once a coin object is handed over, starting with
			// parenting it under the coin grid.
			Coin.transform.SetParent(CoinRangeInfo.Coin_Grid.transform);
			// Scale is reset after reparenting so the coin shows at its normal size whatever the
			// parent's scale is.
			Coin.transform.localScale = new Vector3(1, 1, 1);
			//依照设定的范围随机掉落位置
			Vector2 NowCoinPointInfo = PlayerDataManager.Instance.CoinPoint[1].transform.GetComponent<RectTransform>().anchoredPosition;
			// Random position within ±CoinRandomValue around the second CoinPoint's
			// anchoredPosition, written back as the coin's anchoredPosition.
			NowCoinPointInfo.x = Random.Range(NowCoinPointInfo.x - PlayerDataManager.Instance.CoinRandomValue.x, NowCoinPointInfo.x + PlayerDataManager.Instance.CoinRandomValue.x);
			NowCoinPointInfo.y = Random.Range(NowCoinPointInfo.y - PlayerDataManager.Instance.CoinRandomValue.y, NowCoinPointInfo.y + PlayerDataManager.Instance.CoinRandomValue.y);
			Coin.GetComponent<RectTransform>().anchoredPosition = NowCoinPointInfo;

			//金币刷新
			Coin.GetComponent<GuestAction_UI_Coin>().Refresh = true;
			Coin.GetComponent<GuestAction_UI_Coin>().CoinValue = CoinValue;
		});

	}
	#endregion

	/// <summary>
	/// 获得当前关联的升级项
	/// </summary>
	public override void Cmd_RefreshLvUpInfo()
	{
		// Same table as Start, rerun on demand; Active is not switched off first.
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
			//实效等级大于0，启用
			if (LvUpGradeRate > 0)
			{
				Active = true;
			}
			//开启5个客户，掉落2个筹码
			switch (LvUpGradeRate)
			{
				case 1:
					{
						GuestCountValue = 5;
						ChipValue = 2;
						break;
					}
				case 2:
					{
						GuestCountValue = 5;
						ChipValue = 3;
						break;
					}
				case 3:
					{
						GuestCountValue = 5;
						ChipValue = 4;
						break;
					}
				case 4:
					{
						GuestCountValue = 4;
						ChipValue = 4;
						break;
					}
				case 5:
					{
						GuestCountValue = 3;
						ChipValue = 4;
						break;
					}
				case 6:
					{
						GuestCountValue = 2;
						ChipValue = 4;
						break;
					}
				case 7:
					{
						GuestCountValue = 1;
						ChipValue = 4;
						break;
					}
				default:
					break;
			}
		}
	}
}
