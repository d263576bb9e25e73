/*
 * Drags the skill icon strip along one axis and snaps the nearest icon onto CenterPos, selecting
 * through PictorialPanel_SkillIcon. After Cmd_RefreshGrowInfo rebuilds the icons and sets
 * NeedRefresh, Update rebuilds the child list and snap points and centers the first icon.
 * Selecting that icon makes the panel reposition all icons. Dragging selects whichever icon comes
 * nearest CenterPos, and releasing shifts the strip to center that icon exactly.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class PictorialPanel_SkillSelectSlot : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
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
    /// Counts Update calls while a refresh is pending. The rebuild runs on the second call, after
    /// the icons destroyed by Cmd_RefreshGrowInfo have left the hierarchy.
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
      // Builds one point per icon plus one, starting half a gap past the first icon's anchored
      // coordinate. Ten icons with the first at x 0 and BetweenDis 150 give eleven points, 75
      // through 1575.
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
      // Collects the icons again so FindClosestChild works on the current ones during this drag.
      childTransforms = new List<Transform>();
      foreach (Transform a in this.transform)
      {
        childTransforms.Add(a);
      }
      if (MoveWay!=1)
      {
        // Pointer plus offset gives back the current position, so nothing moves when the drag
        // starts.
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
        // Only one axis follows the pointer; the other keeps the strip's current coordinate.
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
          // Takes the first snap point above the strip's coordinate that is not already NowPoint,
          // or else the last point. Either way Move becomes true, so with any icons the
          // nearest-icon check runs on each drag event.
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
        // closestChild_Load holds the last selected icon, so selection and the panel's
        // repositioning only happen when a different icon comes nearest.
        if (closestChild != null && closestChild != closestChild_Load)
        {
          closestChild_Load = closestChild;
          if (closestChild.GetComponent<PictorialPanel_SkillIcon>()!=null)
          {
            closestChild.GetComponent<PictorialPanel_SkillIcon>().Cmd_ButtonDown_selectSkill();
          }
          
        }
      }
      
    }

    // 当拖动结束时调用
    public void OnEndDrag(PointerEventData eventData)
    {
      
      // Moves the strip by the gap between CenterPos and the nearest icon so that icon lands
      // exactly on CenterPos; the selection was already made while dragging.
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
      // Always recenters on the first icon; an empty strip recenters on nothing.
      closestChild = childTransforms.Count > 0 ? childTransforms[0] : null;

      // Records, centers and selects the first icon, which also updates the skill name and
      // description texts through the panel.
      if (closestChild != null)
      {
        closestChild_Load = closestChild;
        Vector3 offset = CenterPos.transform.position - closestChild.position;
        this.transform.position += offset;
        if (closestChild.GetComponent<PictorialPanel_SkillIcon>()!=null)
        {
          closestChild.GetComponent<PictorialPanel_SkillIcon>().Cmd_ButtonDown_selectSkill();
        }
        
      }
    }

    //传入点击位置变更
    public void Cmd_ClickSelection(Transform ConfirmChild)
    {
      // ConfirmChild must not be null; it is centered and selected even if it is already current.
      Transform closestChild = ConfirmChild;

      closestChild_Load = closestChild;
      Vector3 offset = CenterPos.transform.position - closestChild.position;
      this.transform.position += offset;
      if (closestChild.GetComponent<PictorialPanel_SkillIcon>()!=null)
      {
        closestChild.GetComponent<PictorialPanel_SkillIcon>().Cmd_ButtonDown_selectSkill();
      }
  
    }

    // 查找距离此物体最近的子物体
    private Transform FindClosestChild()
    {
      // Measures world distance to CenterPos. The earlier icon wins a tie, and an empty list
      // returns null.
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
