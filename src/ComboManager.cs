/*
 * Keeps one combo counter. Each Cmd_CombeActive call, while Active is set, raises the count, turns
 * the combo event on, plays the like animation and restarts the decay timer. Update lowers the
 * count by one every CleanValue seconds and draws the time left as a fill bar. At zero it turns
 * the event off and hides the icon and counter. Cmd_LikeFly spawns an icon that flies from a given
 * object to EndUnit.
 */
using UnityEngine;
using UnityEngine.UI;

public class ComboManager : MonoBehaviour
{
    public static ComboManager Instance;

    [Tooltip("连击事件")]
    public PremiseEventInfo ComboEvent;

    [Tooltip("是否启动连击系统")]
    public bool Active;
    [Tooltip("当前连击数")]
    public int NowCombeCount;

    [Tooltip("清除阈值")]
    public float CleanValue;
    [Tooltip("清除计时")]
    public float CleanDelay;

    [Tooltip("连击图标")]
    public GameObject ComboIcon;
    [Tooltip("显示时间")]
    public Image KeepTime_Show;
    [Tooltip("对应的动画")]
    public Animator CurrectAnimator;

    [Tooltip("显示连击数")]
    public GameObject ComboShow;
    public Text ComboWord;
    [Tooltip("显示连击数动画")]
    public Animator ComboAnimator;

    [Tooltip("跟随元件")]
    public GameObject FollowUnit;

   public GameObject EndUnit;

    public GameObject LikeUnit_Prefab;

    void Awake()
    {
        // A second instance removes only this component, so the first stays as Instance.
        if(Instance != null)
        {
            Destroy(this);
            return;
        }
        Instance = this;
    }
    void Start()
    {
        // EventCenter.Instance must be set by the time Start runs; every later use of
        // ComboEvent.PremiseEvent relies on this lookup.
        ComboEvent.PremiseEvent = EventCenter.Instance.Cmd_ReturnCurrectEvent(ComboEvent.PremiseEventID);
        ComboIcon.SetActive(false);
        ComboShow.SetActive(false);
    }
    public void Cmd_CombeActive()
    {
        if(Active == true)
        {
            ComboEvent.PremiseEvent.Active = true;
            if(CurrectAnimator != null)
            {
                CurrectAnimator.Play("点赞动画");
            }
            NowCombeCount = NowCombeCount + 1;
            // The number appears only from the second hit on; a single hit shows just the icon.
            if(NowCombeCount > 1)
            {
                ComboShow.SetActive(true);
                ComboWord.text = NowCombeCount.ToString();
                if(ComboAnimator != null)
                {
                    ComboAnimator.Play("连击数动画");
                }
            }
            CleanDelay = 0f;
        }
    }
    void Update()
    {
        if(NowCombeCount > 0)
        {
            ComboIcon.SetActive(true);
            // Fill runs from 1 right after a hit toward 0 as the timer nears CleanValue; e.g.
            // CleanValue 3 and CleanDelay 1.5 give 0.5.
            KeepTime_Show.fillAmount = (CleanValue - CleanDelay) / CleanValue;

            CleanDelay = CleanDelay + Time.deltaTime;
            if(CleanDelay >= CleanValue)
            {
                CleanDelay = 0;
                NowCombeCount = NowCombeCount - 1;

                ComboWord.text = NowCombeCount.ToString();

            }

            if(NowCombeCount <= 0)
            {
                ComboEvent.PremiseEvent.Active = false;
                return;
            }
        }
        else
        {
            ComboShow.SetActive(false);
            ComboIcon.SetActive(false);
        }
    }
    public void Cmd_LikeFly(GameObject StartPoint)
    {
        FollowUnit.transform.position = StartPoint.transform.position;
        GameObject Like_Unit = Instantiate(LikeUnit_Prefab , AnimationRangeInfo.Animation_Grid.transform);
        Like_Unit.transform.position = FollowUnit.transform.position;

        AnchoredPositionMover Move_Code = Like_Unit.GetComponent<AnchoredPositionMover>();
        Move_Code.StartPos = FollowUnit.GetComponent<RectTransform>().anchoredPosition;
        Move_Code.EndPos = EndUnit.GetComponent<RectTransform>().anchoredPosition;

    }
}
