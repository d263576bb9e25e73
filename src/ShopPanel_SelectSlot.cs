/*
 * Lets the player drag the upgrade icons along one axis and snaps them to CenterPos. Whichever
 * child ends up closest to the center becomes the selected upgrade through its own button handler.
 * Update rebuilds the child list and the point list whenever the child count changes or
 * NeedRefresh is set. closestChild_Load and childTransforms are read by ShopPanel and
 * ShopPanel_Select_Bar.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ShopPanel_SelectSlot : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    //这个脚本是控制界面拖动的脚本
    [Tooltip("点击位置与物体中心的偏移")]
    Vector3 offset;
    [Tooltip("此区域对应的中点")]public GameObject CenterPos;//用于确定左划的区域以及右划的区域
    /// <summary>
    /// A difference from the live childCount starts a rebuild in Update.
    /// </summary>
    public int ChildCount_Local;//上次判读的子物体数目
    /// <summary>
    /// Frames spent waiting: the rebuild runs on the second frame the condition holds.
    /// </summary>
    public int Wait;//防止执行过快
    public int EditPart;//修改数值的部分，0横向，1纵向
    /// <summary>
    /// Set by ShopPanel after a character change to force a rebuild even if the child count
    /// matches.
    /// </summary>
    public bool NeedRefresh;

    /// <summary>
    /// Last child centred or chosen. ShopPanel refreshes its icon after a purchase, and the bar
    /// uses its index.
    /// </summary>
    public Transform closestChild_Load;//上次距离最近的子物体

    /// <summary>
    /// Thresholds along the movement axis, one more than the number of children, each BetweenDis
    /// apart.
    /// </summary>
    [Tooltip("点位列表")]
    public List<float> PointList;//点位列表
    [Tooltip("间隔距离")]
    public float BetweenDis;//间隔距离
    [Tooltip("当前坐标范围")]
    public float NowPoint;
    /// <summary>
    /// Any value other than 1 moves vertically.
    /// </summary>
    [Tooltip("移动方向，0为上下，1为左右")]
    public int MoveWay;

    void Start()
    {
        ChildCount_Local = 0;
        PointList = new List<float>();
    }

    void Update()
    {
        //进行子物体数目检测
        if (ChildCount_Local != transform.childCount || NeedRefresh)
        {
            // Destroy and Instantiate from the icon refresh settle over frames, so the rebuild
            // waits before reading the children.
            Wait += 1;
            if(Wait >= 2)
            {
                Wait = 0;
                 childTransforms = new List<Transform>();
                foreach (Transform child in transform)
                {//添加子物体
                    childTransforms.Add(child);
                }
                //范围重新计算
                Cmd_RecountRange();
                //重置显示到距离最近的物体上
                Cmd_RefreshSelection();
                ChildCount_Local = transform.childCount;
                NeedRefresh = false;
            }
        }
    }
    public void Cmd_RecountRange()
    {
        //清空坐标
        PointList.Clear();
        float PointPos = 0;
        //计算坐标
        if (childTransforms.Count > 0)
        {
            if (MoveWay != 1)
            {
                PointPos = childTransforms[0].GetComponent<RectTransform>().anchoredPosition.y + BetweenDis / 2;
            }
            else
            {
                PointPos = childTransforms[0].GetComponent<RectTransform>().anchoredPosition.x + BetweenDis / 2;
            }

            // With 3 children, the first at 0 and BetweenDis 100, the points are 50, 150, 250 and
            // 350.
            for (int i = 0; i <= childTransforms.Count; i++)
            {
                PointList.Add(PointPos);
                PointPos += BetweenDis;
            }
        }
    }

    /// <summary>
    /// Snapshot of the children taken at rebuild and drag start; FindClosestChild and the bar read
    /// it.
    /// </summary>
    public List<Transform> childTransforms = new List<Transform>();//用一个表记录子物体，避免目标消失后会引发空引用
    // 拖动开始时的处理逻辑
    public void OnBeginDrag(PointerEventData eventData)
    {
        childTransforms = new List<Transform>();
        foreach (Transform child in transform)
        {
            childTransforms.Add(child);
        }
        // The offset keeps the content where it is when the drag starts. Example: content y 300
        // and pointer y 250 give offset 50, so moving the pointer to 200 puts the content at 250.
        if (MoveWay != 1)
        {
            Vector3 mouseDragStartPosition = new Vector3(transform.position.x, eventData.position.y, 0);
            offset = transform.position - mouseDragStartPosition;
            Vector3 newPosition = mouseDragStartPosition + offset;
            transform.position = newPosition;
        }
        else
        {
            Vector3 mouseDragStartPosition = new Vector3(eventData.position.x, transform.position.y, 0);
            offset = transform.position - mouseDragStartPosition;
            Vector3 newPosition = mouseDragStartPosition + offset;
            transform.position = newPosition;
        }
    }

    // 拖动过程中的处理逻辑
    public void OnDrag(PointerEventData eventData)
    {
        //拖动
        if (MoveWay != 1)
        {
            Vector3 newPosition = new Vector3(transform.position.x, eventData.position.y, 0) + offset;
            transform.position = newPosition;
        }
        else
        {
            Vector3 newPosition = new Vector3(eventData.position.x, transform.position.y, 0) + offset;
            transform.position = newPosition;
        }


        //检查当前点位变更与查询
        bool The_ChangePoint = false;
        // Takes the first point above the position that is not already NowPoint; for example, with
        // NowPoint 50 and y 120 it picks 150. Otherwise it takes the last point. Either branch
        // sets The_ChangePoint, so with any children the nearest-child check runs on every drag
        // event.
        if (childTransforms.Count > 0)
        {
            if (MoveWay != 1)
            {
                bool Confirm = true;
                for (int i = 0; i < PointList.Count; i++)
                {
                    if (transform.position.y < PointList[i] && NowPoint != PointList[i])
                    {
                        NowPoint = PointList[i];
                        The_ChangePoint = true;
                        Confirm = false;
                        break;
                    }
                }
                if (Confirm)
                {
                    NowPoint = PointList[PointList.Count - 1];
                    The_ChangePoint = true;
                }
            }
            else
            {
                bool Confirm = true;
                for (int i = 0; i < PointList.Count; i++)
                {
                    if (transform.position.x < PointList[i] && NowPoint != PointList[i])
                    {
                        NowPoint = PointList[i];
                        The_ChangePoint = true;
                        Confirm = false;
                        break;
                    }
                }
                if (Confirm)
                {
                    NowPoint = PointList[PointList.Count - 1];
                    The_ChangePoint = true;
                }
            }
        }


        //变更选择物体
        if (The_ChangePoint)
        {
            // The nearest child is selected through its button handler only when it differs from
            // the last one, so small drags within one icon do nothing.
            Transform closestChild = FindClosestChild();
            if (closestChild != null && closestChild != closestChild_Load)
            {
                closestChild_Load = closestChild;
                if (closestChild.GetComponent<ShopPanel_LvUpIcon>() != null)
                {
                    closestChild.GetComponent<ShopPanel_LvUpIcon>().Cmd_ButtonDown_LvUp();
                }
            }
        }
    }

    // 拖动结束时的处理逻辑
    public void OnEndDrag(PointerEventData eventData)
    {
        // Shifts the whole container so that the nearest child lands exactly on CenterPos.
        Transform closestChild = FindClosestChild();
        if (closestChild != null)
        {
            Vector3 focusOffset = CenterPos.transform.position - closestChild.position;
            transform.position += focusOffset;
        }
    }
    /// <summary>
    /// After a rebuild, centres and selects the first child in hierarchy order, not the nearest
    /// one.
    /// </summary>
    public void Cmd_RefreshSelection()
    {
        Transform closestChild = null;
        childTransforms = new List<Transform>();
        foreach (Transform child in transform)
        {
            childTransforms.Add(child);
        }
        if (childTransforms.Count > 0)
        {
            closestChild = childTransforms[0];
        }
        if (closestChild != null)
        {
            closestChild_Load = closestChild;
            Vector3 focusOffset = CenterPos.transform.position - closestChild.position;
            transform.position += focusOffset;
            if (closestChild.GetComponent<ShopPanel_LvUpIcon>() != null)
            {
                closestChild.GetComponent<ShopPanel_LvUpIcon>().Cmd_ButtonDown_LvUp();
            }
        }
    }
    /// <summary>
    /// Centres the given child and selects it. When called from that child's own button, the
    /// selection already matches, so the handler returns at once.
    /// </summary>
    public void Cmd_ClickSelection(Transform ConfirmChild)
    {
        Transform closestChild = ConfirmChild;
        closestChild_Load = closestChild;
        Vector3 focusOffset = CenterPos.transform.position - closestChild.position;
        transform.position += focusOffset;
        if (closestChild.GetComponent<ShopPanel_LvUpIcon>() != null)
        {
            closestChild.GetComponent<ShopPanel_LvUpIcon>().Cmd_ButtonDown_LvUp();
        }
    }
    /// <summary>
    /// Compares world distances to CenterPos and keeps the first child on ties; returns null when
    /// there are no children.
    /// </summary>
    Transform FindClosestChild()
    {
        Transform closestChild = null;
        float closestDistance = float.MaxValue;
        foreach (Transform child in childTransforms)
        {
            float distance = Vector3.Distance(child.position, CenterPos.transform.position);
            if (distance < closestDistance)
            {
                closestDistance = distance;
                closestChild = child;
            }
        }
        return closestChild;
    }
}
