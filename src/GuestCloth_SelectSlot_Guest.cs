/*
 * Turns its children into a drag-scrolled strip that snaps to a center marker and selects the
 * guest icon nearest to it. Update rebuilds the child list and snap points on the second frame
 * after the child count changes or NeedRefresh is set, then centers on the first child. While
 * dragging, the container follows the pointer on one axis and NowPoint tracks the current snap
 * band. The GuestCloth_GuestIcon nearest CenterPos is selected only when it differs from
 * closestChild_Load. OnEndDrag shifts the container so that nearest child lies exactly on
 * CenterPos.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class GuestCloth_SelectSlot_Guest : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    // 容器
    [Tooltip("点击位置与物体中心的偏移")]
    private Vector3 offset;
    [Tooltip("此区域对应的中点")]
    public GameObject CenterPos;
    /// <summary>
    /// Snapshot of the direct children, refilled on rebuild and at drag start; FindClosestChild
    /// only looks at this list.
    /// </summary>
    public List<Transform> childTransforms = new List<Transform>();
    /// <summary>
    /// Child count at the last rebuild; a different live count schedules a new one.
    /// </summary>
    public int ChildCount_Local;
    /// <summary>
    /// Frames spent waiting on a pending rebuild; the rebuild runs on the second such frame.
    /// </summary>
    public int Wait;
    public int EditPart;
    public bool NeedRefresh;
    /// <summary>
    /// The last child selected, kept so that dragging within one child's range does not select it
    /// again every frame.
    /// </summary>
    public Transform closestChild_Load;

    // 获取点位
    [Tooltip("点位列表")]
    public List<float> PointList;
    [Tooltip("间隔距离")]
    public float BetweenDis;
    [Tooltip("当前坐标范围")]
    public float NowPoint;
    /// <summary>
    /// Any value other than 1 is treated as vertical.
    /// </summary>
    [Tooltip("移动方向，0为上下，1为左右")]
    public int MoveWay;

    void Start()
    {
        // Starting at 0 means the first Update that finds children schedules a rebuild.
        ChildCount_Local = 0;
        PointList = new List<float>();
    }
    void Update()
    {
        // 只有在当前子物体数量和上一个存储的子物体数量不一样的时候，才刷新
        if (ChildCount_Local != transform.childCount|| NeedRefresh)
        {
            // Example: icons are created in frame N, so Wait becomes 1; in frame N+1 it reaches 2
            // and the rebuild runs, after the frame-N Destroy calls have taken effect.
            Wait += 1;
            if(Wait >= 2)
            {
                Wait = 0;
                childTransforms = new List<Transform>();
                foreach (Transform child in transform)
                {
                    childTransforms.Add(child);
                }

                // 获取描点数量
                Cmd_RecountRange();
                // Snap points are counted before the container is moved. ChildCount_Local and
                // NeedRefresh are updated last so the same rebuild does not repeat.
                Cmd_RefreshSelection();
                ChildCount_Local = transform.childCount;
                NeedRefresh = false;
            }
        }
    }

    // 统计描点数量
    public void Cmd_RecountRange()
    {
        // Builds child count + 1 points, BetweenDis apart, starting half a spacing past the first
        // child's anchored coordinate on the moving axis. Example: first child at y 0, BetweenDis
        // 100 and three children give 50, 150, 250, 350. With no children the list stays empty.
        PointList.Clear();
        float TheFloat = 0;
        if(childTransforms.Count > 0)
        {
            if (MoveWay != 1)
            {
                TheFloat = childTransforms[0].GetComponent<RectTransform>().anchoredPosition.y + BetweenDis / 2;
            }
            else
            {
                TheFloat = childTransforms[0].GetComponent<RectTransform>().anchoredPosition.x + BetweenDis / 2;
            }
            for (int i = 0; i <= childTransforms.Count; i++)
            {
                PointList.Add(TheFloat);
                TheFloat += BetweenDis;
            }
        }
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        // Refreshed here so a drag uses the current children even if no rebuild has run yet.
        childTransforms = new List<Transform>();
        foreach (Transform child in transform)
        {
            childTransforms.Add(child);
        }
        // 区分移动方向
        if (MoveWay != 1)
        {
            Vector3 worldPosition = new Vector3(transform.position.x, eventData.position.y, 0);
            // offset records the gap between container and pointer on the moving axis, with the
            // cross-axis part zero. The drag keeps that gap instead of jumping the container to
            // the pointer.
            offset = transform.position - worldPosition;
            Vector3 targetPosition = worldPosition + offset;
            transform.position = targetPosition;
        }
        else
        {
            Vector3 worldPosition = new Vector3(eventData.position.x, transform.position.y, 0);
            offset = transform.position - worldPosition;
            Vector3 targetPosition = worldPosition + offset;
            transform.position = targetPosition;
        }
    }

    public void OnDrag(PointerEventData eventData)
    {
        // 区分移动方向
        if (MoveWay != 1)
        {
            // Only the moving axis follows the pointer; the other axis keeps its current value.
            Vector3 worldPosition = new Vector3(transform.position.x, eventData.position.y, 0) + offset;
            transform.position = worldPosition;
        }
        else
        {
            Vector3 worldPosition = new Vector3(eventData.position.x, transform.position.y, 0) + offset;
            transform.position = worldPosition;
        }

        bool NeedChange = false;
        // 刷新选中范围
        if (childTransforms.Count > 0)
        {
            if (MoveWay != 1)
            {
                bool Confirm = true;
                // Takes the first point greater than the position that is not already NowPoint, or
                // the last point if none qualifies. Example with points 50, 150, 250, 350,
                // NowPoint 50 and position 120: 50 fails, 150 passes, so NowPoint becomes 150.
                for (int i = 0; i < PointList.Count; i++)
                {
                    if (transform.position.y < PointList[i]&& NowPoint != PointList[i])
                    {
                        NowPoint = PointList[i];
                        NeedChange = true;
                        Confirm = false;
                        break;
                    }
                }
                if (Confirm)
                {
                    NowPoint = PointList[PointList.Count - 1];
                    NeedChange = true;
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
                        NeedChange = true;
                        Confirm = false;
                        break;
                    }
                }
                if (Confirm)
                {
                    NowPoint = PointList[PointList.Count - 1];
                    NeedChange = true;
                }
            }
        }

        // 选中范围改变，刷新选中的顾客
        if (NeedChange)
        {
            // A selection fires only when the nearest child changes.
            Transform closestChild = FindClosestChild();

            if (closestChild != null && closestChild != closestChild_Load)
            {
                closestChild_Load = closestChild;
                // 在拖拽的过程中，触发选中方法
                if(closestChild.GetComponent<GuestCloth_GuestIcon>() != null)
                {
                    closestChild.GetComponent<GuestCloth_GuestIcon>().Cmd_ButtonDown_SelectGuest();
                }
            }
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        // 结束拖动时，找到离注册对象位置最近的子物体，移动到注册对象的位置
        Transform closestChild = FindClosestChild();

        // Only moves the container; selecting happens in OnDrag.
        if (closestChild != null)
        {
            // Example: CenterPos at (0, 0) and the nearest child at (0, 40) give an offset of (0,
            // -40), which moves the whole strip down so the child sits on the center.
            Vector3 targetPosition = CenterPos.transform.position; // 注册对象的位置
            Vector3 offset = targetPosition - closestChild.position; // 计算偏移量

            // 移动该区域，直到即将选中的UI和中点完全重合
            transform.position += offset;
        }
    }

    // 刷新选中界面，定位到第一个顾客的位置
    public void Cmd_RefreshSelection()
    {
        // Adds the current children to childTransforms, then centers on and selects the first
        // entry of that list.
        Transform closestChild = null;
        foreach (Transform child in transform)
        {
            childTransforms.Add(child);
        }

        closestChild = childTransforms.Count > 0 ? childTransforms[0] : null;

        if (closestChild != null)
        {
            closestChild_Load = closestChild;
            Vector3 targetPosition = CenterPos.transform.position; // 注册对象的位置
            Vector3 offset = targetPosition - closestChild.position; // 计算偏移量

            // 移动该区域，直到即将选中的UI和中点完全重合
            transform.position += offset;

            // 在刷新的过程中，触发选中方法
            if (closestChild.GetComponent<GuestCloth_GuestIcon>() != null)
            {
                closestChild.GetComponent<GuestCloth_GuestIcon>().Cmd_ButtonDown_SelectGuest();
            }
        }
    }

    // 外部调用，确认定位到位置
    public void Cmd_ClickSelection(Transform ConfirmChild)
    {
        // ConfirmChild must be non-null. It is stored in closestChild_Load before centering, so
        // the next drag does not select it again straight away.
        Transform closestChild = ConfirmChild;
        closestChild_Load = closestChild;
        Vector3 targetPosition = CenterPos.transform.position; // 注册对象的位置
        Vector3 offset = targetPosition - closestChild.position; // 计算偏移量

        // 移动该区域，直到即将选中的UI和中点完全重合
        transform.position += offset;

        // 在刷新的过程中，触发选中方法
        if (closestChild.GetComponent<GuestCloth_GuestIcon>() != null)
        {
            closestChild.GetComponent<GuestCloth_GuestIcon>().Cmd_ButtonDown_SelectGuest();
        }
    }

    /// <summary>
    /// Does a linear scan by world distance to CenterPos. The strict comparison keeps the earlier
    /// child on ties, and an empty list returns null.
    /// </summary>
    private Transform FindClosestChild()
    {
        // 寻找最近的子物体，并返回该物体
        Transform closest = null;
        float closestDistance = float.MaxValue;

        foreach (Transform child in childTransforms)
        {
            float distance = Vector3.Distance(child.position, CenterPos.transform.position);

            if (distance < closestDistance)
            {
                closestDistance = distance;
                closest = child;
            }
        }

        return closest;
    }
}
