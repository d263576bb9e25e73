/*
 * Grants extra tips at peak time. At start it reads its upgrade level, subtracts LvUpDelay, and
 * takes a guest threshold and tip amount from a level table. Each frame, once NowGuestCount
 * reaches that threshold, it resets the count and pays the tip out as pooled coins split into 10,
 * 5, 2 and 1 pieces. NowGuestCount is never raised in this file, so other code must increment it
 * through Instance.
 */
using UnityEngine;

public class LvUp_TopTimeChip : LvUpUnit
{
    [Tooltip("单例化此升级项")]
    public static LvUp_TopTimeChip Instance;


    [Header("升级项关联部分————————————————")]


    /// <summary>
    /// 对应的升级项名称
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
    /// 升级延迟
    /// </summary>
    [Tooltip("升级延迟，等级结算时减去这个值")]
    public int LvUpDelay;


    [Header("小费成堆关联部分—————————————————")]

    /// <summary>
    /// 是否启动
    /// </summary>
    [Tooltip("是否启动")]
    public bool Active;

    /// <summary>
    /// 前置条件：客人数量
    /// </summary>
    [Tooltip("需满足的高峰期客人的数量")]
    public int GuestCountValue;

    /// <summary>
    /// 奖励：小费数
    /// </summary>
    [Tooltip("获得额外小费的数量")]
    public int ChipValue;

    /// <summary>
    /// 当前高峰期客人数量
    /// </summary>
    public int NowGuestCount;

    public GameObject Coin_Prefab;

    private void Awake()
    {
        // Only the first instance becomes Instance; a later one removes just this component,
        // leaving its GameObject in place.
        if (Instance != null)
        {
            Destroy(this);
        }
        else
        {
            Instance = this;
        }
    }



    // Start is called before the first frame update
    void Start()
    {
        if (QuestData_Calculator.Instance != null)
        {
            CurrectLvUpInfo = QuestData_Calculator.Instance.Cmd_ReturnCurrectLvUpInfo(CurrectLvUpInfoID);
            // Without a matching upgrade entry Start stops here, so Active and the thresholds keep
            // their inspector values.
            if (CurrectLvUpInfo == null)
            {
                Debug.LogWarning("未找到升级项" + CurrectLvUpInfoID);
                return;
            }

            // For example, stored level 3 with delay 1 gives level 2, which selects threshold 5
            // and tip 3; a delay above the stored level clamps to 0 and leaves Active untouched.
            int NowLv = CurrectLvUpInfo.NowLv - LvUpDelay;
            if (NowLv < 0)
            {
                NowLv = 0;
            }

            if (NowLv > 0)
            {
                Active = true;
            }


            // Level 0 and levels above 7 match no case, so an active unit above level 7 keeps its
            // inspector threshold and tip.
            switch (NowLv)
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
            }

        }



    }

    // Update is called once per frame
    void Update()
    {
        if(Active && NowGuestCount >= GuestCountValue)
        {
            // The count resets to 0 instead of subtracting the threshold, so extra guests do not
            // carry over: with threshold 5 and count 6, one payout happens and counting restarts
            // at 0.
            NowGuestCount = 0;
            Cmd_CoinDrop_Confirm(ChipValue);
        }
    }

    public virtual void Cmd_CoinDrop_Confirm(int Value)
    {
        int NowValue = Value;

        // Greedy split from the largest piece: 4 becomes 2+2, 7 becomes 5+2, and 13 becomes
        // 10+2+1. Each pass lowers the value by at least 1, so the loop ends, and zero or negative
        // input drops nothing.
        while(NowValue>0)
        {
            if(NowValue >= 10)
            {
                NowValue -= 10;
                Cmd_LootDrop(10);
            }
            else if (NowValue >= 5)
            {
                NowValue -= 5;
                Cmd_LootDrop(5);
            }
            else if (NowValue >= 2)
            {
                NowValue -= 2;
                Cmd_LootDrop(2);
            }
            else if (NowValue >=1 )
            {
                NowValue -= 1;
                Cmd_LootDrop(1);
            }

        }
       

    }


    public virtual void Cmd_LootDrop(int CoinValue)
    {

        SingletonBase<BufferPoolManager>.GetInstance().GetObj("Prefab/Coin", (Coin) => {

            Coin.transform.SetParent(CoinRangeInfo.Coin_Grid.transform);

            Coin.transform.localScale = new Vector3(1, 1, 1);


            Vector2 TargetPos = ((RectTransform)PlayerDataManager.Instance.CoinPoint[1].transform).anchoredPosition;
            // Each axis is drawn uniformly within plus or minus CoinRandomValue around the
            // anchored position of CoinPoint[1].
            TargetPos.x = Random.Range(TargetPos.x - PlayerDataManager.Instance.CoinRandomValue.x, TargetPos.x + PlayerDataManager.Instance.CoinRandomValue.x);
            TargetPos.y = Random.Range(TargetPos.y - PlayerDataManager.Instance.CoinRandomValue.y, TargetPos.y + PlayerDataManager.Instance.CoinRandomValue.y);

            ((RectTransform)Coin.transform).anchoredPosition = TargetPos;

            GuestAction_UI_Coin cs_coin =  Coin.GetComponent<GuestAction_UI_Coin>();

            // These coin settings are applied inside the pool callback, so they take effect once
            // the pool hands the object back.
            cs_coin.Refresh = true;
            cs_coin.CoinValue = CoinValue;

        });




    }



}
