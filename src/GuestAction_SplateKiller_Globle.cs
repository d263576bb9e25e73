using UnityEngine;

/// <summary>
/// 铲子杀人魔的全局控制器，用于整合+决定涉及全员的效果
/// </summary>
public class GuestAction_SplateKiller_Globle : MonoBehaviour
{
    [Tooltip("是否发现了铲子杀人魔的真身")]
    public static bool BeenFindAnswer;
    
    /// <summary>
    /// Static state shared by every disguised guest; Start resets it each time this controller
    /// loads.
    /// </summary>
    public static float DangerRate; //角色不正常状态引发的，围观值增长率
    public static float SpeedRate;  //随着时间变化，铲子杀人魔移动速度的额外增长倍率
    public static int OrderCount;   //铲子杀人魔可以接受的订单数量

    /// <summary>
    /// Mirrors the static SpeedRate onto an instance field each frame.
    /// </summary>
    public float RateShow;  //这项用于展示虚拟倍率的数据

    // Start is called before the first frame update
    void Start()
    {
        BeenFindAnswer = false;
        DangerRate = 0;
        SpeedRate = 0;
        OrderCount = 2;
    }

    public void Update()
    {
        RateShow = SpeedRate;   //展示虚拟倍率的数据
    }
}
