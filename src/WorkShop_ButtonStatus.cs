/*
 * Sets the workshop button's enabled state once at start from the manager's Open flag; a click
 * calls Cmd_ChangeWorkShopPanel with 1 when the panel exists.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 在预制体上的脚本，用来判断开始按钮状态以及拆分
/// </summary>

public class WorkShop_ButtonStatus : MonoBehaviour
{

    public Button button;
  

    // Start is called before the first frame update
    void Start()
    {
        // With no manager, both the button and this script are disabled, so the Open check is
        // skipped.
        if(WorkShop_Manager.Instance == null)
        {
            button.enabled = false;
            this.enabled = false;
            return;
        }
        if(WorkShop_Manager.Instance.Open == true)
        {
            button.enabled = true;
        }
        else
        {
            button.enabled = false;
        }
    }


    /// <summary>
    /// 用于IN->可以参与升级
    /// </summary>
    public void Cmd_ButtonDown()
    {
        //传递现在选择的是哪个升级单位的信息
        if(WorkShow_Panel.Instance != null)
        {
            WorkShow_Panel.Instance.Cmd_ChangeWorkShopPanel(1);
        }
    }

    
}
