/*
 * Turns a horizontal mouse swipe into a carousel rotation. Pressing records the start, holding
 * updates the end, and on release a horizontal travel above ActiveDistance rotates. A leftward
 * swipe sends code 4 and a rightward one code 6. The pointer and drag handlers have empty bodies.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class WhackMole_SlideZone : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public WhackMole_LvUpManager Manager;

    public GameObject TL;

    public GameObject RB;

    public bool InZone;

    //起始位置
    private Vector2 StartPos;

    //终点位置
    private Vector2 EndPos;

    public float ActiveDistance;

    public bool Active;

    public Vector2 StartMousePos;

    private void Update()
    {
        if(Input.GetMouseButtonDown(0))
        {
            EndPos = StartPos = Input.mousePosition;
        }

        if(Input.GetMouseButton(0))
        {
            EndPos = Input.mousePosition;
        }

        // Example: ActiveDistance 50, press at x 400, release at x 320. The travel of 80 exceeds
        // 50, and the start lies right of the end, so code 4 is sent.
        if(Input.GetMouseButtonUp(0) && Mathf.Abs(StartPos.x - EndPos.x) > ActiveDistance)
        {
            // Raises WhackMole_HummerManager's static Sliding flag before the rotation is
            // requested.
            WhackMole_HummerManager.Sliding = true;
            if (StartPos.x>EndPos.x)
            {
                Manager.Cmd_ChangeSelection(4);
            }
            else
            {
                Manager.Cmd_ChangeSelection(6);
            }

            // Collapses the recorded swipe so the same travel does not count again before the next
            // press.
            StartPos = EndPos;
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
    }

    public void OnPointerExit(PointerEventData eventData)
    {
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
    }

    public void OnDrag(PointerEventData eventData)
    {
    }

    public void OnEndDrag(PointerEventData eventData)
    {
    }
}
