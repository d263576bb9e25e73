/*
 * Each frame, points the linked icon's FollowPoint at the Grid child with index Count, once the
 * Grid has more than Count children.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


//切换选中时，切换跟随的图标的跟随目标
public class UI_IconCountChangeShow_ChangefollowPoint : MonoBehaviour
{
    public UI_IconCountChangeShow CurrectScript;
    public Transform Grid;
    public int Count;
    void Update()
    {
        if (Grid.childCount> Count)
        {
            CurrectScript.FollowPoint = Grid.GetChild(Count).gameObject;

        }
    }
}
