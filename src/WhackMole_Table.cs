using UnityEngine;

/// <summary>
/// The table the holes sit in; every finishing hit shakes it.
/// </summary>
public class WhackMole_Table : MonoBehaviour
{
    public static WhackMole_Table Instance;

    [Tooltip("桌面动画状态机")]
    public Animator TableAnimator;

    private void Awake()
    {
        Instance = this;
    }

    public void Cmd_TableDown()
    {
        TableAnimator.Play("桌面_震动");
    }
}
