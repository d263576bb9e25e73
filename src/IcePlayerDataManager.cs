/*
 * Spawns guests into queue lines whenever the shared time event fires, and keeps track of which
 * guest heads each line. Update consumes the Active flag on the event manager's GlobalTimeEvent
 * and calls Cmd_TimeEvent_HaveGuest. That method picks a guest type, finds a line with room and
 * passes on to Cmd_CreatCurrecrtGuest, which instantiates the prefab, gives it an order and its
 * positions, and registers it in the line. NowPointCount is a cursor that walks the lines downward
 * and wraps around, and is shared by both methods. Cmd_TopLineConfirm runs after every creation
 * and deletion, so the first guest in each line is marked as its head.
 */
using System.Collections.Generic;
using UnityEngine;

public class IcePlayerDataManager : MonoBehaviour
{
    public static IcePlayerDataManager Instance;

    [Tooltip("引用事件管理器")]
    public IceQuestEventManager Manager;
    [Tooltip("客人的预制体列表")]
    public List<IceGuestPerfabInfo> Guest_Prefabs;

    [Header("生成顾客相关变量——————————")]
    [Tooltip("客人的预制体存储网格")]
    public GameObject Guest_Grid;
    [Tooltip("场景内客人的列表")]
    public List<GameObject> GuestList;
    [Tooltip("客人排队时左右的偏差")]
    public Vector2Int StandPointRange;
    [Tooltip("客人点位列表")]
    public List<IceGuestLine> GuestLineList;
    [Tooltip("现在生成的客人所在的点位")]
    public int NowPointCount;
    [Tooltip("顾客的移动坐标")]
    public GameObject[] MovePos;

    [Header("生成恶棍相关变量——————————")]
    [Tooltip("恶棍的预制体")]
    public GameObject Villain_Prefab;
    [Tooltip("小偷的预制体存储网格")]
    public GameObject Villain_Grid;
    [Tooltip("盗贼的移动坐标")]
    public GameObject[] ThiefMovePos;

    [Header("顾客生成种类限制相关——————————")]
    [Tooltip("允许生成的顾客的种类")]
    public List<int> AbleGuest;
    [Tooltip("特殊顾客ID列表")]
    public List<int> SPTypeList;
    [Tooltip("之前的特殊事件的列表")]
    public List<int> BeforeSPEvent;


    [Header("报酬相关变量——————————")]
    [Tooltip("货币预制体")]
    public GameObject Coin_Prefab;
    [Tooltip("勋章预制体")]
    public GameObject Medal_Prefab;
    [Tooltip("货币掉落存储网格")]
    public Transform Coin_Grid;
    [Tooltip("货币掉落点位")]
    public List<Transform> CoinPoint;
    [Tooltip("货币掉落偏移坐标")]
    public Vector2 CoinRandomValue;
    [Tooltip("在小费阶段0时，额外加算的小费")]
    public int TipStatus_PlusValue;
    [Tooltip("在小费阶段2时，减算的价值")]
    public int TipStatus_MiunsValue;
    [Tooltip("包装提供的徽章掉落概率")]
    public float MedalRate_Package;
    [Tooltip("四种小料提供的徽章掉落概率")]
    public List<float> MedalRate_Inspendent;

    private bool PointComplete;

