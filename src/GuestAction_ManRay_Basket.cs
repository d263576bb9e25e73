/*
 * Blocks one burger station until the player taps the basket away. Start marks CurrectInventory
 * unusable and raises EventCenter's ChangeEvent. Update re-blocks the station if anything frees it
 * before the throw, and counts down to self-destruction afterwards.
 */
using UnityEngine;
using UnityEngine.UI;

public class GuestAction_ManRay_Basket : MonoBehaviour
{
    [Tooltip("调用动画树")]
    public Animator BasketAni;
    [Tooltip("引用动画状态器")]
    public AnimatorStateInfo AniState;

    /// <summary>
    /// Taps during the first 0.45 seconds after spawning are ignored.
    /// </summary>
    private float StartDelay = 0.45f;
    /// <summary>
    /// Seconds the basket stays after the throw before Update destroys it.
    /// </summary>
    private float DeleteTime = 3;
    private bool BeenThrow;

    [Tooltip("影响的汉堡制作台")]
    public EventUnit_Inventory CurrectInventory;

    // Start is called before the first frame update
    void Start()
    {
        CurrectInventory.UnableUse = true;
        EventCenter.Instance.ChangeEvent.Invoke();

        AniState = BasketAni.GetCurrentAnimatorStateInfo(0);
    }

    // Update is called once per frame
    void Update()
    {
        if (StartDelay > 0)
        {
            StartDelay -= Time.deltaTime;
        }

        if (CurrectInventory.UnableUse == false)
        {
            if (BeenThrow == false)
            {
                CurrectInventory.UnableUse = true;
                EventCenter.Instance.ChangeEvent.Invoke();
            }
        }

        if (BeenThrow == true)
        {
            DeleteTime -= Time.deltaTime;
            if (DeleteTime <= 0)
            {
                Destroy(this.gameObject);
            }
        }
    }

    /// <summary>
    /// Button handler that acts once, after StartDelay: it plays the throw state, frees the station
    /// and notifies listeners.
    /// </summary>
    public void Cmd_ButtonDown_BasketThrow()
    {
        if (BeenThrow == false)
        {
            if (StartDelay <= 0)
            {
                BasketAni.Play("扔走");
                BeenThrow = true;

                CurrectInventory.UnableUse = false;
                EventCenter.Instance.ChangeEvent.Invoke();
            }
        }
    }
}
