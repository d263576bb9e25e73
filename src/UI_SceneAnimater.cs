using UnityEngine;

/// <summary>
/// 场景动画（如场景震动）
/// </summary>
public class UI_SceneAnimater : MonoBehaviour
{
    [Tooltip("单例化场景动画")]
    public static UI_SceneAnimater Instance;

    [Tooltip("场景的动画状态机")]
    public Animator CurrectAnimator;

    private void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// 从头播放对应名称的动画状态
    /// </summary>
    public void Cmd_PlayAni(string AniName)
    {
        CurrectAnimator.Play(AniName, 0, 0f);
    }
}