    void Awake()
    {
        // A second copy removes only this component, not its GameObject, and keeps the first
        // Instance.
        if(Instance != null)
        {
            Destroy(this);
            return;
        }
        Instance = this;
        // These lists are replaced in Awake, so any values set in the inspector are discarded at
        // startup.
        SPTypeList = new List<int>();
        BeforeSPEvent = new List<int>();
    }
    void Start()
    {
        // The cursor starts at the last line. Spawning then moves it toward index 0 and wraps it
        // back here.
        NowPointCount = GuestLineList.Count - 1;
        // This replaces any inspector value, so the IceQuestEventManager must be on the same
        // GameObject, because Update reads Manager every frame.
        Manager = GetComponent<IceQuestEventManager>();
    }
    void Update()
    {
        // Clearing Active here consumes the signal. If several time events fire before this check,
        // they lead to only one spawn attempt.
        if (Manager.GlobalTimeEvent.Active)
        {
            Cmd_TimeEvent_HaveGuest();
            Manager.GlobalTimeEvent.Active = false;
        }
    }
    public virtual void Cmd_TimeEvent_HaveGuest()
    {
        // Nothing spawns once the number of tracked guest objects reaches the on-screen cap.
        if(GuestList.Count < Manager.MaxGuestCount)
        {
            GuestInfo GuestInfo = null;
            // Only the "正常营业" event type produces a guest. Any other type leaves GuestInfo null,
            // and the method returns below.
            if(Manager.GlobalTimeEvent.EventActiver == "正常营业")
            {
                List<int> CanTypeGuest = new List<int>();
                foreach (int guestType in AbleGuest)
                {
                    // Type 0 is always a candidate. A special type is left out while it is in
                    // SPTypeList. For example, AbleGuest [0,3,5] with SPTypeList [3] gives the
                    // candidates [0,5].
                    if (guestType == 0)
                    {
                        CanTypeGuest.Add(guestType);
                    }
                    else
                    {
                        if (!SPTypeList.Contains(guestType))
                        {
                            CanTypeGuest.Add(guestType);
                        }
                    }
                }
                Debug.Log("可选顾客种类：" + CanTypeGuest.Count);
                if (CanTypeGuest.Count > 0)
                {
                    GuestInfo = new GuestInfo();
                    GuestInfo.GuestType = CanTypeGuest[Random.Range(0, CanTypeGuest.Count)];
                }
                else
                {
                    // If there are no candidates, for instance when AbleGuest is empty, the guest
                    // falls back to type 0.
                    GuestInfo = new GuestInfo();
                    GuestInfo.GuestType = 0;
                }
            }
            if (GuestInfo == null) { return; }
            int GuestCount = GuestInfo.GuestType;
            {
                bool LocalCanPoint = false;
                for (int i = 0; i < GuestLineList.Count; i++)
                {
                    if (GuestLineList[NowPointCount].GuestList.Count < Manager.MaxLineGuestCount)
                    {
                        LocalCanPoint = true;
                        break;
                    }
                    else
                    {
                        NowPointCount--;
                        if (NowPointCount < 0)
                        {
                            NowPointCount = GuestLineList.Count - 1;
                        }
                    }
                }
                if (LocalCanPoint)
                {
                    // If no prefab entry matches the type, or its prefab is null, nothing spawns
                    // and the special type is not recorded.
                    IceGuestPerfabInfo PrePrefabInfo = null;
                    foreach (IceGuestPerfabInfo CurrectinIngo in Guest_Prefabs)
                    {
                        if (CurrectinIngo.GuestType == GuestInfo.GuestType)
                        {
                            PrePrefabInfo = CurrectinIngo;
                            break;
                        }
                    }
                    if (PrePrefabInfo != null && PrePrefabInfo.GuestPrefab_Unit != null)
                    {
                        if (GuestInfo.GuestType != 0)
                        {
                            // Recording the type here keeps it out of later picks. BeforeSPEvent
                            // is trimmed so that it keeps only the most recent special type.
                            SPTypeList.Add(GuestInfo.GuestType);
                            BeforeSPEvent.Add(GuestInfo.GuestType);
                            if(BeforeSPEvent.Count > 1)
                            {
                                BeforeSPEvent.RemoveAt(0);
                            }
                        }
                        Cmd_CreatCurrecrtGuest(GuestInfo, false);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Expects Guest_Prefabs to hold an entry for guestInfo.GuestType and NowPointCount to point at
    /// a line with room. Cmd_TimeEvent_HaveGuest checks both before calling this.
    /// </summary>
    public virtual void Cmd_CreatCurrecrtGuest(GuestInfo guestInfo, bool Teach)
    {
        IceGuestPerfabInfo PrePrefabInfo = null;
        foreach (IceGuestPerfabInfo CurrectinIngo in Guest_Prefabs)
        {
            if (CurrectinIngo.GuestType == guestInfo.GuestType)
            {
                PrePrefabInfo = CurrectinIngo;
                break;
            }
        }
        GameObject NewGuest = Instantiate(PrePrefabInfo.GuestPrefab_Unit, Guest_Grid.transform);
        // Moving the guest to sibling index 0 places it before its earlier siblings under
        // Guest_Grid in UI draw order.
        NewGuest.transform.SetSiblingIndex(0);
        GuestList.Add(NewGuest);
        IceGuestAction GuestAction = NewGuest.GetComponent<IceGuestAction>();
        GuestLineList[NowPointCount].GuestList.Add(GuestAction);
        // The guest keeps its line index so it can refer back to the line it joined.
        GuestAction.StayPoint = NowPointCount;
        GuestAction.Manager = this;

        GuestAction.CurrectGuestInfo = guestInfo;
        // The generated ice-cream order is converted into a single OrderInfo, which becomes the
        // only entry of the guest's Order.
        GuestAction.GuestIceOrder = IceOrderCombiner.Instance.Cmd_CreatOrder();
        GuestAction.GuestOrder = new Order();
        GuestAction.GuestOrder.Info = new List<OrderInfo>();
        OrderInfo LocalOrderInfor = EventUnit_IcecreamInventory_SandLogic.Instance.Cmd_ChangeIcecremToOrder(GuestAction.GuestIceOrder);
        GuestAction.GuestOrder.Info.Add(LocalOrderInfor);

        Vector2 followPosition = GuestLineList[NowPointCount].StayPoint.GetComponent<RectTransform>().anchoredPosition;
        // The integer Range excludes its maximum. For example, StandPointRange (-2,3) gives -2 to
        // 2, which means an offset of -20 to 20 units.
        followPosition.x += Random.Range(StandPointRange.x, StandPointRange.y) * 10;
        GuestAction.StartPoint = MovePos[0].GetComponent<RectTransform>().anchoredPosition;
        GuestAction.EndPoint = MovePos[1].GetComponent<RectTransform>().anchoredPosition;
        GuestAction.followPosition = followPosition;
        // The guest appears at MovePos[0], so MovePos needs at least two entries.
        NewGuest.GetComponent<RectTransform>().anchoredPosition = GuestAction.StartPoint;


        // Advances the cursor so the next guest tries the next lower line. With 3 lines, 0 wraps
        // to 2.
        NowPointCount--;
        if (NowPointCount < 0)
        {
            NowPointCount = GuestLineList.Count - 1;
        }
        Cmd_TopLineConfirm();
    }

    /// <summary>
    /// Each line is first cleaned of entries that compare equal to null, which in Unity includes
    /// destroyed objects. Walking backward keeps the indices valid while removing. The first
    /// remaining guest in each line is then marked as head and all others are unmarked.
    /// </summary>
    public virtual void Cmd_TopLineConfirm()
    {
        List<GameObject> TopLineList = new List<GameObject>();
        foreach(IceGuestLine Point in GuestLineList)
        {
            if (Point.GuestList.Count > 0)
            {
                for (int i = Point.GuestList.Count - 1; i >= 0; i--)
                {
                    if (Point.GuestList[i] == null)
                    {
                        Point.GuestList.RemoveAt(i);
                    }
                }
            }
            int GuestLetter = 0;
            foreach (IceGuestAction guest in Point.GuestList)
            {
                if(GuestLetter == 0)
                {
                    guest.TopLineActive = true;
                    TopLineList.Add(guest.gameObject);


                    GuestLetter++;
                }
                else
                {
                    guest.TopLineActive = false;
                }
            }
        }
    }


    /// <summary>
    /// Removes the guest from the first line that contains it. The refresh then promotes the next
    /// guest in that line to head.
    /// </summary>
    public virtual void Cmd_DeleteLineInfo(IceGuestAction Action)
    {
        foreach(IceGuestLine Point in GuestLineList)
        {
            if (Point.GuestList.Contains(Action))
            {
                Point.GuestList.Remove(Action);
                break;
            }
        }
        Cmd_TopLineConfirm();
    }





}
/// <summary>
/// Serializable, so lines can be set up in the inspector. StayPoint supplies the base position that
/// the random offset is added to.
/// </summary>
[System.Serializable]
public class IceGuestLine
{
    [Tooltip("位置编号")]
    public int LineCount;
    [Tooltip("等待点位")]
    public GameObject StayPoint;
    [Tooltip("客人列表")]
    public List<IceGuestAction> GuestList;
}
/// <summary>
/// Maps a guest type to its prefab. Lookups take the first entry with a matching type.
/// </summary>
[System.Serializable]
public class IceGuestPerfabInfo
{
    [Tooltip("顾客类型")]
    public int GuestType;
    [Tooltip("顾客的预制体")]
    public GameObject GuestPrefab_Unit;
}
