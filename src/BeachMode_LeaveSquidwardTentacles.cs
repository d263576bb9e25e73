/*
 * Counts event changes that match each event's wanted status and, once ChargeCount reaches
 * ChargeCountValue, enters a leave state. That state hides the charge button, activates the leave
 * event and zeroes the transport buttons' counts. While Leaving is also set, Update advances
 * LeaveTimer and Cmd_AniUnitLeave walks the animated unit out to the second point and back, ending
 * the state when the timer reaches LeaveValue.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BeachMode_LeaveSquidwardTentacles : MonoBehaviour
{
	[Tooltip("哪些事件触发时会增加补充次数")]
	public PremiseEventInfo LeaveEvent;
	[Tooltip("哪些事件触发时会增加补充次数")]
	public List<PremiseEventInfo> ActiveEventList;
	[Tooltip("章鱼哥离开前，能补充几次")]
	public int ChargeCountValue;
	[Tooltip("章鱼哥每次会离开多久")]
	public float LeaveValue;
	[Tooltip("现在补充了几次")]
	public int ChargeCount;
	[Tooltip("章鱼哥离开的计时器")]
	public float LeaveTimer;
	[Tooltip("章鱼哥离开的速度")]
	public float LeaveSpeed = 1f;
	[Tooltip("章鱼哥准备离开")]
	public bool NowLeave;
	[Tooltip("章鱼哥离开")]
	public bool Leaving;
	[Tooltip("充能按钮")]
	public Image ChargeButton;
	[Tooltip("章鱼哥动画元件")]
	public RectTransform MoveUnit;
	[Tooltip("章鱼哥移动的点位")]
	public List<RectTransform> MovePoint;
	[Tooltip("引用动画脚本")]
	public Animation_SquidwardTentacles AniUnit;
	public EventUnit_SerializationAction OutEvents;

	private void Start()
	{
		LeaveEvent.PremiseEvent = EventCenter.Instance.Cmd_ReturnCurrectEvent(LeaveEvent.PremiseEventID);
		foreach (PremiseEventInfo activeEvent in ActiveEventList)
		{
			activeEvent.PremiseEvent = EventCenter.Instance.Cmd_ReturnCurrectEvent(activeEvent.PremiseEventID);
		}
		EventCenter.Instance.ChangeEvent.AddListener(Cmd_ChargEventConfirm);
	}

	private void Update()
	{
		// The button and its event component are found by object name, and nothing else runs until
		// they are.
		if (ChargeButton == null)
		{
			if ((bool)GameObject.Find("序列化脚本_补充材料"))
			{
				GameObject gameObject = GameObject.Find("序列化脚本_补充材料");
				ChargeButton = gameObject.GetComponent<Image>();
				OutEvents = gameObject.GetComponent<EventUnit_SerializationAction>();
			}
		}
		else if (NowLeave)
		{
			ChargeButton.enabled = false;
			LeaveEvent.PremiseEvent.Active = true;
			if (!Leaving)
			{
				Cmd_ChargeEventFinishConfirm();
			}
			if (Leaving)
			{
				AniUnit.CurrectSpine.PhysicsPositionInheritanceFactor = new Vector2(0f, 1f);
				Cmd_AniUnitLeave();
				// LeaveSpeed scales the timer, so LeaveValue 4 with speed 2 takes 2 seconds.
				LeaveTimer += LeaveSpeed * Time.deltaTime;
				if (LeaveTimer >= LeaveValue)
				{
					AniUnit.CurrectSpine.PhysicsPositionInheritanceFactor = new Vector2(1f, 1f);
					LeaveTimer = 0f;
					Leaving = false;
					NowLeave = false;
				}
			}
		}
		else
		{
			LeaveEvent.PremiseEvent.Active = false;
			ChargeButton.enabled = true;
		}
	}

	public void Cmd_ChargEventConfirm()
	{
		if (NowLeave)
		{
			return;
		}
		foreach (PremiseEventInfo activeEvent in ActiveEventList)
		{
			// Each event in its wanted status adds one per call, so a lasting match counts again
			// on every later change; with ChargeCountValue 3, three such additions start the leave
			// and reset the count.
			if (activeEvent.PremiseEvent.Active == activeEvent.PremiseEventStatus)
			{
				ChargeCount++;
			}
		}
		if (ChargeCount >= ChargeCountValue)
		{
			ChargeCount = 0;
			NowLeave = true;
		}
	}

	public void Cmd_AniUnitLeave()
	{
		// Example: with LeaveValue 4, a timer of 1 is halfway along the outward leg facing turned
		// 180 degrees, and a timer of 3 is halfway back facing forward.
		if (LeaveTimer / LeaveValue < 0.5f)
		{
			MoveUnit.anchoredPosition = Vector2.Lerp(MovePoint[0].anchoredPosition, MovePoint[1].anchoredPosition, LeaveTimer / (LeaveValue / 2f));
			AniUnit.transform.localEulerAngles = new Vector3(0f, 180f, 0f);
			AniUnit.ShadowSpine.transform.localEulerAngles = new Vector3(0f, 180f, 0f);
		}
		else
		{
			MoveUnit.anchoredPosition = Vector2.Lerp(MovePoint[1].anchoredPosition, MovePoint[0].anchoredPosition, (LeaveTimer - LeaveValue / 2f) / (LeaveValue / 2f));
			AniUnit.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
			AniUnit.ShadowSpine.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
		}
	}

	public bool Cmd_ChargeEventFinishConfirm()
	{
		bool result = true;
		foreach (EventUnit_Transport_Out activeButton in OutEvents.ActiveButtons)
		{
			activeButton.LeftCount = 0;
		}
		return result;
	}
}
