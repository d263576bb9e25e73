using UnityEngine;

/// <summary>
/// 铲子光标：记录鼠标位置和铲子指向的物体
/// </summary>
public class UI_MouseSpatula : MonoBehaviour
{
    [Tooltip("单例化铲子光标")]
    public static UI_MouseSpatula Instance;

    [Tooltip("铲子的位置")]
    public static Vector3 MousePosition;

    [Tooltip("铲子指向的物体")]
    public static GameObject PointUnit;

    [Tooltip("长按反馈的时长")]
    public float TouchHold;

    private void Awake()
    {
        Instance = this;
    }

    void Update()
    {
        MousePosition = Input.mousePosition;
    }
}
