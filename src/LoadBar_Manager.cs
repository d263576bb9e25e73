/*
 * A persistent singleton that marks when a scene is loading and, on its first Update, asks each
 * data manager that exists to load its save once. Callers set NowLoading through Cmd_LoadingScene
 * before switching scenes, and the next Update clears it. Awake starts with NowLoading true, so
 * the first scene also waits one frame.
 */
using UnityEngine;

/// <summary>
/// 读取管理器（跨场景保留）：启动时读取一次所有存档；场景读取期间NowLoading为真，关卡的Update等待它结束。
/// </summary>
public class LoadBar_Manager : MonoBehaviour
{
    [Tooltip("单例化读取管理器")]
    public static LoadBar_Manager Instance;

    [Tooltip("当前是否正在读取")]
    public bool NowLoading;

    private bool DataLoaded;

    private void Awake()
    {
        if (Instance != null)
        {
            // Only the duplicate component is destroyed, and its GameObject stays.
            Destroy(this);
            return;
        }
        Instance = this;
        DontDestroyOnLoad(gameObject);//跨场景保留
        // A scene counts as loading until its first frame has run.
        NowLoading = true;
    }

    void Update()
    {
        if (NowLoading)
        {
            //启动时读取一次所有存档（各管理器已在首个场景中建立）
            if (!DataLoaded)
            {
                DataLoaded = true;
                // Each manager is called only if its singleton exists on that frame. DataLoaded is
                // already set by then, so a manager that is missing is skipped and is not called
                // later.
                if (QuestData_Calculator.Instance != null) QuestData_Calculator.Instance.Cmd_LoadData();
                if (LootManager.Instance != null) { LootManager.Instance.Cmd_LoadLootInfo(); LootManager.Instance.Cmd_LoadDecorationData(); }
                if (MenuPanel_MealDataConfirm.Instance != null) MenuPanel_MealDataConfirm.Instance.Cmd_LoadMealInfo();
                if (QuestData_GuestInfo.Instance != null) QuestData_GuestInfo.Instance.Cmd_LoadGuestInfo();
            }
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
