/*
 * Refills one inventory item through a transport-out button after the item runs dry. While the
 * item is empty and the button is idle, Update counts Delay down. When it reaches zero,
 * Cmd_Recharge_Active locks the button, shows ChargeUnit and queues a refill. The progress bar
 * then tracks the item until the button's LeftCount reaches zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class EventUnit_Favor_Recharge : MonoBehaviour
{
    [Tooltip("对应的仓库")]
    public EventUnit_Inventory CurrectInventory;
    [Tooltip("对应的物品ID")]
    public string CurrectItemID;
    [Tooltip("对应的物品")]
    public Data_Trans CurrectItem;
    [Tooltip("是否触发")]
    public bool active;
    [Tooltip("补货计数")]
    public int ChargeCount;
    [Tooltip("对应的按钮")]
    public EventUnit_Transport_Out CurrectOut;
    [Tooltip("触发的延时")]
    public float DelayTime;
    [Tooltip("触发延时计时器")]
    [SerializeField]
    private float Delay;
    public Animator ChargeAnimator;
    [Tooltip("补充器")]
    public GameObject ChargeUnit;
    [Tooltip("对应的按钮")]
    public Button CurrectButton;
    [Tooltip("触发充能时，显示的补充进度")]
    public Image CDBar;
    // Start is called before the first frame update
    void Start()
    {
        ChargeUnit.SetActive(false);
        Delay = DelayTime;
        CurrectItem = CurrectInventory.Cmd_SearchCurrectItem(CurrectItemID, 0);
    }

    // Update is called once per frame
    void Update()
    {
        if(CurrectItem.Count == 0&& CurrectOut.AbleUse && CurrectOut.LeftCount <=0)
        {
            // Delay is not reset if these conditions lapse partway through, so an interrupted wait
            // resumes where it stopped.
            Delay -= Time.deltaTime;
            if(Delay <= 0)
            {
                Cmd_Recharge_Active();
            }
        }
        if(ChargeUnit.activeSelf)
        {
            // The cast to float makes 3 of 10 give 0.3 instead of the 0 that integer division
            // would give.
            CDBar.fillAmount =(float) CurrectItem.Count / CurrectItem.MaxCount;
        }
        if(ChargeUnit.activeSelf &&  CurrectOut.LeftCount <= 0)
        {
            active = false;
            ChargeUnit.SetActive(false);
            CurrectButton.enabled = true;
        }
    }

    public void Cmd_Recharge_Active()
    {
        active = true;
        ChargeUnit.SetActive(true);
        CurrectButton.enabled = false;
        Delay = DelayTime;
        if(CurrectOut.CurrectSoundEffect != null)
        {
            GlobalInventory.Instance.SoundEffectPlayer.PlayOneShot(CurrectOut.CurrectSoundEffect);
        }
        // Only the shortfall is queued: an ActiveCount of 5 with 2 still in stock gives a
        // LeftCount of 3.
        CurrectOut.LeftCount = CurrectOut.ActiveCount- CurrectItem.Count;
    }
}
