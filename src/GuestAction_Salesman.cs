/*
 * Runs the chocolate salesman's fake act. Start may put the guest straight into the act with a
 * larger random order. Update turns FakeMode on at the front, either at once or after half the
 * stay. Cmd_GetChoco hands out the chocolate once per visit, and FakeMode and BeenGive are both
 * cleared when the guest leaves after giving.
 */
using UnityEngine;

public class GuestAction_Salesman : MonoBehaviour
{
    [Tooltip("对应的角色脚本")]
    public GuestAction CurrectAction;
    [Tooltip("给予巧克力的数量")]
    public int ChocoCount;

    [Tooltip("卖惨模式")]
    public bool FakeMode;

    [Header("编辑参数————————————")]
    [Tooltip("进场立刻触发卖惨模式")]
    public bool InstanceFakeMode;

    [Tooltip("从第几关开始会上来就假装卖惨")]
    public int StartFake_BeginQuest;

    [Tooltip("上来就假装卖惨的几率")]
    public float StartFake_Rate;

    [Tooltip("上来就假装卖惨时订单的数量范围（最大值需要+1）")]
    public Vector2Int StartFake_OrderRange;
    public bool BeenGive;
    public virtual void Cmd_GetChoco()
    {
        // BeenGive makes repeat calls in the same visit add nothing; Update clears it once the
        // guest is leaving.
        if (BeenGive == false)
        {
            BeenGive = true;
            SandyItemManager.Instance.Cmd_AddItem("巧克力",ChocoCount,this.gameObject);
        }
    }

    void Start()
    {
        //调试需防止报错
        if (QuestEventManager.Instance == null)
        {
            //MiniGame_Control主动撤回
            return;
        }


        ChocoCount = 1;
        InstanceFakeMode = false;
        // StartFake_Rate is a percentage: 25 gives a 25 in 100 chance, and only from quest number
        // StartFake_BeginQuest on.
        if (QuestData_Calculator.Instance.SelectQuestData.TrueQuestNum >= StartFake_BeginQuest &&
            Random.Range(0f, 100f) < StartFake_Rate)
        {
            InstanceFakeMode = true;
            // The int Random.Range excludes its maximum, so a range of (2, 5) yields 2, 3 or 4
            // orders.
            ChocoCount = Random.Range(StartFake_OrderRange.x, StartFake_OrderRange.y);
            CurrectAction.GuestOrder = OrderManager.Instance.Cmd_RandomOrder(ChocoCount);
            CurrectAction.GetComponentInChildren<GuestAction_UI_Order>().Cmd_ShowOrderInfo();
            CurrectAction.MaxOrderCount = ChocoCount;
        }
        BeenGive = false;
    }

    // Update is called once per frame
    void Update()
    {
        //进入装病模式的判定
        if (FakeMode == false &&
            CurrectAction.GuestPhase == 1 &&
            CurrectAction.TopLineActive == true)
        {
            if (InstanceFakeMode == true)
            {
                FakeMode = true;
            }


            // Half the stay: Timer 5.1 over KeepTime 10 starts the act.
            if (CurrectAction.Timer / CurrectAction.KeepTime > 0.5f)
            {
                FakeMode = true;
            }
        }

        //结束装病的判定
        if (CurrectAction.GuestPhase == 2 &&
            BeenGive == true)
        {
            FakeMode = false;
            BeenGive = false;
        }
    }
}
