using UnityEngine;

/// <summary>
/// 按钮交互类
/// </summary>
public class ButtonEvent : MonoBehaviour
{
    //交互数据
    [Tooltip("处于执行交互状态")]
    public bool Active;

    /// <summary>
    /// Read together with Active by the drag handlers before they react.
    /// </summary>
    [Tooltip("判断此按钮能否使用")]
    public bool AbleUse;//判断按钮能否使用

    [Tooltip("判断此按钮是否触发")]
    public EventUnit_Transport_Out OutEventUnit;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

}
