/***********************************
 * 组件功能：挂载至顾客活动区域对应的UI图层，控制相关的气泡弹出。
***********************************/

using UnityEngine;
using UnityEngine.UI;

public class GuestAction_Pop : MonoBehaviour
{
    [Tooltip("引用的角色逻辑")]
    public GuestAction Action;
    public Image Icon;
    public int CurrectPhace;

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // The icon is re-enabled or hidden on every frame, so it is shown only while the guest is
        // in phase CurrectPhace and TopLineActive is set.
        if (Action.GuestPhase == CurrectPhace && Action.TopLineActive)
        {
            Icon.enabled = true;
        }
        else
        {
            Icon.enabled = false;
        }
    }
}
