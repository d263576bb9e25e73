/*
 * Applies barnacle boy's mode-dependent patience rate and ties his departure to the mermaid man
 * guest. Start picks the Type00 or Type01 values by PlayerMode, or disables the component when
 * there is no QuestEventManager. The first Update scales the shared BaseKeepTime once. Later
 * frames look up the partner by scene object name and, once linked, push the partner into phase 2
 * when this guest reaches phase 2.
 */
using UnityEngine;

public class GuestAction_BarnacleBoy : MonoBehaviour
{
    [Tooltip("引用对应的角色行动")]
    public GuestAction CurrectGuestAction;

    //海绵宝宝的校验数据是自己独立的
    [Header("海绵宝宝模式：技能相关数值——————————")]
    [Tooltip("企鹅男孩的等待时间是正常的百分之多少")]
    public float KeepTimeRate_Type00;
    [Tooltip("企鹅男孩吃东西的时间")]
    public float EatingTime_Type00;

    [Header("金哥模式：技能相关数值————————————")]
    [Tooltip("企鹅男孩的等待时间是正常的百分之多少")]
    public float KeepTimeRate_Type01;
    [Tooltip("企鹅男孩吃东西的时间")]
    public float EatingTime_Type01;

    [Tooltip("企鹅男孩的等待时间是正常的百分之多少")]
    [HideInInspector]
    public float KeepTimeRate;
    [Tooltip("企鹅男孩吃东西的时间")]
    [HideInInspector]
    public float EatingTime;

    /// <summary>
    /// Set on the first Update so BaseKeepTime is scaled only once: 30 with a rate of 0.8 becomes
    /// 24, instead of shrinking every frame.
    /// </summary>
    [Tooltip("持续时间确认")]
    [HideInInspector]
    public bool KeepTimeConfirm;

    [Tooltip("是否找到美人鱼战士的脚本逻辑")]
    [HideInInspector]
    private bool Find;
    [Tooltip("美人鱼战士的脚本逻辑")]
    [HideInInspector]
    public GuestAction_MermaidMan MermaidManLogic;

    // Start is called before the first frame update
    void Start()
    {
        if(QuestEventManager.Instance == null)
        {
            this.enabled = false;
        }
        else
        {
            if (QuestData_Calculator.Instance.PlayerMode == 1)
            {
                //海绵宝宝难度下发后续金哥模式，使用金哥模式的参数
                KeepTimeRate = KeepTimeRate_Type01;
                EatingTime = EatingTime_Type01;
            }
            else
            {
                KeepTimeRate = KeepTimeRate_Type00;
                EatingTime = EatingTime_Type00;
            }
        }      
    }

    // Update is called once per frame
    void Update()
    {
        if (KeepTimeConfirm == false)
        {
            KeepTimeConfirm = true;

            CurrectGuestAction.BaseKeepTime = CurrectGuestAction.BaseKeepTime * KeepTimeRate;
        }

        if (Find == false)
        {
            if (MermaidManLogic == null)
            {
                // GameObject.Find returns null until an active object with this exact name exists,
                // so the search is retried every frame until it succeeds.
                GameObject MermaidActionObj = GameObject.Find("顾客预制体_美人鱼战士(Clone)");

                if (MermaidActionObj != null)
                {
                    MermaidManLogic = MermaidActionObj.GetComponent<GuestAction_MermaidMan>();

                    Find = true;
                }
            }
        }

        if (MermaidManLogic != null)
        {
            if (CurrectGuestAction.GuestPhase == 2 && MermaidManLogic.CurrectGuestAction.GuestPhase != 2)
            {
                MermaidManLogic.CurrectGuestAction.GuestPhase = 2;
            }
        }
        else
        {
            // Find is true but the reference reads null, which Unity's null check reports once the
            // linked partner is destroyed, so this guest leaves as well.
            if (Find && CurrectGuestAction.GuestPhase != 2)
            {
                CurrectGuestAction.GuestPhase = 2;
            }
        }
    }
}
