using UnityEngine;

/// <summary>
/// 读取管理器：场景读取期间NowLoading为真，关卡的Update等待它结束。
/// </summary>
public class LoadBar_Manager : MonoBehaviour
{
    [Tooltip("单例化读取管理器")]
    public static LoadBar_Manager Instance;

    [Tooltip("当前是否正在读取")]
    public bool NowLoading;

    private void Awake()
    {
        Instance = this;
        // A scene counts as loading until its first frame has run.
        NowLoading = true;
    }

    void Update()
    {
        if (NowLoading)
        {
            NowLoading = false;
        }
    }

    /// <summary>
    /// 切换场景前调用，进入读取状态
    /// </summary>
    public static void Cmd_LoadingScene()
    {
        if (Instance != null)
        {
            Instance.NowLoading = true;
        }
    }
}
