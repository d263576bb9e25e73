using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 移动动画元件：从StartPos飞到EndPos，用时MoveTime，到达后放回缓存池（隐藏）。
/// </summary>
public class UI_ItemMoveAction : MonoBehaviour
{
    [Tooltip("起点物体")]
    public GameObject StartPos;
    [Tooltip("终点物体")]
    public GameObject EndPos;
    [Tooltip("移动时间")]
    public float MoveTime;
    [Tooltip("移动计时器")]
    public float MoveTimer;
    [Tooltip("物品美术模块")]
    public Image IconArt;

    //起飞时记下的起点坐标
    private Vector3 StartPoint;

    /// <summary>
    /// The pool activates the unit before its callback sets the targets, so the start point is
    /// taken on the first Update.
    /// </summary>
    private void OnEnable()
    {
        MoveTimer = -1f;
    }

    void Update()
    {
        if (MoveTimer < 0)
        {
            MoveTimer = 0;
            StartPoint = StartPos.transform.position;
        }

        MoveTimer += Time.deltaTime;
        transform.position = Vector3.Lerp(StartPoint, EndPos.transform.position, MoveTimer / MoveTime);
        // Callers wait for the unit to go inactive to know it has landed.
        if (MoveTimer >= MoveTime)
        {
            SingletonBase<BufferPoolManager>.GetInstance().pushObj("Prefab/移动动画元件", gameObject);
        }
    }
}
