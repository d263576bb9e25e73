/*
 * Tips are added on top of the standard settlement. Cmd_TipValueConfirm looks up the tip for an
 * order type and falls back to BaseTip, and Cmd_DropTip spawns a pooled coin near the guest's
 * point carrying that value. TipCount is static and Awake resets it, so each load of this
 * component starts at 0. With HP left, settlement gives 6 points when TipCount reaches the level's
 * TipValue and pays TipCount as coins.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 小费模式的结算模块：决定每份订单的小费、在客人位置掉落小费硬币（拾取后计入TipCount），
/// 客人未给齐时记录（有血量限制的关卡同时扣血，血量为0时关卡提前结束）；
/// 关卡结束时小费达到关卡的小费目标即得三星，写入成绩，小费作为金币奖励并存档，然后打开小费结算界面
/// （结算界面上的QuestData_GameFinishPanel_Tip）。
/// </summary>
public class QuestData_GameFinishInfo_Tip : QuestData_GameFinishInfo
{
    [System.Serializable]
    public class TipInfo
    {
        [Tooltip("订单类型")] public string OrderType;
        [Tooltip("这种订单的小费")] public int TipValue;
    }

    public static QuestData_GameFinishInfo_Tip Instance;
    [Tooltip("当前获得的小费")]
    public static int TipCount;

    [Tooltip("每份订单的基础小费")]
    public int BaseTip = 1;
    [Tooltip("各类订单的小费，没有列出的类型取基础小费")]
    public List<TipInfo> TipInfoList;

    void Awake()
    {
        Instance = this;
        TipCount = 0;
    }

    /// <summary>
    /// 一份订单的小费
    /// </summary>
    /// <param name="OrderType">订单类型</param>
    public int Cmd_TipValueConfirm(string OrderType)
    {
        foreach (TipInfo i in TipInfoList)
        {
            // The first matching entry wins, and any later entries with the same type are never
            // read.
            if (i.OrderType == OrderType)
            {
                return i.TipValue;
            }
        }
        return BaseTip;
    }

    /// <summary>
    /// 在客人所在点位掉落一枚小费硬币（类型3），拾取后计入TipCount
    /// </summary>
    /// <param name="StayPoint">客人所在的点位</param>
    /// <param name="TipCount">小费数量</param>
    public void Cmd_DropTip(int StayPoint, int TipCount)
    {
        // Inside this method, the parameter TipCount hides the static field of the same name.
        if (TipCount <= 0)
        {
            return;
        }
        PlayerDataManager Manager = PlayerDataManager.Instance;
        // The coin is set up in a callback once the pool has produced it, and the lambda captures
        // StayPoint and TipCount for that step.
        SingletonBase<BufferPoolManager>.GetInstance().GetObj("Prefab/Coin", (Coin) =>
        {
            Coin.transform.SetParent(CoinRangeInfo.Coin_Grid.transform);
            Coin.transform.localScale = new Vector3(1, 1, 1);

            Vector2 ResultPos = Manager.CoinPoint[StayPoint].transform.GetComponent<RectTransform>().anchoredPosition;
            // The x position is spread both ways by CoinRandomValue.x, but y only upward, so with
            // a point at (100, 50) and a range of (30, 20) the coin lands within x 70..130 and y
            // 50..70.
            ResultPos.x = Random.Range(ResultPos.x - Manager.CoinRandomValue.x, ResultPos.x + Manager.CoinRandomValue.x);
            ResultPos.y = Random.Range(ResultPos.y, ResultPos.y + Manager.CoinRandomValue.y);
            Coin.transform.GetComponent<RectTransform>().anchoredPosition = ResultPos;

            GuestAction_UI_Coin CoinInfo = Coin.GetComponent<GuestAction_UI_Coin>();
            CoinInfo.Refresh = true;
            CoinInfo.Type = 3;
            CoinInfo.CoinValue = TipCount;
        });
    }

    public override void Cmd_GameFinish()
    {
        QuestData_GameFinishPanel_Tip Panel = FinishPanel.GetComponent<QuestData_GameFinishPanel_Tip>();
        int Score = 0;
        int Bonas = 0;
        int Target = QuestData_Calculator.Instance.SelectQuestData.TipValue;
        if (PlayerHP > 0)
        {
            if (TipCount >= Target)
            {
                Score = 6;
            }
            Cmd_ScoreConfirm(Score);
            Bonas = TipCount;
            QuestData_Calculator.Instance.Coin += Bonas;
            Panel.FinishType = 0;
        }
        else
        {
            Panel.FinishType = 1;
        }
        QuestData_Calculator.Instance.Cmd_SaveScoreData();
        Panel.TipTarget = Target;
        Panel.QuestScore = Score;
        Panel.BaseValue = Bonas;
        Panel.FinalBonas = Bonas;
        FinishPanel.SetActive(true);
    }
}
