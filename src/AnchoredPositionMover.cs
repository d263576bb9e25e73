/*
 * Slides this UI element's anchored position from StartPos to EndPos over MoveTime seconds, then
 * destroys its own GameObject; ComboManager fills in both positions right after spawning it.
 */
using UnityEngine;
using UnityEngine.UI;

public class AnchoredPositionMover : MonoBehaviour
{
    [Tooltip("起点")]
    public Vector2 StartPos;
    [Tooltip("终点")]
    public Vector2 EndPos;
    [Tooltip("移动时间")]
    public float MoveTime;
    [Tooltip("移动计时器")]
    public float MoveTimer;

    [Tooltip("物品美术模块")]
    public Image IconArt;
    [Tooltip("物品UI坐标模块")]
    public RectTransform UnitRect;
    void Start()
    {
        MoveTimer = 0f;
    }

    void Update()
    {
        MoveTimer += Time.deltaTime;
        UnitRect.anchoredPosition = Vector2.Lerp(StartPos, EndPos,MoveTimer / MoveTime);
        if(MoveTimer >= MoveTime)
        {
            Destroy(this.gameObject);
        }
    }
}
