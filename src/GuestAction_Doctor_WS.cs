using UnityEngine;

public class GuestAction_Doctor_WS : MonoBehaviour
{
    /// <summary>
    /// 顾客动作执行器
    /// </summary>
    public GuestAction Action;
    /// <summary>
    /// 对应的Spine动画脚本
    /// </summary>
    [Tooltip("对应的Spine动画脚本")]
    public GuestAction_Spine_Doctor CurrectSpine;
    /// <summary>
    /// 初始触发技能的耐心百分比
    /// </summary>
    [Header("海绵宝宝模式：技能触发相关————————————————————")]
    [Tooltip("初始触发技能的耐心百分比")]
    public float ActiveRate_Type00;
    /// <summary>
    /// 初始触发技能的耐心百分比
    /// </summary>
    [Header("金哥模式：技能触发相关————————————————————")]
    [Tooltip("初始触发技能的耐心百分比")]
    public float ActiveRate_Type01;
    /// <summary>
    /// 初始触发技能的耐心百分比
    /// </summary>
    public float TrueActiveRate;
    /// <summary>
    /// 是否已经使用技能
    /// </summary>
    public bool Active;
    /// <summary>
    /// 检查计时器
    /// </summary>
    float ConfirmTimer;
    /// <summary>
    /// 两侧检查间隔
    /// </summary>
    public float ConfirmTime = 0.2f;
    /// <summary>
    /// 现在拥有的订单个数
    /// </summary>
    public int NowOrderCount;
    /// <summary>
    /// 重置订单检查计时器
    /// </summary>
    float ResetConfirmTimer;
    private void Start()
    {
        // Disabled when no quest manager exists; Update has nothing to run either way.
        if (QuestEventManager.Instance == null)
        {
            enabled = false;
            return;
        }
        // ConfirmTimer is reset here but not read anywhere in this class.
        ConfirmTimer = 0;
    }
    private void Update()
    {

    }
}
