/*
 * Workshop salesman: Unity calls this class's own Start and Update instead of the base class's.
 * The chance of starting in the fake act applies in every quest, with no quest-number gate.
 */
using UnityEngine;

public class GuestAction_Salesman_WS : GuestAction_Salesman
{
    /// <summary>
    /// Gives ChocoCount chocolates only on the first call of a visit, guarded by BeenGive.
    /// </summary>
    public override void Cmd_GetChoco()
    {
        if (BeenGive == false)
        {
            BeenGive = true;
            SandyItemManager.Instance.Cmd_AddItem("巧克力", ChocoCount, this.gameObject);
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
        // A StartFake_Rate of 30 gives a 30 in 100 chance; the order count is then drawn from
        // StartFake_OrderRange with y excluded.
        if (Random.Range(0f, 100f) < StartFake_Rate)
        {
            InstanceFakeMode = true;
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


            // Once more than half of KeepTime has passed at the front, the act starts even without
            // InstanceFakeMode.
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
