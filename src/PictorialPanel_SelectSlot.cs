/*
 * Makes the guest strip draggable along one axis and snaps it so that a child sits on CenterPos.
 * Update rebuilds the child list, snap points and selection whenever the child count changes or
 * NeedRefresh is set, then centers the first child. While dragging, the child nearest CenterPos is
 * selected through its PictorialPanel_GuestIcon, and releasing shifts the strip to center that
 * child exactly.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class PictorialPanel_SelectSlot : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    /// <summary>
    /// Gap between pointer and strip, taken at drag start, so the strip keeps its grip point
    /// instead of jumping to the pointer.
    /// </summary>
    [Tooltip("点击位置与物体中心的偏移")] private Vector3 offset;
    [Tooltip("此区域对应的中点")] public GameObject CenterPos;
    public List<Transform> childTransforms = new List<Transform>();
    public int ChildCount_Local;
    /// <summary>
    /// Counts Update calls while a refresh is pending. The rebuild runs on the second call, by
    /// which time children removed with Destroy have left the hierarchy.
    /// </summary>
    public int Wait;
    public int EditPart;
    public bool NeedRefresh;
    public Transform closestChild_Load;
    [Tooltip("点位列表")] public List<float> PointList;
    [Tooltip("间隔距离")] public float BetweenDis;
    [Tooltip("当前坐标范围")] public float NowPoint;
    /// <summary>
    /// Any value other than 1 moves on the y axis.
    /// </summary>
    [Tooltip("移动方向，0为上下，1为左右")] public int MoveWay;

    void Start()
    {
      ChildCount_Local = 0;
      PointList = new List<float>();
    }

    void Update()
    {
      if (ChildCount_Local!=this.transform.childCount||NeedRefresh)
      {
        Wait+=1;
        if (Wait>=2)
        {
          Wait = 0;
          childTransforms = new List<Transform>();
          foreach (Transform a in this.transform)
          {
            childTransforms.Add(a);
          }
          Cmd_RecountRange();
          Cmd_RefreshSelection();
          ChildCount_Local = this.transform.childCount;
          NeedRefresh = false;
        }
      }
    }

    //计算滑动范围
    public void Cmd_RecountRange()
    {
      // Builds one more point than there are children, starting half a gap past the first child's
      // anchored coordinate. A first child at 0, BetweenDis 200 and three children give 100, 300,
      // 500 and 700. With no children the list stays empty.
      PointList.Clear();
      float Range = 0;
      if (childTransforms.Count>0)
      {
        if (MoveWay!=1)
        {
          Range = childTransforms[0].GetComponent<RectTransform> ().anchoredPosition.y+BetweenDis/2;
        }
        else
        {
          Range = childTransforms[0].GetComponent<RectTransform> ().anchoredPosition.x+BetweenDis/2;
        }


        for (int i=0;i<=childTransforms.Count;i++)
        {
          PointList.Add(Range);
          Range +=BetweenDis;
        }
      }
    }
    // 当拖动开始时调用
    public void OnBeginDrag(PointerEventData eventData)
    {
      // Collects the children again so that FindClosestChild works on the current children during
      // this drag.
      childTransforms = new List<Transform>();
      foreach (Transform a in this.transform)
      {
        childTransforms.Add(a);
      }
      if (MoveWay!=1)
      {
        // Pointer plus offset gives back the current position, so the strip does not move when the
        // drag starts.
        Vector3 pointerWorldPosition = new Vector3(this.transform.position.x, eventData.position.y, 0);
        offset = this.transform.position - pointerWorldPosition;
        Vector3 newPosition = pointerWorldPosition + offset;
        this.transform.position = newPosition;
      }
      else
      {
        Vector3 pointerWorldPosition = new Vector3(eventData.position.x,this.transform.position.y, 0);
        offset = this.transform.position - pointerWorldPosition;
        Vector3 newPosition = pointerWorldPosition + offset;
        this.transform.position = newPosition;
      }

    }

    // 拖动过程中调用
    public void OnDrag(PointerEventData eventData)
    {
      if (MoveWay!=1)
      {
        // The strip follows the pointer on one axis only, keeping the offset taken at drag start.
        Vector3 newPosition = new Vector3(this.transform.position.x, eventData.position.y, 0) + offset;
        this.transform.position = newPosition;
      }
      else
      {
        Vector3 newPosition = new Vector3(eventData.position.x, this.transform.position.y , 0) + offset;
        this.transform.position = newPosition;
      }
      bool Move = false;

      if (childTransforms.Count>0)
      {
        if (MoveWay!=1)
        {
          bool WhetherTheSame = true;
          // Picks the first snap point above the strip's coordinate that differs from NowPoint; if
          // there is none, NowPoint becomes the last point. Both outcomes set Move, so with any
          // children the nearest-child check runs on every drag event.
          for (int i=0;i<PointList.Count;i++)
          {
            if (this.transform.position.y<PointList[i]&&NowPoint!=PointList[i])
            {
              NowPoint =PointList[i];
              Move = true;
              WhetherTheSame = false;
              break;
            }
          }
          if (WhetherTheSame)
          {
            NowPoint =PointList[PointList.Count-1];
            Move = true;
          }
        }
        else
        {
          bool WhetherTheSame = true;
          for (int i=0;i<PointList.Count;i++)
          {
            if (this.transform.position.x<PointList[i]&&NowPoint!=PointList[i])
            {
              NowPoint =PointList[i];
              Move = true;
              WhetherTheSame = false;
              break;
            }
          }
          if (WhetherTheSame)
          {
            NowPoint =PointList[PointList.Count-1];
            Move = true;
          }
        }
      }

      if (Move)
      {
        Transform closestChild = FindClosestChild();
        // closestChild_Load holds the last selected child, so a guest is only reselected when a
        // different child comes nearest.
        if (closestChild != null && closestChild != closestChild_Load)
        {
          closestChild_Load = closestChild;
          if (closestChild.GetComponent<PictorialPanel_GuestIcon>()!=null)
          {
            closestChild.GetComponent<PictorialPanel_GuestIcon>().Cmd_ButtonDown_Select();
          }
          
        }
      }
      
    }

    // 当拖动结束时调用
    public void OnEndDrag(PointerEventData eventData)
    {
      
      // Shifts the whole strip by the gap between CenterPos and the nearest child, which lands
      // that child on CenterPos; the selection already happened during the drag.
      Transform closestChild = FindClosestChild();
      if (closestChild != null)
      {
        Vector3 offset = CenterPos.transform.position - closestChild.position;
        this.transform.position += offset;

      }
          
    }
    //刷新当前选择
    public void Cmd_RefreshSelection()
    {
      Transform closestChild = null;
      foreach (Transform a in this.transform)
        {
          childTransforms.Add(a);
        }
      // Always recenters on the first child when the strip is not empty.
      if (childTransforms.Count>0) closestChild = childTransforms[0];

      // Records the child as current so the next drag does not reselect it, then centers and
      // selects it, which makes the panel rebuild the skill icons.
      if (closestChild != null)
      {
        closestChild_Load = closestChild;
        Vector3 offset = CenterPos.transform.position - closestChild.position;
        this.transform.position += offset;
        if (closestChild.GetComponent<PictorialPanel_GuestIcon>()!=null)
        {
          closestChild.GetComponent<PictorialPanel_GuestIcon>().Cmd_ButtonDown_Select();
        }
        
      }
    }

    //传入点击位置变更
    public void Cmd_ClickSelection(Transform ConfirmChild)
    {
      // ConfirmChild must not be null; it is centered and selected even if it is already the
      // current child.
      Transform closestChild = ConfirmChild;

      closestChild_Load = closestChild;
      Vector3 offset = CenterPos.transform.position - closestChild.position;
      this.transform.position += offset;
      if (closestChild.GetComponent<PictorialPanel_GuestIcon>()!=null)
      {
        closestChild.GetComponent<PictorialPanel_GuestIcon>().Cmd_ButtonDown_Select();
      }
  
    }

    // 查找距离此物体最近的子物体
    private Transform FindClosestChild()
    {
      // Compares world distances to CenterPos. On a tie the earlier child in the list wins, and an
      // empty list returns null.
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
