// The lobby's panels (shop, decorations, collection, outfits, menu, lottery, gift codes) and the level's pause, sound
// and quit, each through the game's own classes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Spine;
using Spine.Unity;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class PanelsTests : HostTest
{
    // ---- building scene objects as an inspector holds them

    /// <summary>Gives each unset engine reference of a component (GameObject, Text, Image, Animator, ...) a child object
    /// of its own, and colour and sprite lists a few entries, as a prefab's inspector would.</summary>
    static void Wire(Component c)
    {
        // Only public instance fields are looked at, and only unset or empty ones are filled.
        // Values the Scene or PrefabOf setter gave first are kept.
        foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            Type t = f.FieldType;
            object v = f.GetValue(c);
            if (t == typeof(GameObject) && (GameObject)v == null) f.SetValue(c, Obj(f.Name, c.transform));
            else if (typeof(Component).IsAssignableFrom(t) && t.Assembly != typeof(ShopPanel).Assembly && (Component)v == null)
                f.SetValue(c, typeof(Transform).IsAssignableFrom(t) ? Obj(f.Name, c.transform).transform : Obj(f.Name, c.transform).AddComponent(t));
            else if (t == typeof(List<Color>) && ((List<Color>)v).Count == 0)
                f.SetValue(c, new List<Color> { Color.white, new Color(0, 0, 0, 1), new Color(1, 0, 0, 1), new Color(0, 1, 0, 1) });
            else if (t == typeof(List<Sprite>) && ((List<Sprite>)v).Count == 0) f.SetValue(c, new List<Sprite> { new Sprite(), new Sprite(), new Sprite() });
            else if (t == typeof(Sprite[]) && ((Sprite[])v).Length == 0) f.SetValue(c, new[] { new Sprite(), new Sprite() });
            else if (t == typeof(Color[]) && ((Color[])v).Length == 0) f.SetValue(c, new[] { Color.white, new Color(0, 0, 0, 1) });
        }
    }

    /// <summary>A scene object: inactive, the component added, fields set and wired, then activated so Awake runs.</summary>
    static T Scene<T>(Action<T> set = null, Transform parent = null) where T : Component
    {
        GameObject go = Obj(typeof(T).Name, parent);
        go.SetActive(false);
        T c = go.AddComponent<T>();
        set?.Invoke(c);
        Wire(c);
        go.SetActive(true);
        return c;
    }

    static GameObject PrefabOf<T>(Action<T> set = null) where T : Component
    {
        // Never activated here, so none of its startup runs. It is only a template for the game to
        // copy.
        T c = Engine.Prefab(typeof(T).Name).AddComponent<T>();
        set?.Invoke(c);
        Wire(c);
        return c.gameObject;
    }

    /// <summary>
    /// Two characters, A at index 0 and B at index 1, each with a growth entry of the same type,
    /// and three meal slots. Upgrades built by Up are of type A, so their experience goes to
    /// CharacterInfoList[0].
    /// </summary>
    static QuestData_Calculator Calculator(int coin) => Scene<QuestData_Calculator>(q =>
    {
        q.Coin = coin;
        q.MealIDList = new int[3];
        q.CharacterInfoList.Add(new LvUpCharacterInfo { Type = "A" });
        q.CharacterInfoList.Add(new LvUpCharacterInfo { Type = "B" });
        q.GrowLvUpInfoList.Add(new GrowLvUpInfo { Type = "A", NameLvInfoList = new List<NameLvInfo>(), PremiseLvUpInfo = new List<string>() });
        q.GrowLvUpInfoList.Add(new GrowLvUpInfo { Type = "B", NameLvInfoList = new List<NameLvInfo>(), PremiseLvUpInfo = new List<string>() });
    });

    /// <summary>
    /// The ID doubles as the name. map is the upgrade's unlock map, and premise lists the IDs of
    /// the upgrades it needs first.
    /// </summary>
    static LvUpInfo Up(string id, int cost, int maxLv, int map = 0, params string[] premise) => new LvUpInfo
    {
        ID = id, Name = id, Type = "A", Cost_Base = cost, MaxLv = maxLv, UnlcokMap = map,
        NameLvInfoList = new List<NameLvInfo>(), PremiseLvUpInfo = premise.ToList()
    };

    /// <summary>
    /// Tests match JSON fragments such as "Coin": 600 in this text, so they depend on the spacing
    /// the game's writer uses.
    /// </summary>
    static string Save(string file) => File.ReadAllText(Path.Combine(Application.persistentDataPath, "Save", file));

    // ---- shop

    ShopPanel Shop()
    {
        // Created ahead of the shop, so it exists when the shop starts.
        Scene<SoundEffectUnit>();
        ShopPanel_SelectSlot slot = Scene<ShopPanel_SelectSlot>();
        ShopPanel_LvUpIcon grow = Scene<ShopPanel_LvUpIcon>(i => i.GrowTypeLvUp = true);
        ShopPanel shop = Scene<ShopPanel>(s =>
        {
            s.UnitSpines.Add(new SpineInfo { SelectionID = "A", CurrectSpine = Obj("立绘A") });
            s.LvUp_Prefab = PrefabOf<ShopPanel_LvUpIcon>();
            // The slot object doubles as the grid: upgrade icons are made as its children, and the
            // tests find them there with GetComponentsInChildren.
            s.LvUp_Grid = slot.gameObject;
            s.SelectSlot = slot;
            s.GrowLvUpInfo = grow;
        });
        // Set only after the shop exists, because the icon is made first and Wire leaves
        // game-script references alone.
        grow.Manager = shop;
        // Starts hidden so the tests can see whether a confirmation opens it.
        shop.DoubleChackPanel.SetActive(false);
        Frames(3); // the slot settles and selects the first upgrade of the list
        return shop;
    }

    [Fact]
    public void ShopBuysALevelForItsDoublingPriceAndRefusesWhenCoinsAreShort()
    {
        QuestData_Calculator calc = Calculator(1000);
        // Base cost 400 with MaxLv -1, starting at level 0 against 1000 coins.
        LvUpInfo up = Up("u1", 400, -1);
        calc.LvUpInfoList.Add(up);
        ShopPanel shop = Shop();
        Assert.Same(up, shop.SelectingLvUpInfo);

        shop.Cmd_OpenSecondConfirm();
        Assert.Equal("要花费400升级u1吗？", shop.Confirm_Show.text);
        // The first level costs the base 400: 1000 − 400 leaves 600, the same 400 becomes type A's
        // experience, and the coins are saved at once.
        shop.Cmd_LvUpConfirm();
        Assert.Equal(600, calc.Coin);
        Assert.Equal(1, up.NowLv);
        Assert.Equal(400, calc.CharacterInfoList[0].NowExp);
        Assert.Contains("\"Coin\": 600", Save("ScoreInfo_F.json"));

        // The next level costs 800, more than is left: the button refuses, and a second press of the still open
        // confirmation buys nothing.
        Assert.False(shop.AbleLvUp);
        // The price doubles with the level: 400 × 2 = 800 at level 1, more than the 600 left.
        Assert.Equal("800", shop.NowValue_Show.text);
        shop.Cmd_LvUpConfirm();
        Assert.Equal(600, calc.Coin);
        Assert.Equal(1, up.NowLv);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void ShopRefusesAtMaxLevelWithoutItsPrerequisiteAndHidesUpgradesOfLockedMaps()
    {
        QuestData_Calculator calc = Calculator(100000);
        // Already at its MaxLv of 1, so it is full.
        LvUpInfo full = Up("full", 10, 1);
        full.NowLv = 1;
        LvUpInfo needs = Up("needs", 20, 3, 0, "base");
        LvUpInfo baseUp = Up("base", 30, 3);
        // Four upgrades are listed, but only three get icons.
        calc.LvUpInfoList.AddRange(new[] { full, needs, baseUp, Up("far", 5, 3, 1) });
        ShopPanel shop = Shop();
        var icons = shop.LvUp_Grid.GetComponentsInChildren<ShopPanel_LvUpIcon>();
        Assert.Equal(3, icons.Length); // "far" waits for map 1

        ShopPanel_LvUpIcon Icon(LvUpInfo u) => icons.Single(i => i.CurrectLvUpInfo == u);
        Icon(full).Cmd_ButtonDown_LvUp();
        Assert.Equal("已满级", shop.NowValue_Show.text);
        Icon(needs).Cmd_ButtonDown_LvUp();
        Assert.Equal("未解锁", shop.NowValue_Show.text);
        // While the upgrade with an unmet prerequisite is selected, the confirmation stays closed.
        shop.Cmd_OpenSecondConfirm();
        Assert.False(shop.DoubleChackPanel.activeSelf);

        // The prerequisite reaching level 1 unlocks "needs". Selecting the other icon and then
        // "needs" again makes the shop reassess it.
        baseUp.NowLv = 1;
        Icon(baseUp).Cmd_ButtonDown_LvUp();
        Icon(needs).Cmd_ButtonDown_LvUp();
        Assert.True(shop.AbleLvUp);
        Assert.Empty(Engine.Errors);
    }

    // ---- decorations

    [Fact]
    public void DecorationUnlocksWithCandyIsSavedAndEquippedThenALevelShowsIt()
    {
        Calculator(0);
        // The lamp costs 5 of CostType 0, paid from the 8 CandyCount given below. The flag costs
        // 10 of CostType 1, a currency the loot manager has none of.
        LootInfo_Decoration lamp = new LootInfo_Decoration { DecoName = "灯", DecoID = 7, CurrectPos = 1, CostType = 0, Cost = 5 };
        LootInfo_Decoration flag = new LootInfo_Decoration { DecoName = "旗", DecoID = 8, CurrectPos = 2, CostType = 1, Cost = 10 };
        LootManager loot = Scene<LootManager>(l => { l.CandyCount = 8; l.DecoList.AddRange(new[] { lamp, flag }); });
        // Each icon gets two cost images, in the order of the CostType values.
        DecorationPanel panel = Scene<DecorationPanel>(p => p.DecoIcon_Prefab = PrefabOf<Decoration_Icon>(i =>
            i.CurrectCost = new List<Image> { Obj("糖", i.transform).AddComponent<Image>(), Obj("铜", i.transform).AddComponent<Image>() }));
        Frames(1);
        Decoration_Icon lampIcon = panel.DecoList.Single(i => i.CurrectDeco == lamp);

        // The flag cannot be paid for: only a tip appears, and no confirmation opens.
        panel.DecoList.Single(i => i.CurrectDeco == flag).Cmd_ButtonDown_Selecting();
        Assert.Equal("铜币数量不足，无法解锁", panel.TipWord.text);
        Assert.False(panel.DoubleChackPanel.activeSelf);
        // Twenty-five frames later the tip has switched itself off.
        Frames(25);
        Assert.False(panel.TipWord.enabled);

        // The lamp is affordable: 8 − 5 leaves 3 candy once the confirmation is accepted, and its
        // cost display is hidden.
        lampIcon.Cmd_ButtonDown_Selecting();
        Assert.Equal("确定消耗5拐杖糖解锁灯吗？", panel.DoubleChack_Show.text);
        panel.Cmd_UnlockDoubleChack();
        Assert.Equal(3, loot.CandyCount);
        Assert.False(lampIcon.DecoCostInfo.activeSelf);
        Assert.Contains("\"CandyCount\": 3", Save("LootData.json")); // saved at once, not on the next click
        Assert.Contains("\"Unlock\": true", Save("DecoData.json"));

        // Pressing an icon that is already unlocked selects its decoration instead of offering to
        // unlock it.
        lampIcon.Cmd_ButtonDown_Selecting();
        Assert.True(lamp.Selecting);
        Assert.True(lampIcon.Selecting_Show.activeSelf);

        GameObject shown = Obj("灯饰"), plain = Obj("原样");
        // Made after the lamp is selected: at startup it shows the ActiveObj of decoration ID 7
        // and hides its UnActiveObj.
        Scene<Decoration_ActiveInfo>(d => d.DecoActiveList.Add(new Decoration_ActiveInfo.DecoActiveInfo
        {
            CurrectDecoID = 7, ActiveObj = new List<GameObject> { shown }, UnActiveObj = new List<GameObject> { plain }
        }));
        Frames(1);
        Assert.True(shown.activeSelf);
        Assert.False(plain.activeSelf);
        Assert.Empty(Engine.Errors);
    }

    // ---- collection

    [Fact]
    public void CollectionShowsTheSelectedGuestsNameDescriptionAndSkills()
    {
        Calculator(0);
        Scene<QuestData_GuestInfo>(g =>
        {
            // Guest 1 has 7 experience. Only guest 2 has a description and a special skill name.
            g.GuestDataList.Add(new GuestData { ID = 1, TotalExp = 7, SPSkillName = "", SPSkillDescribe = "" });
            g.GuestDataList.Add(new GuestData { ID = 2, SPSkillName = "大招", SPSkillDescribe = "特别" });
            g.GuestDataList.Add(new GuestData { ID = 3, SPSkillName = "" });
            g.GuestDescribeList.Add(new GuestDescribe { ID = 2, Name = "珍珍", Describe = "鲸鱼", SkillDescribe = "好感" });
        });
        PictorialPanel_SelectSlot slot = Scene<PictorialPanel_SelectSlot>();
        PictorialPanel_SkillSelectSlot skillSlot = Scene<PictorialPanel_SkillSelectSlot>();
        PictorialPanel panel = Scene<PictorialPanel>(p =>
        {
            // FarColor is the tint expected on icons far from the selected guest.
            p.GuestIcon_Prefab = PrefabOf<PictorialPanel_GuestIcon>(i => i.FarColor = new Color(1, 0, 0, 1));
            p.GuestIcon_Grid = slot.gameObject;
            p.SelectSlot = slot;
            p.FSSkillIcon_Prefab = PrefabOf<PictorialPanel_SkillIcon>();
            p.FSSkillIcon_Grid = skillSlot.gameObject;
            p.SkillSelectSlot = skillSlot;
            // Three base skills, which end the skill strip.
            for (int i = 0; i < 3; i++) p.BaseSkillInfo.Add(new PictorialPanel.SkillData { SkillID = "基础" + i, SkillDescribe = "" });
        });
        panel.Cmd_FirstLoad();
        var icons = slot.GetComponentsInChildren<PictorialPanel_GuestIcon>();
        Assert.Equal("3", icons[0].Lv_Show.text); // 7 exp: levels 1, 2 and 3
        // Three frames later the loading panel has closed.
        Frames(3);
        Assert.False(panel.LoadingPanel.activeSelf);
        Assert.Equal(new Color(1, 0, 0, 1), icons[2].CurrectSpine.color); // two places from the first guest: far

        icons[1].Cmd_ButtonDown_Select();
        Assert.Equal("珍珍", panel.Name_Show.text);
        Assert.Equal("鲸鱼", panel.Describe_Show.text);
        // Ten skill icons for guest 2: its special skill in fifth place and the three base skills
        // last.
        Assert.Equal(10, panel.Skills.Count);
        Assert.Equal("大招", panel.Skills[4].CurrectSkillData.SkillID);
        Assert.Equal("基础2", panel.Skills[9].CurrectSkillData.SkillID);
        Frames(3); // the skill strip settles on its first icon
        Assert.Equal("基础0", panel.Skill_Name.text);

        // The first skill icon sits 10 below its rest place, and goes back up (+15) beside the next selection.
        Assert.Equal(-10f, panel.Skills[0].ArtUnit.anchoredPosition.y, 3);
        panel.Skills[1].Cmd_ButtonDown_selectSkill();
        Assert.Equal(15f, panel.Skills[0].ArtUnit.anchoredPosition.y, 3);
        Assert.Empty(Engine.Errors);
    }

    // ---- outfits

    static SkeletonDataAsset Skeleton(params string[] skins)
    {
        SkeletonDataAsset asset = new SkeletonDataAsset();
        foreach (string s in skins) asset.skeletonData.Skins.Add(new Skin(s));
        return asset;
    }

    [Fact]
    public void OutfitChangesThePreviewIsSavedMarkedAndRaisesGrowth()
    {
        QuestData_Calculator calc = Calculator(0);
        Scene<QuestData_GuestInfo>(g => g.GuestDescribeList.Add(new GuestDescribe { ID = 1, Name = "海绵" }));
        LootManager loot = Scene<LootManager>(l =>
        {
            // Guest 1 is wearing "base", the choice that gets saved.
            l.GuestSkinList.Add(new SkinInfo { GuestType = 1, GuestSkinID = "base" });
            l.BaseSkinList.Add(new LootInfo_Skin { ID = "s0", SkinID = "base", CurrectCharacter = 1, Lv = 1, SkinName = "原装" });
            l.SkinList.Add(new LootInfo_Skin { ID = "s1", SkinID = "gold", CurrectCharacter = 1, Lv = 2, SkinSkillID = 2, SkinName = "金装", SkinSkillDescribe = "更快" });
            // A level of 0 here is what the test treats as not yet won.
            l.SkinList.Add(new LootInfo_Skin { ID = "s2", SkinID = "dark", CurrectCharacter = 1, Lv = 0 });
            l.GuestSpineList.Add(new GuestSkinData { GuestType = 1, CurrectSpine = Skeleton("base", "gold", "dark") });
        });
        GuestCloth_SelectSlot_Guest guestSlot = Scene<GuestCloth_SelectSlot_Guest>();
        GuestCloth_SelectSlot_Skin skinSlot = Scene<GuestCloth_SelectSlot_Skin>();
        GuestCloth_Panel panel = Scene<GuestCloth_Panel>(p =>
        {
            p.Guest_Prefab = PrefabOf<GuestCloth_GuestIcon>();
            p.Guest_Follow_Prefab = PrefabOf<GuestCloth_GuestIcon_Follow>();
            p.Guest_Grid = guestSlot.gameObject;
            p.SelectSlot_Guest = guestSlot;
            p.GuestSkin_Prefab = PrefabOf<GuestCloth_SkinIcon>();
            p.GuestSkin_Grid = skinSlot.gameObject;
            p.SelectSlot_Skin = skinSlot;
            p.ActiveCreating = true; // as ButtonManager asks
        });
        // After six frames the panel has built its icons: the base outfit plus the two others.
        Frames(6);
        Assert.Equal(3, panel.SkinIconList.Count);
        // Last takes the most recently added icon for a skin ID.
        GuestCloth_SkinIcon Icon(string id) => panel.SkinIconList.Last(i => i.CurrectSkin.SkinID == id);
        Assert.True(Icon("base").SelectMark.activeSelf);

        // The outfit worn is still "base", so the save is untouched.
        Icon("dark").Cmd_ButtonDown_SelectSkin(); // not yet won: nothing changes
        Assert.Equal("base", loot.GuestSkinList[0].GuestSkinID);

        Icon("gold").Cmd_ButtonDown_SelectSkin();
        Assert.Equal("gold", panel.MainUISkeleton.Skeleton.Skin.Name);
        Assert.Equal("更快", panel.SkinInfo.text);
        Assert.True(Icon("gold").SelectMark.activeSelf);
        Assert.False(Icon("base").SelectMark.activeSelf);
        Assert.Contains("\"GuestSkinID\": \"gold\"", Save("LootData.json"));
        Assert.Equal(2, calc.GrowLvUpInfoList[1].NowLv); // skill 2 adds the outfit's level to the second character
        Assert.Empty(Engine.Errors);
    }

    // ---- menu

    static MenuData Menu(string type, params MealInfo[] meals) => new MenuData { MealType = type, MealInfoList = meals.ToList() };

    static MealInfo Meal(int id, int unlockLv, params MealInfo.SelectPremise[] premise) => new MealInfo
    {
        MealID = id, MealName = "餐" + id, MealDescribe = "", UnlockLv = unlockLv, UnableSelectDescribe = "需要升级",
        SelectPremiseList = premise.ToList()
    };

    [Fact]
    public void MenuSavesTheChosenDishAndTipsWhenItsUpgradeIsMissing()
    {
        QuestData_Calculator calc = Calculator(0);
        // Menus in the order burger, fried, drink. Burger meal 2 needs upgrade "grill" at level 1,
        // and drink meal 1 needs menu level 1.
        calc.MealDataList.Add(Menu("汉堡", Meal(0, 0), Meal(1, 0), Meal(2, 0, new MealInfo.SelectPremise { CurrectLvUpInfo = "grill", CurrectLvUpLv = 1 })));
        calc.MealDataList.Add(Menu("炸物", Meal(0, 0)));
        calc.MealDataList.Add(Menu("饮料", Meal(0, 0), Meal(1, 1)));
        calc.LvUpInfoList.Add(Up("grill", 10, 3));
        // Present in the scene but with their updates switched off.
        Scene<WorkShop_Manager>().enabled = false;
        Scene<RogueMode_DataTransmitter>().enabled = false;
        MenuPanel_MealDataConfirm meals = Scene<MenuPanel_MealDataConfirm>();
        MenuPanel menu = Scene<MenuPanel>(m =>
        {
            m.MealIcon_Prefab = PrefabOf<MenuPanel_MealIcon>();
            // One type icon per menu, in the same order as MealDataList.
            foreach (string type in new[] { "Burger", "Deepfried", "Drink" })
                m.Main_MealIconList.Add(Scene<MenuPanel_TypeSelectIcon>(s => { s.Manager = m; s.MealType = type; }));
        });
        Frames(1);

        // A served drink gives its type experience: 1 reaches level 1 and unlocks drink 1.
        EventUnit_Inventory served = Scene<EventUnit_Inventory>(i => i.InventoryID = "饮料");
        // Disabled so it only carries its InventoryID. The static call credits experience to the
        // menu of that ID, and Cmd_MealLvConfirm then turns experience into levels and unlocks.
        served.enabled = false;
        MenuPanel_MealDataConfirm.Cmd_MealExpConfirm(served);
        meals.Cmd_MealLvConfirm();
        Assert.Equal(1, calc.MealDataList[2].NowMealLv);
        Assert.True(calc.MealDataList[2].MealInfoList[1].Unlock);
        // Read back with JsonUtility instead of by text, to reach one menu's entry in the list.
        Assert.Equal(1, JsonUtility.FromJson<MenuData_Save>(Save("MealData.json")).MealDataList[2].MealExp);

        // Opens the burger menu for editing, and a frame later its meal icons exist under
        // MealIcon_Grid.
        menu.Main_MealIconList[0].Cmd_ButtonDown_EditCurrectMeal();
        Frames(1);
        var icons = menu.MealIcon_Grid.GetComponentsInChildren<MenuPanel_MealIcon>();
        // Burger meal 1 goes into slot 0, and the save shows it at once.
        icons[1].Cmd_ButtonDown_Select();
        Assert.Equal(1, calc.MealIDList[0]);
        Assert.Equal("餐1", menu.Selection_Name.text);
        Assert.Equal(1, JsonUtility.FromJson<MenuData_Save>(Save("MealData.json")).MealIDList[0]);

        icons[2].Cmd_ButtonDown_Select(); // its upgrade "grill" is still at level 0
        Assert.Equal(1, calc.MealIDList[0]);
        Assert.Equal("需要升级", menu.TipWord.text);
        // The tip is still shown on the next frame.
        Frames(1);
        Assert.True(menu.TipWord.enabled);
        Assert.Empty(Engine.Errors);
    }

    // ---- lottery and gift codes

    static LotteryManager Lottery() => Scene<LotteryManager>(m =>
    {
        m.OnceCountValue = 100;
        m.TenCountValue = 900;
        m.FiftyCountValue = 4000;
        m.CenterResult_Prefab = PrefabOf<Lottery_Result>();
        m.Result_Prefab = PrefabOf<Lottery_Result>();
    });

    [Fact]
    public void TenDrawsCostTheirPriceCreditAndSavePrizesThenStepThroughTheResults()
    {
        QuestData_Calculator calc = Calculator(1000);
        LootManager loot = Scene<LootManager>(l => l.LootRate.Add(1));
        LotteryManager lottery = Lottery();
        // The result panel starts hidden, as the lottery flow expects to open it itself.
        lottery.ResultPanel.SetActive(false);
        Frames(1);

        lottery.Cmd_LotteryChack(10);
        Assert.Equal("确定要消耗900进行10次抽奖吗？", lottery.DoubleChackInfo_Show.text);
        // 1000 − 900 leaves 100. Ten prizes are drawn, and every counted prize lands in either
        // candy or the other currency, so the sums match.
        lottery.Cmd_StartLottery();
        Assert.Equal(100, calc.Coin);
        Assert.Equal(10, lottery.LootList.Count);
        Assert.Equal(lottery.LootList.Sum(p => p.Count), loot.CandyCount + loot.ChinaCoinCount);
        Assert.Contains("\"CandyCount\": " + loot.CandyCount, Save("LootData.json"));

        Frames(12); // the machine's animation passes half way: the result panel is asked for
        Assert.True(lottery.ResultPanel_Animator.GetBool("Active"));
        lottery.ResultPanel_Animator.Play("显示状态"); // the controller's transition
        Frames(25);
        // Phase 4 shows one prize at a time in the centre, starting with the first drawn. Cmd_Next
        // moves on to the second.
        Assert.Equal(4, lottery.LotteryPhase);
        Assert.Same(lottery.LootList[0], lottery.CenterResult_Grid.GetComponentInChildren<Lottery_Result>().info);
        lottery.Cmd_Next();
        Frames(1);
        Assert.Same(lottery.LootList[1], lottery.CenterResult_Grid.GetComponentInChildren<Lottery_Result>().info);

        // Pass skips the remaining single results. After the leaving animation the draw has ended
        // and all ten prizes sit in the result grid.
        lottery.Cmd_Pass();
        lottery.ResultPanel_Animator.Play("离场状态1");
        Frames(25);
        Assert.False(lottery.StartLottey);
        Assert.Equal(10, lottery.Result_Grid.transform.childCount);
        // Resetting hides the results and brings the draw buttons back.
        lottery.Cmd_ResetInfo();
        Assert.False(lottery.ResultPanel.activeSelf);
        Assert.True(lottery.LotteryButtonPanel.activeSelf);

        // 100 coins left: ten draws cost 900, so nothing starts.
        lottery.Cmd_LotteryChack(10);
        Assert.False(lottery.DoubleChackPanel.activeSelf);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void GiftCodeCreditsItsPrizesOnceAndTipsForWrongOrClaimedCodes()
    {
        QuestData_Calculator calc = Calculator(0);
        LootManager loot = Scene<LootManager>();
        LotteryManager lottery = Lottery();
        lottery.ResultPanel.SetActive(false);
        Lottery_Code code = Scene<Lottery_Code>(c =>
        {
            c.Manager = lottery;
            // "GIFT" is both a valid code and the key of its prize table: coins (-1), candy (0),
            // and two kinds (-2, -3) that the test expects to add 5 + 10 to ChinaCoinCount.
            c.PassCodes.Add(new Lottery_Code.CodeInfo { PassCode = "GIFT" });
            c.PassCodeBonas.Add(new Lottery_Code.CodeDataInfo { PassCode = "GIFT", Info = new List<LotteryInfo>
            {
                new LotteryInfo { LotteryType = -1, Count = 100 }, new LotteryInfo { LotteryType = 0, Count = 3 },
                new LotteryInfo { LotteryType = -2, Count = 5 }, new LotteryInfo { LotteryType = -3, Count = 10 }
            }});
        });
        Frames(1);

        // Lower case is refused: the code must match exactly.
        code.CodeInputField.text = "gift";
        code.Cmd_GetItemInfo();
        Assert.Equal("激活码错误", code.TipInfo.text);

        code.CodeInputField.text = "GIFT";
        code.Cmd_GetItemInfo();
        Assert.Equal(100, calc.Coin);
        Assert.Equal(3, loot.CandyCount);
        Assert.Equal(15, loot.ChinaCoinCount); // copper coins and the red packet, as the lottery credits them
        Assert.Contains("\"ChinaCoinCount\": 15", Save("LootData.json"));
        // CD.json records that the code was claimed, which is what refuses it later.
        Assert.Contains("\"Get\": true", Save("CD.json"));
        Assert.True(lottery.ResultPanel.activeSelf);
        // One result entry per prize in the table. The code panel closes, and the lottery's result
        // panel shows them.
        Assert.Equal(4, lottery.Result_Grid.transform.childCount);
        Assert.False(code.CodePanel.activeSelf);

        // The same code a second time only gives a tip, and the coins stay at 100.
        code.CodeInputField.text = "GIFT";
        code.Cmd_GetItemInfo();
        Assert.Equal("激活码已领取", code.TipInfo.text);
        Assert.Equal(100, calc.Coin);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void CodeToolTurnsTextIntoACodeAndBack()
    {
        // P turns CodeData into CodeAnswer, which must differ from the plain text. O turns it back
        // into the numbers 3, 12 and 7.
        CodeConfirm tool = Scene<CodeConfirm>(c => c.CodeData = "3_12_7");
        Input.SetKeyDown(KeyCode.P);
        Frames(1);
        Assert.NotEqual("3_12_7", tool.CodeAnswer);
        Input.SetKeyDown(KeyCode.O);
        Frames(1);
        Assert.Equal(new List<int> { 3, 12, 7 }, tool.CodeResult);
    }

    // ---- pause, restart, sound and quit

    [Fact]
    public void PauseStopsTimeAndShowsThePanelCloseResumesAndRestartReloadsTheLevel()
    {
        List<string> loaded = new List<string>();
        // Records each loaded scene by name. The handler is removed in finally so later tests
        // don't collect into this list.
        Action<UnityEngine.SceneManagement.Scene, LoadSceneMode> onLoad = (s, m) => loaded.Add(s.name);
        SceneManager.sceneLoaded += onLoad;
        try
        {
            SceneManager.LoadScene("MainScene");
            Frames(1);
            // Registered under the resource path from which the pause panel is expected to load.
            GameObject pausePrefab = PrefabOf<GC_StopPanel>(p => p.ChangeScene_Restart = Obj("重开", p.transform).AddComponent<GC_ChangeScene>());
            Resources.Register("Prefab/暂停界面", pausePrefab);
            // Present with its update off. Its Instance carries the QuestPause flag that pausing
            // sets.
            Scene<QuestEventManager>().enabled = false;
            GC_StopFunction stop = Scene<GC_StopFunction>();
            // Starting at 2 shows that closing restores the earlier speed rather than 1.
            Time.timeScale = 2;

            stop.Cmd_ButtonDown_Stop();
            Assert.Equal(0, Time.timeScale);
            Assert.True(stop.StopUnit.activeSelf);
            Assert.True(QuestEventManager.Instance.QuestPause);
            GC_StopPanel panel = stop.StopUnit.GetComponent<GC_StopPanel>();
            panel.Cmd_ButtonDown_Close();
            Assert.Equal(2, Time.timeScale);
            Assert.False(stop.StopUnit.activeSelf);
            Assert.False(QuestEventManager.Instance.QuestPause);

            // A rogue upgrade at level 2 and three chosen meals, which the reset must bring back
            // to 0 and to all zeros.
            LvUpInfo rogueUp = Up("r", 1, 3);
            rogueUp.NowLv = 2;
            RogueMode_DataTransmitter rogue = Scene<RogueMode_DataTransmitter>(r => { r.AllLvUpInfo.Add(rogueUp); r.MealIDList = new[] { 3, 2, 1 }; });
            rogue.enabled = false;
            Scene<GC_Stop_ResetRogue>().Cmd_ResetRogue();
            Assert.Equal(0, rogueUp.NowLv);
            Assert.Equal(new[] { 0, 0, 0 }, rogue.MealIDList);

            // Pausing again and then restarting loads MainScene a second time. Time runs at 1
            // afterwards, not at the 2 it had before.
            stop.Cmd_ButtonDown_Stop();
            panel.ChangeScene_Restart.Cmd_ChangeScene();
            Frames(1);
            Assert.Equal(new[] { "MainScene", "MainScene" }, loaded);
            Assert.Equal(1, Time.timeScale);
            Assert.Empty(Engine.Errors);
        }
        finally { SceneManager.sceneLoaded -= onLoad; }
    }

    [Fact]
    public void DataResetSceneReloadsTheLastLevel()
    {
        GC_RestartHelper helper = Scene<GC_RestartHelper>();
        // Kept across scene loads, so it can note the map scene that was loaded.
        UnityEngine.Object.DontDestroyOnLoad(helper.gameObject);
        SceneManager.LoadScene("BeachScene");
        Frames(2);
        Assert.Equal("BeachScene", helper.MapID);
        SceneManager.LoadScene("DataResetScene");
        Frames(1);
        // Made in the reset scene: two frames later it has loaded the noted map again.
        Scene<GC_RestartAction>(a => a.ChangeSceneUnit = Obj("换场").AddComponent<GC_ChangeScene>());
        Frames(2);
        Assert.Equal("BeachScene", SceneManager.GetActiveScene().name);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void SoundButtonMutesMusicThenAllThenUnmutesWithItsIcon()
    {
        Sound_Manager sound = Scene<Sound_Manager>(s =>
        {
            // Index 0 is music and index 1 is sound effects.
            s.AudioUnitList.Add(Obj("音乐").AddComponent<AudioSource>());
            s.AudioUnitList.Add(Obj("音效").AddComponent<AudioSource>());
        });
        Sound_MuteButton button = Scene<Sound_MuteButton>(b => b.Manager = sound);
        Frames(1);
        Assert.Same(button.SpriteList[0], button.Icon.sprite);

        // Each press changes the sound state and then the icon: music off, then everything off,
        // then everything back on with the first icon.
        void Press() { sound.Cmd_ChangeVoice(); button.Cmd_ButtonIconChange(); }
        Press();
        Assert.False(sound.AudioUnitList[0].enabled);
        Assert.True(sound.AudioUnitList[1].enabled);
        Assert.Same(button.SpriteList[1], button.Icon.sprite);
        Press();
        Assert.False(sound.AudioUnitList[1].enabled);
        Press();
        Assert.True(sound.AudioUnitList[0].enabled && sound.AudioUnitList[1].enabled);
        Assert.Same(button.SpriteList[0], button.Icon.sprite);
    }
}
