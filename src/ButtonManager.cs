/*
 * Builds five UI panels (shop, pictorial, menu, skin, decoration) once at startup, each under its
 * own parent and hidden, and afterwards only shows or hides them on button presses. Each
 * Cmd_ButtonDown_X method flips one panel's active state. Cmd_ButtonDown_PanelActive is the entry
 * point that closes every other open panel, resets their button animators and then toggles the
 * requested one, so when only it is used at most one panel is open. UICreating is shared state
 * that makes Cmd_ButtonDown_PanelActive ignore presses while set. PanelEnterAnimatorList is
 * indexed in the fixed order shop 0, pictorial 1, menu 2, skin 3, decoration 4.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;
using UnityEngine.Rendering;

public class ButtonManager : MonoBehaviour
{
    #region 预制体
    [Header("预制体——————————————————————")]
    [Tooltip("商店模块元件")] public GameObject Shop_Prefab;
    [Tooltip("图鉴模块元件")] public GameObject Pictorial_Prefab;
    [Tooltip("菜单模块元件")] public GameObject Menu_Prefab;
    [Tooltip("时装模块元件")] public GameObject Skin_Prefab;
    [Tooltip("装扮模块元件")] public GameObject Decoration_Prefab;
    #endregion

    #region 加载元件
    [Header("实际加载的元件——————————————————")]
    [Tooltip("加载的商店模块")] public GameObject ShopUnit;
    [Tooltip("加载的图鉴模块")] public GameObject PictorialUnit;
    [Tooltip("加载的菜单模块")] public GameObject MenuUnit;
    [Tooltip("加载的时装模块")] public GameObject SkinUnit;
    [Tooltip("加载的装饰模块")] public GameObject DecorationUnit;
    #endregion

    #region 加载存储父级
    [Header("加载元件的存储位置————————————————")]
    [Tooltip("商店模块元件的存储父级")] public Transform UI_Grid_Shop;
    [Tooltip("图鉴模块元件的存储父级")] public Transform UI_Grid_Pictorial;
    [Tooltip("菜单模块元件的存储父级")] public Transform UI_Grid_Menu;
    [Tooltip("时装模块元件的存储父级")] public Transform UI_Grid_Skin;
    [Tooltip("装扮模块元件的存储父级")] public Transform UI_Grid_Decoration;
    #endregion

    #region 负责动画
    /// <summary>
    /// The animator list must hold at least five entries, one per panel button, in the index order
    /// shop, pictorial, menu, skin, decoration that Cmd_ButtonDown_PanelActive uses.
    /// </summary>
    [Header("按钮位置————————————————————")]
    [Tooltip("加载模块时对应的按钮动画")] public List<Animator> PanelEnterAnimatorList;
    #endregion

    /// <summary>
    /// While true, Cmd_ButtonDown_PanelActive returns at once. It is raised just before a closed
    /// panel is opened there and is cleared by that panel's own toggle method after SetActive(true)
    /// has run.
    /// </summary>
    [Tooltip("UI正在生成")] public bool UICreating;

    /// <summary>
    /// Instantiates each prefab under its parent, scales it to 95%, puts it at the parent's anchor
    /// and hides it, so every later button press only toggles existing objects instead of creating
    /// them.
    /// </summary>
    private void Awake()
    {
        #region 初始化UI
        ShopUnit = Instantiate(Shop_Prefab, UI_Grid_Shop.transform);
        ShopUnit.GetComponent<RectTransform>().localScale = new Vector3(0.95f, 0.95f, 0.95f);
        ShopUnit.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
        ShopUnit.SetActive(false);

        PictorialUnit = Instantiate(Pictorial_Prefab, UI_Grid_Pictorial.transform);
        PictorialUnit.GetComponent<RectTransform>().localScale = new Vector3(0.95f, 0.95f, 0.95f);
        PictorialUnit.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
        // The pictorial panel's first load runs here while the new instance is still active,
        // before it is hidden, and is skipped if FirstRefresh is already true.
        if (PictorialUnit.GetComponent<PictorialPanel>().FirstRefresh == false)
        {
            PictorialUnit.GetComponent<PictorialPanel>().Cmd_FirstLoad();
        }
        PictorialUnit.SetActive(false);

        MenuUnit = Instantiate(Menu_Prefab, UI_Grid_Menu.transform);
        MenuUnit.GetComponent<RectTransform>().localScale = new Vector3(0.95f, 0.95f, 0.95f);
        MenuUnit.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
        MenuUnit.SetActive(false);

        SkinUnit = Instantiate(Skin_Prefab, UI_Grid_Skin.transform);
        SkinUnit.GetComponent<RectTransform>().localScale = new Vector3(0.95f, 0.95f, 0.95f);
        SkinUnit.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
        // ActiveCreating is switched on before the skin panel is hidden, so the flag is already
        // set the first time the panel is shown.
        if (SkinUnit.GetComponent<GuestCloth_Panel>().ActiveCreating == false)
        {
            SkinUnit.GetComponent<GuestCloth_Panel>().ActiveCreating = true;
        }
        SkinUnit.SetActive(false);

        DecorationUnit = Instantiate(Decoration_Prefab, UI_Grid_Decoration.transform);
        DecorationUnit.GetComponent<RectTransform>().localScale = new Vector3(0.95f, 0.95f, 0.95f);
        DecorationUnit.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
        DecorationUnit.SetActive(false);
        #endregion

    }

    /// <summary>
    /// Toggles the shop panel. refreshDelay is set to 2 before SetActive(true), so the value is in
    /// place before the panel becomes active; clearing UICreating after activation ends the lock
    /// raised by Cmd_ButtonDown_PanelActive.
    /// </summary>
    public void Cmd_ButtonDown_Shop()
    {
        #region 加载商店界面
        if (ShopUnit.activeSelf == false)
        {
            //进行新手教程重置
            ShopUnit.GetComponent<ShopPanel>().refreshDelay = 2;
            ShopUnit.SetActive(true);
            UICreating = false;
        }
        else
        {
            ShopUnit.SetActive(false);
        }
        #endregion
    }
    /// <summary>
    /// Same toggle as the shop one but with no extra setup: showing clears UICreating, hiding
    /// leaves it unchanged.
    /// </summary>
    public void Cmd_ButtonDown_Pictorial()
    {
        #region 加载商店界面
        if (PictorialUnit.activeSelf == false)
        {
            //进行新手教程重置
            PictorialUnit.SetActive(true);
            UICreating = false;
        }
        else
        {
            PictorialUnit.SetActive(false);
        }
        #endregion
    }

    /// <summary>
    /// Toggles the menu panel; like the other toggles it clears UICreating only when showing.
    /// </summary>
    public void Cmd_ButtonDown_Menu()
    {
        #region 加载菜单界面
        if (MenuUnit.activeSelf == false)
        {
            MenuUnit.SetActive(true);
            UICreating = false;
        }
        else
        {
            MenuUnit.SetActive(false);
        }
        #endregion
    }
    public void Cmd_ButtonDown_Skin()
    {
        #region 加载时装界面
        if (SkinUnit.activeSelf == false)
        {
            SkinUnit.SetActive(true);
            UICreating = false;
        }
        else
        {
            SkinUnit.SetActive(false);
        }
        #endregion
    }
    public void Cmd_ButtonDown_Decoration()
    {
        #region 加载装扮界面
        if (DecorationUnit.activeSelf == false)
        {
            DecorationUnit.SetActive(true);
            UICreating = false;
        }
        else
        {
            DecorationUnit.SetActive(false);
        }
        #endregion
    }
    /// <summary>
    /// Type picks the panel: -1 closes all, 0 to 4 open one, and any other value does nothing
    /// because the switch has no default. Pressing the number of a panel that is already open
    /// closes it: the other panels are closed, the target's animator gets the non-open state, and
    /// its toggle hides it.
    /// </summary>
    public void Cmd_ButtonDown_PanelActive(int Type)
    {
        #region 加载界面
        if(UICreating == true)
        {
            return;
        }

        switch (Type)
        {
            // Only panels that are open are toggled, because the toggles flip state and calling
            // one on a closed panel would open it instead.
            case -1:
                #region 收纳状态
                //加载商店
                if (ShopUnit.activeSelf == true){Cmd_ButtonDown_Shop();}
                // All five button animators return to the same non-open state, whether or not
                // their panel was open.
                PanelEnterAnimatorList[0].Play("商店按钮_默认");
                //加载图鉴
                if(PictorialUnit.activeSelf == true){Cmd_ButtonDown_Pictorial();}
                PanelEnterAnimatorList[1].Play("商店按钮_默认");
                //加载菜单
                if (MenuUnit.activeSelf == true){Cmd_ButtonDown_Menu();}
                PanelEnterAnimatorList[2].Play("商店按钮_默认");
                //加载时装
                if(SkinUnit.activeSelf == true){Cmd_ButtonDown_Skin();}
                PanelEnterAnimatorList[3].Play("商店按钮_默认");
                //加载装饰
                if(DecorationUnit.activeSelf == true){Cmd_ButtonDown_Decoration();}
                PanelEnterAnimatorList[4].Play("商店按钮_默认");
                #endregion

                break;
            // The four other panels are closed first and their animators reset, then the shop's
            // own state decides which animation plays.
            case 0:
                #region 加载商店
                //加载图鉴
                if (PictorialUnit.activeSelf == true){Cmd_ButtonDown_Pictorial();}
                PanelEnterAnimatorList[1].Play("商店按钮_默认");
                //加载菜单
                if (MenuUnit.activeSelf == true){Cmd_ButtonDown_Menu();}
                PanelEnterAnimatorList[2].Play("商店按钮_默认");
                //加载时装
                if (SkinUnit.activeSelf == true){Cmd_ButtonDown_Skin();}
                PanelEnterAnimatorList[3].Play("商店按钮_默认");
                //加载装饰
                if (DecorationUnit.activeSelf == true){Cmd_ButtonDown_Decoration();}
                PanelEnterAnimatorList[4].Play("商店按钮_默认");

                //激活当前
                if (ShopUnit.activeSelf == false){
                    // The check runs before the toggle, so a closed shop means this press opens
                    // it. UICreating is raised first, so it is true while SetActive(true) runs
                    // inside Cmd_ButtonDown_Shop, which then clears it.
                    UICreating = true;
                    PanelEnterAnimatorList[0].Play("商店按钮_选中");}
                else{PanelEnterAnimatorList[0].Play("商店按钮_默认");}
                // Called in both branches: it opens the shop if it was closed and closes it if it
                // was open.
                Cmd_ButtonDown_Shop();
                #endregion
                break;
            // Cases 1 to 4 repeat the pattern of case 0 for their own panel: close the other four,
            // reset their animators, then raise UICreating and play the open state only if the
            // target was closed, and toggle it.
            case 1:
                #region 加载图鉴
                //加载商店
                if (ShopUnit.activeSelf == true){Cmd_ButtonDown_Shop();}
                PanelEnterAnimatorList[0].Play("商店按钮_默认");
                //加载菜单
                if (MenuUnit.activeSelf == true){Cmd_ButtonDown_Menu();}
                PanelEnterAnimatorList[2].Play("商店按钮_默认");
                //加载时装
                if (SkinUnit.activeSelf == true){Cmd_ButtonDown_Skin();}
                PanelEnterAnimatorList[3].Play("商店按钮_默认");
                //加载装饰
                if (DecorationUnit.activeSelf == true){Cmd_ButtonDown_Decoration();}
                PanelEnterAnimatorList[4].Play("商店按钮_默认");

                //激活当前
                if (PictorialUnit.activeSelf == false)
                {
                    UICreating = true; 
                    PanelEnterAnimatorList[1].Play("商店按钮_选中");
                }
                else{PanelEnterAnimatorList[1].Play("商店按钮_默认");}
                Cmd_ButtonDown_Pictorial();
                #endregion
                break;
            case 2:
                #region 加载菜单
                //加载商店
                if (ShopUnit.activeSelf == true){Cmd_ButtonDown_Shop();}
                PanelEnterAnimatorList[0].Play("商店按钮_默认");
                //加载图鉴
                if(PictorialUnit.activeSelf == true){ Cmd_ButtonDown_Pictorial();}
                PanelEnterAnimatorList[1].Play("商店按钮_默认");
                //加载时装
                if (SkinUnit.activeSelf == true){Cmd_ButtonDown_Skin();}
                PanelEnterAnimatorList[3].Play("商店按钮_默认");
                //加载装饰
                if (DecorationUnit.activeSelf == true){Cmd_ButtonDown_Decoration();}
                PanelEnterAnimatorList[4].Play("商店按钮_默认");

                //激活当前
                if (MenuUnit.activeSelf == false)
                {
                    UICreating = true;
                    PanelEnterAnimatorList[2].Play("商店按钮_选中");
                }
                else{PanelEnterAnimatorList[2].Play("商店按钮_默认");}
                Cmd_ButtonDown_Menu();
                #endregion
                break;
            case 3:
                #region 加载时装
                //加载商店
                if (ShopUnit.activeSelf == true){Cmd_ButtonDown_Shop();}
                PanelEnterAnimatorList[0].Play("商店按钮_默认");
                //加载图鉴
                if (PictorialUnit.activeSelf == true){Cmd_ButtonDown_Pictorial();}
                PanelEnterAnimatorList[1].Play("商店按钮_默认");
                //加载菜单
                if (MenuUnit.activeSelf == true){Cmd_ButtonDown_Menu();}
                PanelEnterAnimatorList[2].Play("商店按钮_默认");
                //加载装饰
                if (DecorationUnit.activeSelf == true){Cmd_ButtonDown_Decoration();}
                PanelEnterAnimatorList[4].Play("商店按钮_默认");

                //激活当前
                if (SkinUnit.activeSelf == false)
                {
                    UICreating = true;
                    PanelEnterAnimatorList[3].Play("商店按钮_选中");
                }
                else{PanelEnterAnimatorList[3].Play("商店按钮_默认");}
                Cmd_ButtonDown_Skin();
                #endregion
                break;
            case 4:
                #region 加载装扮界面
                //加载商店
                if (ShopUnit.activeSelf == true){Cmd_ButtonDown_Shop();}
                PanelEnterAnimatorList[0].Play("商店按钮_默认");
                //加载图鉴
                if (PictorialUnit.activeSelf == true){Cmd_ButtonDown_Pictorial();}
                PanelEnterAnimatorList[1].Play("商店按钮_默认");
                //加载菜单
                if (MenuUnit.activeSelf == true){Cmd_ButtonDown_Menu();}
                PanelEnterAnimatorList[2].Play("商店按钮_默认");
                //加载时装
                if (SkinUnit.activeSelf == true){Cmd_ButtonDown_Skin();}
                PanelEnterAnimatorList[3].Play("商店按钮_默认");

                //激活当前
                if (DecorationUnit.activeSelf == false)
                {
                    UICreating = true;
                    PanelEnterAnimatorList[4].Play("商店按钮_选中");
                }
                else{PanelEnterAnimatorList[4].Play("商店按钮_默认");}
                Cmd_ButtonDown_Decoration();
                #endregion
                break;
        }
        #endregion
    }
}
