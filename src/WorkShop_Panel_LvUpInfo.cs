/*
 * Shows one upgrade entry: Start sets the icon and name, then syncs the entry's state with the
 * manager. The selected mark mirrors Manager.SelectLvUpInfo. A mask covers the entry under certain
 * manager modes. When a masked entry is currently marked, the select handler is called once more,
 * which updates the manager and refreshes the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class WorkShop_Panel_LvUpInfo : MonoBehaviour
{
    [Tooltip("引用升级项")]
    public WorkShop_Manager Manager ;
    [Tooltip("升级项面板")]
    public WorkShow_Panel Panel ;

    [Tooltip("对应的升级项信息")]
    public LvUpInfo CurrectLvUpInfo ;

    
    [Tooltip("图标")]
    public Image LvUp_Icon ;
    [Tooltip("名称")]
    public Text LvUp_Name ;
    [Tooltip("是否选中")]
    public Image LvUp_Select ;
    [Tooltip("遮罩元件")]
    public Image MaskUnit ;

    // Start is called before the first frame update
    void Start()
    {
        // 资源刷新刷新
        LvUp_Icon.sprite = CurrectLvUpInfo.Icon ; 
        LvUp_Name.text = CurrectLvUpInfo.Name ;
        MaskUnit.enabled = false ;

        Cmd_SelectConfirm();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void Cmd_ButtonDonw_Select() {
        // The manager handles the selection by IDNum, and the panel refresh always follows.
        Manager.Cmd_LvUpSelectionConfirm(CurrectLvUpInfo.IDNum);

        Panel.Cmd_RefreshLvUpInfo();
    }

    public void Cmd_SelectConfirm() {
        if (Manager.SelectLvUpInfo.Contains(CurrectLvUpInfo.IDNum)) {
            LvUp_Select.enabled = true ;
        } else {
            LvUp_Select.enabled = false ;
        }

        // Entries with UnlcokMap 1 are masked in mode 1, and a marked entry first goes through
        // Cmd_ButtonDonw_Select.
        if (Manager.NowSelectLvUpType == 1 && CurrectLvUpInfo.UnlcokMap == 1) {
            if (LvUp_Select.enabled) {
                Cmd_ButtonDonw_Select();
            }
            MaskUnit.enabled = true ;
        } else {
            MaskUnit.enabled = false ;
        }

        // IDs 45 to 47 then set the mask from NowSelectCookerType alone, overwriting the result
        // above. For example, with ID 45, mode 1, UnlcokMap 1 and cooker type 0, the mask ends
        // disabled.
        switch (CurrectLvUpInfo.IDNum) {
            case 45 :
                if (Manager.NowSelectCookerType == 1) {
                    if (LvUp_Select.enabled) {
                        Cmd_ButtonDonw_Select();
                    }
                    MaskUnit.enabled = true ;
                } else {
                    MaskUnit.enabled = false ;
                }
            break;

            case 46 :
                if (Manager.NowSelectCookerType == 1) {
                    if (LvUp_Select.enabled) {
                        Cmd_ButtonDonw_Select();
                    }
                    MaskUnit.enabled = true ;
                } else {
                    MaskUnit.enabled = false ;
                }
            break;

            case 47 :
                if (Manager.NowSelectCookerType == 1) {
                    if (LvUp_Select.enabled) {
                        Cmd_ButtonDonw_Select();
                    }
                    MaskUnit.enabled = true ;
                } else {
                    MaskUnit.enabled = false ;
                }
            break;
        }
    }
}
