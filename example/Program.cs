// The start: does the engine's part and no more. It builds each scene's objects as their inspector would hold them when
// the engine stand-in loads that scene, runs frames, and taps where a player would; the game's logic is all in src/.
using System;
using System.Collections.Generic;
using System.IO;
using Spine.Unity;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

static class Program
{
    static void Main()
    {
        // The save folder is the working directory's PersistentData; its path goes into the
        // environment variable before the first scene load, so it is already set when the scene
        // callbacks build the managers.
        string save = Path.Combine(Directory.GetCurrentDirectory(), "PersistentData");
        Environment.SetEnvironmentVariable("GAME_PERSISTENT_DATA_PATH", save);
        // Directory.CreateDirectory also creates the missing PersistentData parent and does
        // nothing when the folder already exists, so reruns keep earlier saves.
        Directory.CreateDirectory(Path.Combine(save, "Save"));
        // The handler is attached before the first LoadScene so the title scene is filled too; it
        // runs on every load but builds objects only for the two scene names it checks.
        SceneManager.sceneLoaded += (scene, mode) =>
        {
            if (scene.name == "StartScene") TitleScene();
            else if (scene.name == "MapScene") MapScene();
        };

        SceneManager.LoadScene("StartScene");
        Engine.Frame(0.02f);
        UIEffect_StartScene start = UnityEngine.Object.FindObjectsOfType<UIEffect_StartScene>()[0];
        while (!start.CurrectSpine.enabled) Engine.Frame(0.05f);
        Console.WriteLine($"[{SceneManager.GetActiveScene().name}] the entry clip plays; the player taps to enter");
        start.Cmd_EnterMapScene();
        // Waits at most 200 frames of 0.05 s each, 10 s in all, for the map scene; if it never
        // becomes active the loop still ends and the printing below runs in whatever scene is
        // active.
        for (int i = 0; i < 200 && SceneManager.GetActiveScene().name != "MapScene"; i++) Engine.Frame(0.05f);
        for (int i = 0; i < 5; i++) Engine.Frame(0.05f);

        Console.WriteLine($"[{SceneManager.GetActiveScene().name}] loading: {LoadBar_Manager.Instance.NowLoading}");
        Console.WriteLine($"coins {Text("金币数").text}, candy {Text("拐杖糖数").text}, copper coins {Text("铜钱数").text}");
        foreach (QuestData_Icon icon in QuestData_IconCreator.Instance.QuestIcon_Grid.GetComponentsInChildren<QuestData_Icon>())
        {
            // Each active star adds one, giving 0 to 3; two stars print as ** padded to three
            // columns by the -3 alignment.
            int stars = (icon.Star_1.activeSelf ? 1 : 0) + (icon.Star_2.activeSelf ? 1 : 0) + (icon.Star_3.activeSelf ? 1 : 0);
            Console.WriteLine($"level {icon.QuestShow.text,3}: {new string('*', stars),-3} {(icon.AbleSelect ? "open" : "locked")}");
        }

        // The player picks the newest open level, reads its card and starts it.
        QuestData_IconCreator creator = QuestData_IconCreator.Instance;
        QuestData_Icon pick = null;
        // The loop keeps overwriting pick, so it ends on the last open icon in child order; with
        // no open icon pick stays null and the call below throws.
        foreach (QuestData_Icon icon in creator.QuestIcon_Grid.GetComponentsInChildren<QuestData_Icon>()) if (icon.AbleSelect) pick = icon;
        pick.Cmd_ButtonDown_SelectQuest();
        // The time joins the four time images' sprite names and puts a colon after two characters;
        // sprites named 0, 1, 3, 0 print 01:30, and Insert throws if the joined names are shorter
        // than two characters.
        Console.WriteLine($"level {pick.QuestShow.text} card: stars at {creator.Score_1.text}/{creator.Score_2.text}/{creator.Score_3.text} coins, "
            + $"time {string.Concat(creator.QuestTimeImages.ConvertAll(i => i.sprite.name)).Insert(2, ":")}");
        creator.Cmd_ButtonDown_ChangeScene();
        Engine.Frame(0.05f);
        Console.WriteLine($"[{SceneManager.GetActiveScene().name}] the level's scene is loaded");
    }

    /// <summary>
    /// GameObject.Find returns null for a missing or inactive object, and GetComponent on that null
    /// then throws.
    /// </summary>
    static Text Text(string name) => GameObject.Find(name).GetComponent<Text>();

    static GameObject Obj(string name, Transform parent = null)
    {
        GameObject go = new GameObject(name);
        // worldPositionStays false keeps the child's local position, rotation and scale relative
        // to its new parent.
        if (parent != null) go.transform.SetParent(parent, false);
        return go;
    }

    static T Add<T>(string name, Transform parent = null) where T : Component => Obj(name, parent).AddComponent<T>();

    /// <summary>Adds a component to an inactive object, so that the caller sets its fields before Awake, as a scene does.</summary>
    static T Scripted<T>(string name, out GameObject go) where T : Component
    {
        // The object is deactivated before AddComponent, so the component's Awake waits until the
        // caller sets its fields and calls go.SetActive(true), as Managers, TitleScene and
        // MapScene each do last.
        go = Obj(name);
        go.SetActive(false);
        return go.AddComponent<T>();
    }

