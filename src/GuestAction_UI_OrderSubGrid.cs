/***********************************
 * 组件功能：订单功能组件
***********************************/

using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds a count label for a sub-grid of the order bubble.
/// </summary>
public class GuestAction_UI_OrderSubGrid : MonoBehaviour
{
    public Text GridCount;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
