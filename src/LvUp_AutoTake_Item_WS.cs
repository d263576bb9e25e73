/*
 * Once the upgrade level is above zero, gives one ItemID item from StartPos each GiveTime seconds,
 * but only while the item looked up by a fixed id has a count of zero or less. Start disables the
 * component when there is no QuestEventManager, runs the level check shared with
 * Cmd_RefreshLvUpInfo, and fetches the item that Update tests.
 */
using TMPro;
using UnityEngine;

public class LvUp_AutoTake_Item_WS : LvUpUnit
{
    [Header("升级项关联部分————————————————")]

    [Tooltip("对应的升级项的ID")]
    public string CurrectLvUpInfoID;
    [Tooltip("对应的升级项")][HideInInspector]
    public LvUpInfo CurrectLvUpInfo;
    [Tooltip("升级延迟，等级结算时减去这个值")]
    public int LvUpDelay;


    [Header("输出按钮关联部分—————————————————")]
    
    [Tooltip("是否启动")]
    public bool Active;
    [Tooltip("基础的道具获取时间")]
    public float GiveTime_Base;
    [Tooltip("随等级减少的道具获取时间")]
    public float GiveTime_LvGrow;

    [Tooltip("道具获取时间")][HideInInspector]
    public float GiveTime;
    [Tooltip("道具获取时间")][HideInInspector]
    public float GiveTimer;

    [Tooltip("物品ID")]
	public string ItemID;
	[Tooltip("对应的物品")]
	public SPItem Item;
    [Tooltip("物品飞出的位置")]
	public GameObject StartPos;


    // Start is called before the first frame update
    void Start()
    {
        if(QuestEventManager.Instance == null)
		{
			this.enabled = false;
			return;
		}
		if(QuestData_Calculator.Instance != null)
		{
			CurrectLvUpInfo = QuestData_Calculator.Instance.Cmd_ReturnCurrectLvUpInfo(CurrectLvUpInfoID);
			if(CurrectLvUpInfo == null)
				{
					Debug.LogWarning("未找到升级项" + CurrectLvUpInfoID);
					// Returning here leaves Start before Item is fetched.
					return;
				}
			int NowLv = CurrectLvUpInfo.NowLv - LvUpDelay;
			if(NowLv < 0){
				NowLv = 0;
			}

			if(NowLv > 0)
			{
				Active = true;
                // The interval shortens by GiveTime_LvGrow for each level above 1. With Base 30,
                // LvGrow 2 and level 4, it is 30 - 2*3 = 24 seconds.
                GiveTime = GiveTime_Base - GiveTime_LvGrow * (NowLv - 1);
			}
		}

        Item = SandyItemManager.Instance.Cmd_GetItem("自助");

    }

    // Update is called once per frame
    void Update()
    {
        if(Active)
        {
            GiveTimer += Time.deltaTime;
            if(GiveTimer > GiveTime)
            {
                GiveTimer = 0;
                
                // Gives only while the looked-up item's count is zero or less; otherwise the
                // interval passes with no gift.
                if(Item.Count <= 0)
                {
                    SandyItemManager.Instance.Cmd_AddItem(ItemID, 1, StartPos);
                }
            }
        }
    }

    public override void Cmd_RefreshLvUpInfo()
    {
        if(QuestData_Calculator.Instance != null)
		{
			CurrectLvUpInfo = QuestData_Calculator.Instance.Cmd_ReturnCurrectLvUpInfo(CurrectLvUpInfoID);
			if(CurrectLvUpInfo == null)
				{
					Debug.LogWarning("未找到升级项" + CurrectLvUpInfoID);
					return;
				}
			int NowLv = CurrectLvUpInfo.NowLv - LvUpDelay;
			if(NowLv < 0){
				NowLv = 0;
			}

			if(NowLv > 0)
			{
				Active = true;
                GiveTime = GiveTime_Base - GiveTime_LvGrow * (NowLv - 1);
			}
		}
    }
}
