/*
 * Turns a horizontal mouse or touch drag into a swipe on the draft cards. Dragging left by more
 * than ActiveDistance pixels sends 4, and dragging right sends 6.
 */
using UnityEngine;

public class RogueMode_LvUpCard_Change : MonoBehaviour
{
    [Tooltip("引用工坊管理器")]
    public RogueMode_DataTransmitter Manager;
    [Tooltip("起点位置")]
    Vector2 StartPos;
    [Tooltip("终点位置")]
    Vector2 EndPos;

    [Tooltip("触发距离")]
    public float ActiveDistance;

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            StartPos = EndPos = Input.mousePosition;
        }
        if (Input.GetMouseButton(0))
        {
            EndPos = Input.mousePosition;
        }
        // Only the release fires a swipe, and only the x distance counts.
        if (Input.GetMouseButtonUp(0) && Mathf.Abs(StartPos.x - EndPos.x) > ActiveDistance)
        {
            if (StartPos.x > EndPos.x)
            {
                Manager.Cmd_ChangeLvUpInfoSelection(4);
            }
            else
            {
                Manager.Cmd_ChangeLvUpInfoSelection(6);
            }
            StartPos = EndPos;
        }
    }
}
