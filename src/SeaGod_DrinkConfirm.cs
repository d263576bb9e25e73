/*
 * Moves drink fill between dispensers and places them according to the upgrade level, which is the
 * current level minus LvUpDelay and never below 0. At level 0, a full Drink03 is emptied into
 * whichever of Drink01 or Drink02 is not full. At level 1, a full Drink02 or Drink03 feeds Drink01
 * and otherwise shifts position by valve state. At level 2, the three dispensers sit at fixed
 * positions.
 */
using UnityEngine;

public class SeaGod_DrinkConfirm : MonoBehaviour
{
	[Header("升级项关联部分————————————————")]
	[Tooltip("对应的升级项的ID")]
	public string CurrectLvUpInfoID;
	[Tooltip("对应的升级项")]
	[HideInInspector]
	public LvUpInfo CurrectLvUpInfo;
	[Tooltip("升级延迟，等级结算时减去这个值")]
	public int LvUpDelay;
	public int TrueLv;
	[Header("饮料机关联部分————————————————")]
	public EventUnit_Inventory Drink01;
	public EventUnit_Inventory Drink02;
	public EventUnit_Inventory Drink03;
	public EventUnit_Inventory Valve01;
	public EventUnit_Inventory Valve02;
	public EventUnit_Inventory Valve03;
	public Vector2 Pos01;
	public Vector2 Pos02;
	public Vector2 Pos03;

	private void Start()
	{
		TrueLv = 0;
		if ((bool)QuestData_Calculator.Instance)
		{
			CurrectLvUpInfo = QuestData_Calculator.Instance.Cmd_ReturnCurrectLvUpInfo(CurrectLvUpInfoID);
			if (CurrectLvUpInfo == null)
			{
				Debug.LogWarning("未找到升级项" + CurrectLvUpInfoID);
				// A missing upgrade leaves TrueLv at 0, the lowest level.
				return;
			}
			TrueLv = CurrectLvUpInfo.NowLv - LvUpDelay;
			if (TrueLv < 0)
			{
				TrueLv = 0;
			}
		}
	}

	private void Update()
	{
		switch (TrueLv)
		{
		case 0:
			if (Drink03.Cmd_IsFull())
			{
				if (!Drink01.Cmd_IsFull())
				{
					// Emptying sets each source Count to 0 and filling sets each target item to
					// MaxCount, then refreshEvent is raised. The break leaves the switch, so only
					// one transfer happens per frame and Drink02 is tried only when Drink01 is
					// full.
					foreach (Data_Trans item in Drink03.ItemList)
					{
						item.Count = 0;
					}
					{
						foreach (Data_Trans item2 in Drink01.ItemList)
						{
							item2.Count = item2.MaxCount;
						}
						GlobalInventory.Instance.refreshEvent = true;
						break;
					}
				}
				if (!Drink02.Cmd_IsFull())
				{
					foreach (Data_Trans item3 in Drink03.ItemList)
					{
						item3.Count = 0;
					}
					{
						foreach (Data_Trans item4 in Drink02.ItemList)
						{
							item4.Count = item4.MaxCount;
						}
						GlobalInventory.Instance.refreshEvent = true;
						break;
					}
				}
			}
			break;
		case 1:
			if (Drink02.Cmd_IsFull())
			{
				if (!Drink01.Cmd_IsFull())
				{
					foreach (Data_Trans item5 in Drink02.ItemList)
					{
						item5.Count = 0;
					}
					foreach (Data_Trans item6 in Drink01.ItemList)
					{
						item6.Count = item6.MaxCount;
					}
					GlobalInventory.Instance.refreshEvent = true;
				}
				else if (Valve02.Cmd_IsFull() && !Valve01.Cmd_IsFull())
				{
					// When Drink01 is already full, Drink02's position follows the valves: it goes
					// to Pos01 only when valve 2 is full and valve 1 is not.
					Drink02.GetComponent<RectTransform>().anchoredPosition = Pos01;
				}
				else
				{
					Drink02.GetComponent<RectTransform>().anchoredPosition = Pos02;
				}
			}
			if (Drink03.Cmd_IsFull())
			{
				if (!Drink01.Cmd_IsFull())
				{
					foreach (Data_Trans item7 in Drink03.ItemList)
					{
						item7.Count = 0;
					}
					{
						foreach (Data_Trans item8 in Drink01.ItemList)
						{
							item8.Count = item8.MaxCount;
						}
						GlobalInventory.Instance.refreshEvent = true;
						break;
					}
				}
				// Drink03 goes to Pos02 only when valve 1 is full and valve 2 is not, otherwise to
				// Pos01, mirroring Drink02's rule.
				if (Valve01.Cmd_IsFull() && !Valve02.Cmd_IsFull())
				{
					Drink03.GetComponent<RectTransform>().anchoredPosition = Pos02;
				}
				else
				{
					Drink03.GetComponent<RectTransform>().anchoredPosition = Pos01;
				}
			}
			break;
		case 2:
			Drink03.GetComponent<RectTransform>().anchoredPosition = Pos03;
			Drink02.GetComponent<RectTransform>().anchoredPosition = Pos02;
			Drink01.GetComponent<RectTransform>().anchoredPosition = Pos01;
			break;
		}
	}
}