    /// <summary>The managers that hold progress; the first scene's live on, a later scene's copies remove themselves.</summary>
    static void Managers()
    {
        QuestData_Calculator data = Scripted<QuestData_Calculator>("数据管理器", out GameObject go);
        data.TeachQuestData = new QuestData { QuestNum = 0, QuestTime = 60, StarScore_1 = 10, StarScore_2 = 20, StarScore_3 = 30 };
        data.QuestDataList = new List<QuestDataGroup> { new QuestDataGroup { CurrectQuestData = new List<QuestData> {
            new QuestData { QuestNum = 1, QuestTime = 90, NormalEventCount = 4, StarScore_1 = 50, StarScore_2 = 100, StarScore_3 = 150 },
            new QuestData { QuestNum = 5, QuestTime = 150, NormalEventCount = 12, StarScore_1 = 150, StarScore_2 = 300, StarScore_3 = 450 } } } };
        // LootManager and LoadBar_Manager are added while the object is inactive, so all three
        // components wake together at the SetActive(true) below.
        go.AddComponent<LootManager>();
        go.AddComponent<LoadBar_Manager>();
        go.SetActive(true);
    }

    static void TitleScene()
    {
        Managers();
        UIEffect_StartScene start = Scripted<UIEffect_StartScene>("开始界面", out GameObject go);
        start.CurrectSpine = Add<SkeletonGraphic>("Spine");
        start.CurrectSpine.skeletonDataAsset = new SkeletonDataAsset();
        start.CurrectSpine.skeletonDataAsset.skeletonData.Animations.Add(new Spine.Animation("出现", 1f));
        start.CurrectSpine.skeletonDataAsset.skeletonData.Animations.Add(new Spine.Animation("待机", 2f));
        start.YellowCookerAni = Add<Animator>("海绵宝宝");
        start.ChangeSceneUnit = Add<GC_ChangeScene>("场景切换");
        // SceneID names MapScene, the scene the sceneLoaded handler fills through MapScene().
        start.ChangeSceneUnit.SceneID = "MapScene";
        start.StartTimer = 0.5f;
        go.SetActive(true);
        Add<IpadScreenConfirm>("屏幕");
        Add<ExitAction>("退出");
    }

    static void MapScene()
    {
        Managers();
        // Each counter gets its Text on a separately named object, the names Main passes to Text()
        // to print the counts.
        Add<QuestData_Coin_Show>("金币").Coin_Show = Add<Text>("金币数");
        Add<QuestData_Candy_Show>("拐杖糖").Candy_Show = Add<Text>("拐杖糖数");
        Add<QuestData_ChinaCoin_Show>("铜钱").ChinaCoin_Show = Add<Text>("铜钱数");

        QuestData_IconCreator creator = Scripted<QuestData_IconCreator>("关卡网格", out GameObject go);
        // One icon prefab serves both icon fields, and a single plain prefab serves all four
        // remaining prefab fields.
        creator.QuestIcon_Prefab = creator.QuestIcon_Prefab_G = IconPrefab();
        creator.Empty_Prefab = creator.TipQuestIcon_Prefab = creator.BackGround_Prefab = creator.BackGround_Door_Prefab = Engine.Prefab("背景");
        creator.QuestIcon_Grid = Obj("关卡选项存储网格");
        creator.BackGround_Grid = Obj("背景网格");
        creator.ScrollUnit = Add<ScrollRect>("滚动");
        creator.ChangeSceneUnit = Add<GC_ChangeScene>("场景切换");
        creator.QuestInfoPanel = Obj("关卡详情");
        creator.Score_1 = Add<Text>("一星分数");
        creator.Score_2 = Add<Text>("二星分数");
        creator.Score_3 = Add<Text>("三星分数");
        creator.Star_1 = Obj("一星");
        creator.Star_2 = Obj("二星");
        creator.Star_3 = Obj("三星");
        creator.WordSprites = new List<Sprite>();
        // Ten digit sprites named 0 to 9, so WordSprites[i].name is i and the sprite names Main
        // prints read as digits.
        for (int i = 0; i < 10; i++) creator.WordSprites.Add(new Sprite { name = i.ToString() });
        creator.QuestTimeImages = new List<Image>();
        creator.QuestCountImages = new List<Image>();
        for (int i = 0; i < 4; i++) creator.QuestTimeImages.Add(Add<Image>("时间" + i));
        for (int i = 0; i < 3; i++) creator.QuestCountImages.Add(Add<Image>("关卡号" + i));
        go.SetActive(true);
    }

    static GameObject IconPrefab()
    {
        // Children are parented under the prefab, so an instantiated copy carries its own set and
        // its QuestData_Icon fields point into that copy.
        GameObject prefab = Engine.Prefab("关卡选项");
        QuestData_Icon icon = prefab.AddComponent<QuestData_Icon>();
        icon.QuestShow = Add<Text>("关卡名", prefab.transform);
        icon.Star_1 = Obj("一星", prefab.transform);
        icon.Star_2 = Obj("二星", prefab.transform);
        icon.Star_3 = Obj("三星", prefab.transform);
        icon.GoldOutLine = Obj("金边", prefab.transform);
        icon.PhotoFrame = Add<Image>("相框", prefab.transform);
        icon.PhotoFrame_Colors = new List<Color> { Color.white, Color.white };
        icon.Photo = Add<Image>("照片", prefab.transform);
        icon.PhotoType = new List<Sprite> { new Sprite(), new Sprite(), new Sprite() };
        icon.NormalMode_Show = Obj("普通", prefab.transform);
        icon.LikeMode_Show = Obj("集赞", prefab.transform);
        return prefab;
    }
}
