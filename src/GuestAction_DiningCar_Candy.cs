/*
 * Gives some guests in the dining-car scene a candy bonus. Half of them get one, but never guest
 * types 17 or 18. The icon shows while the guest waits with its top line active, and it is lost
 * for good once the elapsed fraction of the wait goes above TargetTimeRate. When the guest leaves
 * phase 1 with the icon still showing, a completed order with the candy-able event active sets the
 * candy-in event, moves the candy target to the guest and raises ChangeEvent. BeenActive makes
 * sure this happens once.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GuestAction_DiningCar_Candy : MonoBehaviour
{
    [Tooltip("获取客人的计时器")]
    public GuestAction_UI_Timer GuestTimer;
    [Tooltip("此客人是否有糖果")]
    public bool HaveCandy;
    [Tooltip("糖果图标")]
    public GameObject CandyIcon;
    public List<Vector2> RangePos;

    [Tooltip("糖果入库事件")]
    public PremiseEventInfo CandyAbleEvent;
    [Tooltip("糖果入库事件")]
    public PremiseEventInfo CandyInEvent;
    public GameObject CandyMovePos;

    [Tooltip("在多少时间比例内完成订单可以得到糖果")]
    public float TargetTimeRate;
    [Tooltip("当前的时间比例")]
    private float NowTimeRate;

    [Tooltip("已经执行了激活")]
    private bool BeenActive;
    // Start is called before the first frame update
    void Start()
    {
        CandyIcon.SetActive(false);
        if (SceneManager.GetActiveScene().name.Contains("DiningCarScene"))
        {
            // The int Range gives 0 to 99, so values below 50 are a 50% chance.
            int RateSeek = Random.Range(0, 100);
            if (RateSeek < 50)
            {
                HaveCandy = true;
            }
            if (GuestTimer.Owner.CurrectGuestInfo.GuestType == 17 || GuestTimer.Owner.CurrectGuestInfo.GuestType == 18)
            {
                HaveCandy = false;
            }
                
        }
        
        if(HaveCandy == true)
        {
            CandyAbleEvent.Cmd_LoadEvent();
            CandyInEvent.Cmd_LoadEvent();
            CandyInEvent.PremiseEventStatus = true;
            // Places the icon a third of the way from RangePos[0] to RangePos[1], so the list
            // needs at least two entries.
            CandyIcon.GetComponent<RectTransform>().anchoredPosition = Vector2.Lerp(RangePos[0], RangePos[1], 0.33f);
          
            CandyMovePos = GameObject.Find("糖果入库位置");
        }
        
    }

    // Update is called once per frame
    void Update()
    {
        
        if (HaveCandy&&BeenActive == false)
        {
            if (GuestTimer.Owner.GuestPhase == 1 && GuestTimer.Owner.TopLineActive == true)
            {
                CandyIcon.SetActive(true);
                // For example, a Timer of 6 with a KeepTime of 20 gives 0.3; with a TargetTimeRate
                // of 0.25 the candy is lost.
                NowTimeRate = GuestTimer.Owner.Timer / GuestTimer.Owner.KeepTime;
                if (NowTimeRate > TargetTimeRate)
                {
                    CandyIcon.SetActive(false);
                    HaveCandy = false;
                }
            }
            // A visible icon with the guest no longer waiting means the wait has ended, so the
            // candy is settled here, once.
            if (CandyIcon.activeSelf == true && GuestTimer.Owner.GuestPhase != 1)
            {
                // NowTimeRate holds the last value sampled while the guest was waiting.
                if (GuestTimer.Owner.OrderComplete && NowTimeRate <= TargetTimeRate &&CandyAbleEvent.PremiseEvent.Active==true)
                {
                    CandyMovePos.transform.position = GuestTimer.Owner.transform.position;
                    CandyInEvent.PremiseEvent.Active = CandyInEvent.PremiseEventStatus;
                    EventCenter.Instance.ChangeEvent.Invoke();
                }
                CandyIcon.SetActive(false);
                BeenActive = true;
            }
        }
    }
}
