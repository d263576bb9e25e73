/*
 * Runs order tasks for the sea god. When a line's front guest reaches GuestPhase 1, it builds a
 * task list from the order types those guests want and shows one icon per task; served orders then
 * tick the tasks off in list order. Finishing every task resets the sea god's skill timer, raises
 * QuestCount up to MaxQuestCount and plays the leave animation. QuestStatus holds the cycle: 0
 * idle, 1 active, 2 leaving. A skill bar also tracks the sea god's skill timer.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SeaGod_OrderQuest : MonoBehaviour
{
	[Serializable]
	public class OrderQuest
	{
		[Tooltip("订单类型")]
		public string OrderType;
		[Tooltip("是否成功给餐")]
		public bool Get;
	}

	public static SeaGod_OrderQuest Instance;
	[Header("任务触发相关变量——————————————")]
	[Tooltip("触发任务的顾客数量范围")]
	public Vector2Int ActiveCountRange;
	[Tooltip("触发的计数")]
	public int ActiveCount;
	[Tooltip("是否触发任务")]
	public int QuestStatus;
	[Header("任务内容相关变量——————————————")]
	[Tooltip("触发任务数量范围")]
	public Vector2Int QuestRange;
	[Tooltip("顾客订单类型列表")]
	public List<string> OrderSelection;
	[Tooltip("订单类型列表")]
	public List<string> OrderTypeList;
	[Tooltip("任务列表")]
	public List<OrderQuest> QuestList;
	[Tooltip("任务计数")]
	public int QuestCount;
	[Tooltip("最多任务计数")]
	public int MaxQuestCount;
	[Header("海神元件——————————————————")]
	[Tooltip("海神逻辑")]
	public GuestAction_SeaGod_V2 SeaGod;
	[Header("任务内容显示相关变量————————————")]
	[Tooltip("图标存储网格")]
	public GameObject Icon_Grid;
	[Tooltip("图标预制体")]
	public GameObject Icon_Prefab;
	[Tooltip("任务进度条元件")]
	public GameObject MissionBar;
	[Tooltip("任务进度条动画")]
	public Animator MissionBarAnimator;
	public Image SkillBar_Show;
	public GameObject[] SkillIcon;
	public int SkillID_LocalSave;

	private void Awake()
	{
		// A second instance destroys only this component, not its GameObject.
		if ((bool)Instance)
		{
			UnityEngine.Object.Destroy(this);
		}
		else
		{
			Instance = this;
		}
	}

	private void Start()
	{
		QuestStatus = 0;
		QuestCount = 1;
		SkillID_LocalSave = -1;
	}

	private void Update()
	{
		Cmd_BasicLogic();
		Cmd_SeaGodSkillBar();
	}

	public void Cmd_BasicLogic()
	{
		// Until the sea god logic exists, each frame only fetches it and does nothing else.
		if (!SeaGod)
		{
			SeaGod = SeaGod_Manager.Instance.SeaGodLogic;
			return;
		}
		int num = QuestStatus;
		if (num != 0)
		{
			if (num != 2)
			{
				return;
			}
			// Returns to idle only once the leave animation state has fully played (normalizedTime
			// 1).
			if (MissionBarAnimator.GetCurrentAnimatorStateInfo(0).IsName("订单任务_离开") && MissionBarAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1f)
			{
				QuestStatus = 0;
			}
		}
		else
		{
			bool flag = false;
			foreach (GuestLine guestLine in PlayerDataManager.Instance.GuestLineList)
			{
				if (guestLine.GuestList.Count > 0 && guestLine.GuestList[0].GuestPhase == 1)
				{
					flag = true;
					break;
				}
			}
			if (flag)
			{
				// The list is recreated before Cmd_CreatQuest runs, so its pass removing
				// unfinished tasks finds nothing to remove here.
				QuestList = new List<OrderQuest>();
				Cmd_CreatQuest();
				QuestStatus = 1;
				MissionBarAnimator.Play("订单任务_出现");
			}
		}
	}

	public void Cmd_CreatQuest()
	{
		OrderSelection = new List<string>();
		foreach (GuestLine guestLine in PlayerDataManager.Instance.GuestLineList)
		{
			if (guestLine.GuestList.Count <= 0)
			{
				continue;
			}
			foreach (OrderInfo info in guestLine.GuestList[0].GuestOrder.Info)
			{
				// Collects distinct order types from the front guest of each non-empty line,
				// skipping the random type; if none are found, every type in OrderTypeList becomes
				// a candidate.
				if (!OrderSelection.Contains(info.OrderType) && !(info.OrderType == "随机"))
				{
					OrderSelection.Add(info.OrderType);
				}
			}
		}
		if (OrderSelection.Count <= 0)
		{
			OrderSelection = new List<string>(OrderTypeList);
		}
		for (int num = QuestList.Count - 1; num >= 0; num--)
		{
			if (!QuestList[num].Get)
			{
				QuestList.RemoveAt(num);
			}
		}
		List<string> list = new List<string>();
		// Draws QuestCount types without repeats until the pool runs out, then refills the pool
		// with the types drawn so far. Example: with pool {A,B} and QuestCount 3, drawing A then B
		// empties the pool, it refills with {A,B}, and the third draw repeats one of them.
		for (int i = 0; i < QuestCount; i++)
		{
			if (QuestList.Count >= QuestCount)
			{
				break;
			}
			OrderQuest orderQuest = new OrderQuest();
			string text = OrderSelection[UnityEngine.Random.Range(0, OrderSelection.Count)];
			orderQuest.OrderType = text;
			orderQuest.Get = false;
			QuestList.Add(orderQuest);
			OrderSelection.Remove(text);
			list.Add(text);
			if (OrderSelection.Count <= 0)
			{
				OrderSelection.AddRange(list);
				list.Clear();
			}
		}
		// Old icons are destroyed and one icon is created per task, each holding the same
		// OrderQuest object so its tick follows Get.
		for (int num2 = Icon_Grid.transform.childCount - 1; num2 >= 0; num2--)
		{
			UnityEngine.Object.Destroy(Icon_Grid.transform.GetChild(num2).gameObject);
		}
		foreach (OrderQuest quest in QuestList)
		{
			UnityEngine.Object.Instantiate(Icon_Prefab, Icon_Grid.transform).GetComponent<SeaGod_OrderQuest_Icon>().QuestInfo = quest;
		}
	}

	public void Cmd_OrderGiveInfo(string OrderType)
	{
		if (QuestStatus != 1)
		{
			return;
		}
		OrderQuest orderQuest = null;
		// Only the first unfinished task can be satisfied, and the served OrderType must contain
		// that task's type as a substring.
		foreach (OrderQuest quest in QuestList)
		{
			if (!quest.Get)
			{
				orderQuest = quest;
				break;
			}
		}
		if (OrderType.Contains(orderQuest.OrderType))
		{
			orderQuest.Get = true;
		}
		bool flag = true;
		float num = 0f;
		foreach (OrderQuest quest2 in QuestList)
		{
			if (!quest2.Get)
			{
				flag = false;
			}
			else
			{
				num += 1f;
			}
		}
		if (flag)
		{
			Cmd_ResetEvent();
			MissionBarAnimator.Play("订单任务_离开");
			QuestCount++;
			if (QuestCount > MaxQuestCount)
			{
				QuestCount = MaxQuestCount;
			}
			QuestStatus = 2;
		}
	}

	public void Cmd_ResetEvent()
	{
		SeaGod.SeaGodEffectTimer_Skill = 0f;
		if (SeaGod.SeaGodPhase == 2)
		{
			SeaGod.SeaGodPhase = 1;
		}
	}

	public void Cmd_SeaGodSkillBar()
	{
		float num = 0f;
		if ((bool)SeaGod_Manager.Instance.SeaGodLogic)
		{
			// The fill is the skill timer over SeaGodEffectTime divided by QuestCount, so each
			// completed cycle shortens the bar. Example: effect time 30 and QuestCount 3 give a
			// 10-second bar, and a timer of 5 fills it halfway.
			num = SeaGod_Manager.Instance.SeaGodLogic.SeaGodEffectTimer_Skill / (SeaGod_Manager.Instance.SeaGodLogic.SeaGodEffectTime / (float)QuestCount);
			// Icons refresh only when the selected skill changes; an id outside 0 to 3 hides all
			// four.
			if (SeaGod_Manager.Instance.SeaGodLogic.NowSelectSkill != SkillID_LocalSave)
			{
				SkillID_LocalSave = SeaGod_Manager.Instance.SeaGodLogic.NowSelectSkill;
				SkillIcon[0].SetActive(value: false);
				SkillIcon[1].SetActive(value: false);
				SkillIcon[2].SetActive(value: false);
				SkillIcon[3].SetActive(value: false);
				switch (SkillID_LocalSave)
				{
				case 0:
					SkillIcon[0].SetActive(value: true);
					break;
				case 1:
					SkillIcon[1].SetActive(value: true);
					break;
				case 2:
					SkillIcon[2].SetActive(value: true);
					break;
				case 3:
					SkillIcon[3].SetActive(value: true);
					break;
				}
			}
		}
		SkillBar_Show.fillAmount = num;
	}
}
