using UnityEngine;

/// <summary>
/// Spawns the pooled hammer swing at the pointer. During play (manager state 2) a mouse release
/// spawns one, unless that release ended a carousel swipe (Sliding). Only one hammer swings at a
/// time: HummerUnit is cleared by the hammer when its swing ends.
/// </summary>
public class WhackMole_HummerManager : MonoBehaviour
{
    public static WhackMole_HummerManager Instance;

    [Tooltip("滑动切换升级项时置为真，这次松开不生成锤子")]
    public static bool Sliding;

    [Tooltip("引用管理器")]
    public WhackMole_Manager Manager;
    [Tooltip("锤子生成的父物体")]
    public Transform Hummer_Grid;
    [Tooltip("当前的锤子")]
    public GameObject HummerUnit;

    [Header("锤子速度相关————————————")]
    [Tooltip("锤子动画的速度倍率")]
    public float SpeedUpRate = 1;
    [Tooltip("是否处于强力锤模式")]
    public bool PowerHummerMode;
    [Tooltip("强力锤模式剩余时间")]
    public float PowerHummerMode_Timer;
    [Tooltip("强力锤模式总时间")]
    public float PowerHummerMode_Time;

    private void Awake()
    {
        Instance = this;
    }

    // Runs after every Update so the slide zone has already marked a swipe release this frame.
    private void LateUpdate()
    {
        if (Input.GetMouseButtonUp(0))
        {
            if (Sliding)
            {
                Sliding = false;
            }
            else if (Manager.GameState == 2)
            {
                Cmd_CreatHummer();
            }
        }
    }

    public void Cmd_CreatHummer()
    {
        // A swing still running blocks a new one.
        if (HummerUnit != null)
        {
            return;
        }
        Vector3 Pos = Input.mousePosition;
        SingletonBase<BufferPoolManager>.GetInstance().GetObj("Prefab/锤子预制体", (GameObject Hummer) =>
        {
            Hummer.transform.SetParent(Hummer_Grid);
            Hummer.transform.localScale = new Vector3(1, 1, 1);
            Hummer.transform.position = Pos;
            Hummer.GetComponent<WhackMole_Hummer>().Manager = this;
            HummerUnit = Hummer;
        });
    }
}
