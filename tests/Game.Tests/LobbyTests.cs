// The map scene's lobby: ButtonManager opens one of its five panels from their prefabs.
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class LobbyTests : HostTest
{
    /// <summary>
    /// Builds a panel prefab with a component of type T switched off, so opening the panel
    /// exercises only ButtonManager and not the panel's own update.
    /// </summary>
    static GameObject Panel<T>(string name) where T : Behaviour
    {
        GameObject prefab = Engine.Prefab(name);
        prefab.AddComponent<T>().enabled = false; // the panel's own job is tested on its own
        return prefab;
    }

    [Fact]
    public void PanelButtonOpensItsPanelUnderItsGridAndClosesTheOthers()
    {
        GameObject lobby = Obj("Lobby");
        // The lobby stays inactive while its inspector fields are filled; activating it below runs
        // ButtonManager's startup with every prefab, grid and animator already in place.
        lobby.SetActive(false);
        ButtonManager buttons = lobby.AddComponent<ButtonManager>();
        buttons.Shop_Prefab = Panel<ShopPanel>("商店");
        buttons.Pictorial_Prefab = Panel<PictorialPanel>("图鉴");
        // Set on the prefab itself before any unit is made from it.
        buttons.Pictorial_Prefab.GetComponent<PictorialPanel>().FirstRefresh = true;
        buttons.Menu_Prefab = Engine.Prefab("菜单");
        buttons.Skin_Prefab = Panel<GuestCloth_Panel>("时装");
        buttons.Decoration_Prefab = Engine.Prefab("装扮");
        buttons.UI_Grid_Shop = Obj("ShopGrid").transform;
        buttons.UI_Grid_Pictorial = Obj("PictorialGrid").transform;
        buttons.UI_Grid_Menu = Obj("MenuGrid").transform;
        buttons.UI_Grid_Skin = Obj("SkinGrid").transform;
        buttons.UI_Grid_Decoration = Obj("DecorationGrid").transform;
        buttons.PanelEnterAnimatorList = new List<Animator>();
        // One animator per panel button, indexed by the same number that
        // Cmd_ButtonDown_PanelActive takes: 0 is the shop and 3 the outfits.
        for (int i = 0; i < 5; i++) buttons.PanelEnterAnimatorList.Add(Add<Animator>("按钮" + i));
        lobby.SetActive(true);
        // After one frame ShopUnit already exists but is still inactive.
        Frames(1);

        Assert.False(buttons.ShopUnit.activeSelf);
        buttons.Cmd_ButtonDown_PanelActive(0);
        Assert.True(buttons.ShopUnit.activeSelf);
        Assert.Same(buttons.UI_Grid_Shop, buttons.ShopUnit.transform.parent);
        Assert.Equal(2, buttons.ShopUnit.GetComponent<ShopPanel>().refreshDelay);

        // Opening panel 3 must also close the shop that was open, and must ask the outfit panel to
        // create its units.
        buttons.Cmd_ButtonDown_PanelActive(3);
        Assert.True(buttons.SkinUnit.activeSelf);
        Assert.False(buttons.ShopUnit.activeSelf);
        Assert.True(buttons.SkinUnit.GetComponent<GuestCloth_Panel>().ActiveCreating);
        // The button's animator state is read a frame later, once the animator has advanced.
        Frames(1);
        Assert.True(buttons.PanelEnterAnimatorList[3].GetCurrentAnimatorStateInfo(0).IsName("商店按钮_选中"));
        Assert.Empty(Engine.Errors);
    }
}
