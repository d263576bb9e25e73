/*
 * Drives the dragon's on-screen position in one of two modes picked by ActionLogicMode, reading
 * Dragon_Manager.Instance.GameStatus every frame. In scrollbar mode the ActionBar value places
 * ActionUnit between two points and FollowPoint eases toward it. In jump mode gravity and a
 * button-triggered upward force move the dragon. A timed ForcePos window, armed by Dragon_HitUnit,
 * switches gravity off and pulls FollowPoint to a set spot, and it blocks jumps until it ends.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Dragon_Action : MonoBehaviour
{
    [Tooltip("单例化龙的运动逻辑")]
    public static Dragon_Action Instance;
    [Tooltip("上下移动点位")]
    public Transform[] MovePoints;
    [Tooltip("移动的元件")]
    public Transform ActionUnit;
    [Tooltip("跟随的元件")]
    public Transform FollowPoint;
    [Tooltip("移动速度")]
    public float MoveSpeed;
    [Tooltip("滑动条")]
    public Scrollbar ActionBar;
    [Tooltip("触发事件")]
    public GameObject ActionButton;
    [Tooltip("现在移动的百分比范围")]
    public float NowPointRange;
    /// <summary>
    /// 1 selects the jump mode in Update; any other value falls to the default branch, the
    /// scrollbar mode.
    /// </summary>
    public int ActionLogicMode = 0;
    [Tooltip("元件的2D物理组件")]
    public Rigidbody2D UnitRigidBody;

    [Header("上跳强度")]
    public Vector2 UnitUpForce;

    [Header("重力强度")]
    public float GravityScale;

    [Tooltip("强制坐标的计时器")]
    public float ForcePosTimer;
    public Vector2 ForcePos;

    [Tooltip("上跳音效")]
    public AudioClip JumpAudio;

    /// <summary>
    /// Keeps the first instance in Instance; a later copy destroys only this component, not its
    /// GameObject, so the static reference stays on the first one.
    /// </summary>
    public void Awake()
    {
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
        // Starts with the button hidden, the bar inert and centred, and gravity off, so nothing
        // falls or slides until Update sees a play status.
        ActionButton.SetActive(false);
        ActionBar.enabled = false;
        UnitRigidBody.gravityScale = 0;
        ActionBar.value = 0.5f;
        NowPointRange = 0.5f;
    }

    // Update is called once per frame
    void Update()
    {
        switch (ActionLogicMode)
        {
            default:
                switch (Dragon_Manager.Instance.GameStatus)
                {
                    default:
                        ActionBar.enabled = false;
                        ActionBar.value = 0.5f;
                        break;
                    case 1:
                        ActionBar.enabled = true;
                        break;
                    case 2:
                        ActionBar.enabled = true;
                        break;
                }
                // A bar value of 0 puts the unit on MovePoints[0], 1 on MovePoints[1] and 0.5
                // halfway between. FollowPoint then chases it at no more than MoveSpeed units per
                // second, which smooths sudden bar jumps.
                ActionUnit.position = Vector3.Lerp(MovePoints[0].position, MovePoints[1].position, ActionBar.value);
                FollowPoint.position = Vector3.MoveTowards(FollowPoint.position, ActionUnit.position, MoveSpeed * Time.deltaTime);

                break;
            case 1:
                switch (Dragon_Manager.Instance.GameStatus)
                {
                    case 0:
                        ActionUnit.position = new Vector3(2, 0, 0);
                        FollowPoint.position = Vector3.MoveTowards(FollowPoint.position, ActionUnit.position, MoveSpeed * Time.deltaTime);
                        break;
                    // Any status other than 0 and 2 stops all motion, recentres the bar and hides
                    // the button, so the next status 2 starts from rest.
                    default:
                        UnitRigidBody.gravityScale = 0;
                        UnitRigidBody.velocity = new Vector2(0, 0);
                        ActionBar.enabled = false;
                        ActionBar.value = 0.5f;
                        if (ActionButton.activeSelf)
                        {
                            ActionButton.SetActive(false);
                        }
                        ActionUnit.position = Vector3.Lerp(MovePoints[0].position, MovePoints[1].position, ActionBar.value);
                        FollowPoint.position = Vector3.MoveTowards(FollowPoint.position, ActionUnit.position, MoveSpeed * Time.deltaTime);
                        break;
                    case 2:

                        // The button is hidden outside status 2, so this block runs once each time
                        // status 2 begins. It switches gravity on at that moment instead of every
                        // frame, which would override the zero gravity of a forced-position
                        // window.
                        if (!ActionButton.activeSelf)
                        {
                            ActionButton.SetActive(true);
                            UnitRigidBody.gravityScale = GravityScale;
                        }
                        // Example: a combo hit sets the timer to 0.75. At 60 fps it runs out after
                        // about 45 frames, with gravity off the whole time. The clamp back to 0
                        // restores gravity once and reopens jumping.
                        if (ForcePosTimer > 0)
                        {
                            UnitRigidBody.gravityScale = 0;
                            FollowPoint.position = Vector3.MoveTowards(FollowPoint.position, ForcePos, MoveSpeed * Time.deltaTime);
                            ForcePosTimer -= Time.deltaTime;
                            if (ForcePosTimer < 0)
                            {
                                ForcePosTimer = 0;
                                UnitRigidBody.gravityScale = GravityScale;
                            }
                        }
                        break;
                }
                break;
        }
    }

    public void Cmd_ButtonDown_UnitAddForce()
    {
        // Zeroing velocity before the force gives every jump the same lift however fast the dragon
        // was falling.
        if (ForcePosTimer <= 0)
        {
            UnitRigidBody.velocity = new Vector2(0, 0);
            UnitRigidBody.AddForce(UnitUpForce);
            Dragon_Audio.Player.PlayOneShot(JumpAudio);
        }
    }
}
