using UnityEngine;
using UnityEngine.UIElements;

/// <summary>
/// Lights Icon while the watched button's Active value equals CompareType.
/// </summary>
public class UI_ChangeSide_ButtonConnect : MonoBehaviour
{
    [Tooltip("监测的按钮脚本")]
    public EventUnit_Transport_Out CurrectButton;
    [Tooltip("按钮脚本的激活状态为(True/false)时，使对应的美术元件亮起")]
    public bool CompareType;
    [Tooltip("对应的美术图标")]
    public MonoBehaviour Icon;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if(CurrectButton.Active == CompareType)
        {
            Icon.enabled = true;
        }
        else
        {
            Icon.enabled = false;
        }   
    }
}
