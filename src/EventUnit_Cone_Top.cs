using UnityEngine;
using UnityEngine.UI;

public class EventUnit_Cone_Top : MonoBehaviour
{
    public GameObject ConeGrid;
    public Image ConeTop;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (ConeGrid.transform.childCount > 0)
        {
            //路由格容纳了一个活动，将顶部显示出来
            ConeTop.enabled = true;
            // Follows the first child only. Any other children in the grid are ignored.
            transform.position = ConeGrid.transform.GetChild(0).position;
        }
        else
        {
            ConeTop.enabled = false;
        }
    }
}
