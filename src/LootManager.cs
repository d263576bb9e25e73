/*
 * Holds the player's loot state in a singleton that survives scene loads: candy and copper-coin
 * counters, puzzle counts, skin levels and experience, each guest's chosen skin, and decoration
 * unlock and selection flags. This state is mirrored to JSON files under persistentDataPath/Save.
 * Each load method first resets its data to defaults, then overlays the entries from the file,
 * matched by ID; if the file is missing, it writes one from the defaults instead. Cmd_CreatLoot
 * rolls a rarity from LootRate, builds a pool of candy, coin and skin options of that rarity,
 * picks one and applies it to the counters. The skin tables are filled from a StreamingAssets JSON
 * and from the skin names on each guest's Spine asset.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System;
using Spine.Unity;




public class LootManager : MonoBehaviour
{
    /// <summary>
    /// Singleton reference set in Awake. The first instance to wake keeps it; later ones remove
    /// themselves.
    /// </summary>
    public static LootManager Instance;




    [Tooltip("拐杖糖的计数")]
    public int CandyCount;

    [Tooltip("铜钱的计数")]
    public int ChinaCoinCount;

    [Tooltip("拼图的数据表")]
    public List<LootInfo_Pazzle> PazzleList;

    [Tooltip("皮肤的数据表")]
    public List<LootInfo_Skin> SkinList;


    [Tooltip("基础皮肤数据表，用于换装界面加载皮肤")]
    public List<LootInfo_Skin> BaseSkinList;

    [Tooltip("皮肤的数据表")]
    public List<LootInfo_Skin> SkinList_B;


    [Tooltip("基础皮肤数据表，用于换装界面加载皮肤")]
    public List<LootInfo_Skin> BaseSkinList_B;



    /// <summary>
    /// These are relative weights, not percentages, and the index is the rarity rank. With {70, 25,
    /// 5}, rank 1 has a 25 in 100 chance; with {7, 2, 1} it has a 2 in 10 chance.
    /// </summary>
    [Tooltip("稀有度掉率表。0：白色物品  1：绿色物品  2：蓝色物品")]
    public List<int> LootRate;



    /// <summary>
    /// One entry per guest type. GuestSkinID holds a Spine skin name. Cmd_AutoSkinConfirm adds
    /// missing guests and leaves the list sorted by GuestType.
    /// </summary>
    [Tooltip("顾客当前选用的皮肤的列表")]
    public List<SkinInfo> GuestSkinList;

    [Tooltip("顾客的Spine元件列表")]
    public List<GuestSkinData> GuestSpineList;

    /// <summary>
    /// Set to true only at the end of Cmd_AutoSkinConfirm, after every guest Spine asset has been
    /// scanned.
    /// </summary>
    [Tooltip("执行了资源读取")]
    public bool SpineSourceLoad;
    private int NowLoadDeco;
    private int DecoCount;
    private int NowLoadSpine;
    private int SpineCount;

    /// <summary>
    /// Unlock and Selecting are overwritten by Cmd_LoadDecorationData and written out by
    /// Cmd_SaveDecorationData; the other fields come from the inspector.
    /// </summary>
    [Tooltip("装饰列表")]
    public List<LootInfo_Decoration> DecoList;

    private void Awake()
    {
        // A duplicate calls Destroy(this), which removes only this component and leaves its
        // GameObject in the scene.
        if (Instance != null)
        {


            Destroy(this);




            return;
        }
        else
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);//管理器跨场景保留
        }

    }




    /// <summary>
    /// The puzzle, skin and guest-skin data are reset before the file is read, so any entry the
    /// file does not mention stays at its default. CandyCount and ChinaCoinCount are not reset
    /// here; they change only when a compatible file is applied.
    /// </summary>
    public void Cmd_LoadLootInfo()//加载战利品信息
    {
        if(QuestData_Calculator.Instance.GuestMode)//如果该角色的存读档属性标为假，直接返回
        {
            return;
        }

        foreach(LootInfo_Pazzle pazzle in PazzleList)//拼图的拥有数量一律归零
        {
            pazzle.Count = 0;
        }

        foreach (LootInfo_Skin skin in SkinList)//皮肤的等级和经验值一律归零
        {
            skin.Lv = 0;
            skin.Exp = 0;
        }

        foreach(SkinInfo skinInfo in GuestSkinList)//将角色使用的皮肤设定恢复初始
        {
            // Restores each guest's skin from OriginalGuestSkinID before any saved choice is
            // applied.
            skinInfo.GuestSkinID = skinInfo.OriginalGuestSkinID;
        }


        // File.WriteAllText does not create folders, so the Save folder must already exist for the
        // save that runs when this file is missing.
        string FilePath = Path.Combine(Application.persistentDataPath, "Save", "LootData.json");//将LootData文档的地址保存到FilePath里
        // When loadingDevice is 1, all file access is skipped and the values reset above remain in
        // place.
        if (QuestData_Calculator.Instance.loadingDevice != 1)
        {
            if (File.Exists(FilePath))//如果文档存在
            {
                string json = File.ReadAllText(FilePath);
                LootInfo_Save Info = JsonUtility.FromJson<LootInfo_Save>(json);

                // A file is applied only if its Version is not newer than the running Version. For
                // example, with running version 3, a file with version 5 is ignored completely and
                // the defaults stay; a file with version 2 or 3 is applied.
                if(QuestData_Calculator.Instance.Version >= Info.Version)
                {
                    CandyCount = Info.CandyCount;
                    ChinaCoinCount = Info.ChinaCoinCount;

                    foreach (LootInfo_Pazzle pazzle in PazzleList)//拼图的拥有数量
                    {

                        // Matched by ID, and the first match wins. Puzzles that are not in the
                        // save keep count 0, and saved IDs that no longer exist in PazzleList are
                        // dropped.
                        foreach(LootInfo_Pazzle_Save save in Info.PazzleList)
                        {
                            if (pazzle.ID == save.ID)
                            {
                                pazzle.Count = save.Count;
                                break;
                            }
                        }


                    }

                    // Skins are matched by their string ID, so renaming a skin's ID loses its
                    // saved level and experience.
                    foreach (LootInfo_Skin skin in SkinList)//读取皮肤的等级和经验值
                    {
                        foreach(LootInfo_Skin_Save save in Info.SkinList)
                        {
                            if(skin.ID == save.ID)
                            {
                                skin.Lv = save.Lv;
                                skin.Exp = save.Exp;
                                break;
                            }
                        }

                    }

                    // Guest skin choices are matched by GuestType, not by list position.
                    foreach (SkinInfo skinInfo in GuestSkinList)//读取角色使用的皮肤设定
                    {
                        foreach(SkinInfo_Save save in Info.GuestSkinList)
                        {
                            if(skinInfo.GuestType == save.GuestType)
                            {
                                skinInfo.GuestSkinID = save.GuestSkinID;
                                break;
                            }
                        }
                    }

                    // Runs only after a compatible save has been applied.
                    QuestData_Calculator.Instance.Cmd_CharacterExpConfirm();
                }








            }
            else
            {
                // When no file exists, the freshly reset state is written, so the next load finds
                // a file.
                Cmd_SaveLootInfo();
            }
        }




    }

    /// <summary>
    /// Builds a snapshot that records the running Version, which Cmd_LoadLootInfo compares on the
    /// next load. Only ID, Count, Lv, Exp and the guest skin choice are saved; everything else
    /// comes from the tables.
    /// </summary>
    public void Cmd_SaveLootInfo()//保存数据
    {
        if (QuestData_Calculator.Instance.GuestMode)//如果该角色的存读档属性标为假，直接返回
        {
            return;
        }

        LootInfo_Save NewSave = new LootInfo_Save();
        NewSave.Version = QuestData_Calculator.Instance.Version;
        NewSave.CandyCount = CandyCount;
        NewSave.ChinaCoinCount = ChinaCoinCount;

        NewSave.PazzleList = new List<LootInfo_Pazzle_Save>();
        foreach(LootInfo_Pazzle pazzle in PazzleList)
        {
            LootInfo_Pazzle_Save NewInfo = new LootInfo_Pazzle_Save();
            NewInfo.ID = pazzle.ID;
            NewInfo.Count = pazzle.Count;

            NewSave.PazzleList.Add(NewInfo);
        }

        NewSave.SkinList = new List<LootInfo_Skin_Save>();
        foreach (LootInfo_Skin skin in SkinList)
        {
            LootInfo_Skin_Save NewInfo = new LootInfo_Skin_Save();
            NewInfo.ID = skin.ID;
            NewInfo.Lv = skin.Lv;
            NewInfo.Exp = skin.Exp;

            NewSave.SkinList.Add(NewInfo);
        }

        NewSave.GuestSkinList = new List<SkinInfo_Save>();
        foreach (SkinInfo skinInfo in GuestSkinList)
        {
            SkinInfo_Save NewInfo = new SkinInfo_Save();
            NewInfo.GuestType = skinInfo.GuestType;
            NewInfo.GuestSkinID = skinInfo.GuestSkinID;

            NewSave.GuestSkinList.Add(NewInfo);
        }





        // The second argument requests indented, human-readable JSON.
        string json = JsonUtility.ToJson(NewSave,true);

        // Mirrors the load rule: when loadingDevice is 1, nothing is written to disk.
        if (QuestData_Calculator.Instance.loadingDevice != 1)
        {
            File.WriteAllText(Path.Combine(Application.persistentDataPath, "Save", "LootData.json"), json);
        }

    }



    /// <summary>
    /// Changes CandyCount, ChinaCoinCount or a skin's Lv and Exp directly, but does not write the
    /// save file itself. The returned object carries before and after values for display.
    /// </summary>
    public LotteryInfo Cmd_CreatLoot()//获取一个战利品，然后将他的信息打包成LootInfo类并传回
    {
        //计算获取战利品的稀有度
        int MaxRate = 0;
        // The roll range is the sum of all weights.
        for(int i = 0; i < LootRate.Count; i++)
        {
            MaxRate += LootRate[i];
        }
        // The integer overload of Random.Range excludes its upper bound, so the roll is between 0
        // and MaxRate minus 1.
        int currectNum = UnityEngine.Random.Range(0, MaxRate);
        int Rank = 0;
        // Subtracts weights until the roll falls inside one. With {70, 25, 5} and a roll of 80: 80
        // is not below 70, so the roll becomes 10 and Rank becomes 1; 10 is below 25, so the loop
        // stops at Rank 1.
        for (int i = 0; i < LootRate.Count; i++)
        {
            if(currectNum < LootRate[i])
            {
                break;
            }
            else
            {
                currectNum -= LootRate[i];
                Rank++;
            }
        }

        //确定物品
        List<LotteryInfo> Options = new List<LotteryInfo>();


        // Candy is always in the pool. This same object is added again for each maxed skin, which
        // raises the chance of candy.
        LotteryInfo NewLootInfo = new LotteryInfo();
        NewLootInfo.LotteryType = 0;    //0对应拐杖糖
        NewLootInfo.LotteryID = 0;
        NewLootInfo.Rank = 0;
        NewLootInfo.Count = 1;
        Options.Add(NewLootInfo);

        // Copper coin is always in the pool as well, with rank 0 and count 1.
        LotteryInfo ChinaLootInfo = new LotteryInfo();
        ChinaLootInfo.LotteryType = -2;    //-2对应铜钱
        ChinaLootInfo.LotteryID = 0;
        ChinaLootInfo.Rank = 0;
        ChinaLootInfo.Count = 1;
        Options.Add(ChinaLootInfo);

        // Not added to the pool. It replaces a coin pick 10 percent of the time and gives 10
        // coins.
        LotteryInfo MoneyLootInfo = new LotteryInfo();
        MoneyLootInfo.LotteryType = -3;    //-3对应代币
        MoneyLootInfo.LotteryID = 0;
        MoneyLootInfo.Rank = 2;
        MoneyLootInfo.Count = 10;


        int pazzleNum = 0;
        foreach (LootInfo_Skin skin in SkinList)//记录物品池中的物品
        {
            if (skin.Rank == Rank)
            {
                // A skin is offered only below level 10. For example, a pool of candy, coin, one
                // open skin and one maxed skin has four options, and two of them are candy, so
                // candy has a 2 in 4 chance.
                if(skin.Lv < 10)     //如果皮肤不满级，则记录正常数据。否则等同于获得拐杖糖
                {
                    LotteryInfo NewLootInfo2 = new LotteryInfo(); 
                    NewLootInfo2.LotteryType = 2;    //2对应皮肤
                    // LotteryID is set to -1 for skins; case 2 below finds the skin by SkinID,
                    // which holds the skin's string ID.
                    NewLootInfo2.LotteryID = -1;
                    NewLootInfo2.SkinID = skin.ID;
                    NewLootInfo2.Rank = Rank;
                    Options.Add(NewLootInfo2);
                    pazzleNum++;
                }
                else
                {
                    Options.Add(NewLootInfo);
                }
            }
        }

        //从物品池中随机获取一个物品并转换成LootInfo格式
        LotteryInfo newInfo =  Options[UnityEngine.Random.Range(0, Options.Count)];
        // Random.Range(0, 100) gives 0 to 99, and ten of those values are below 10. So a coin pick
        // turns into the 10-coin entry with a 10 percent chance; the overall chance is the coin's
        // share of the pool times 0.1.
        if(newInfo.LotteryType == -2)
        {
            if (UnityEngine.Random.Range(0, 100) < 10)
            {
                newInfo = MoneyLootInfo;
            }
        }
        // Candy and coin picks return the same object from the pool. Each call builds new objects,
        // so the before and after values do not carry over between calls.
        switch(newInfo.LotteryType)
        {
            // Adds to the same ChinaCoinCount as the -2 case, but by MoneyLootInfo's Count of 10.
            case -3:
                {
                    newInfo.BeforeLv = 0;
                    newInfo.AfterLv = 0;
                    newInfo.BeforeValue = ChinaCoinCount;
                    ChinaCoinCount += newInfo.Count;
                    newInfo.AfterValue = ChinaCoinCount;

                    break;
                }
            case -2:
                {
                    newInfo.BeforeLv = 0;
                    newInfo.AfterLv = 0;
                    newInfo.BeforeValue = ChinaCoinCount;
                    ChinaCoinCount += newInfo.Count;
                    newInfo.AfterValue = ChinaCoinCount;

                    break;
                }
            case -1:
                {
                    newInfo.BeforeLv = 0;
                    newInfo.AfterLv = 0;
                    newInfo.BeforeValue = QuestData_Calculator.Instance.Coin;
                    QuestData_Calculator.Instance.Coin += newInfo.Count;
                    newInfo.AfterValue = QuestData_Calculator.Instance.Coin;
                    break;
                }
            case 0:
                {
                    newInfo.BeforeLv = 0;
                    newInfo.AfterLv = 0;
                    newInfo.BeforeValue = CandyCount;
                    CandyCount += newInfo.Count;
                    newInfo.AfterValue = CandyCount;
                    break;
                }
            case 1:
                {
                    newInfo.BeforeLv = 0;
                    newInfo.AfterLv = 0;
                    foreach (LootInfo_Pazzle pazzle in PazzleList)
                    {
                        if (pazzle.ID == newInfo.LotteryID)
                        {
                            newInfo.BeforeValue = pazzle.Count;
                            pazzle.Count++;
                            newInfo.AfterValue = pazzle.Count;
                        }
                    }

                    break;
                }
            // Each draw adds 1 experience, and reaching Lv + 1 experience levels the skin up and
            // clears experience. From level 0: one draw reaches level 1, and two more reach level
            // 2. Going from 0 to the level-10 cap takes 1 + 2 + ... + 10 = 55 draws.
            case 2:
                {
                    foreach (LootInfo_Skin skin in SkinList)
                    {
                        if (skin.ID == newInfo.SkinID)
                        {
                            newInfo.BeforeLv = skin.Lv;
                            newInfo.BeforeValue = skin.Exp;
                            skin.Exp++;
                            if(skin.Exp >= skin.Lv + 1)
                            {
                                skin.Lv++;
                                skin.Exp = 0;
                            }
                            newInfo.AfterLv = skin.Lv;
                            newInfo.AfterValue = skin.Exp;
                        }
                    }
                    break;
                }
        }




        return newInfo;
    }





    /// <summary>
    /// Merges SkinData.json from StreamingAssets into both skin tables. It only appends entries
    /// that are not already present; existing entries are never updated. If the file is missing,
    /// the method does nothing.
    /// </summary>
    public void Cmd_LoadCoreSkinData()//加载核心皮肤数据
    {
        string CorePath = Path.Combine(Application.streamingAssetsPath, "SkinData.json");
        if (File.Exists(CorePath))//如果文档存在
        {
            string json = File.ReadAllText(CorePath);
            CoreSkinList Info = JsonUtility.FromJson<CoreSkinList>(json);

            foreach(LootInfo_Skin baseSkin in Info.BaseSkinList)
            {
                bool Same = false;
                foreach(LootInfo_Skin currectSkin in BaseSkinList)
                {
                    // An entry counts as already present when IDNum, SkinID and CurrectCharacter
                    // all match; the string ID is not compared.
                    if(currectSkin.IDNum == baseSkin.IDNum && currectSkin.SkinID == baseSkin.SkinID && currectSkin.CurrectCharacter == baseSkin.CurrectCharacter)
                    {
                        Same = true;
                        break;
                    }
                }
                if(!Same)
                {
                    BaseSkinList.Add(baseSkin);
                }
            }

            foreach (LootInfo_Skin skin in Info.SkinList)
            {
                bool Same = false;
                foreach (LootInfo_Skin currectSkin in SkinList)
                {
                    if (currectSkin.IDNum == skin.IDNum && currectSkin.SkinID == skin.SkinID && currectSkin.CurrectCharacter == skin.CurrectCharacter)
                    {
                        Same = true;
                        break;
                    }
                }
                if (!Same)
                {
                    SkinList.Add(skin);
                }
            }
        }





    }



    /// <summary>
    /// Scans every guest's Spine asset except those with GuestType -99. The first skin name
    /// containing 普通 becomes a base entry (Lv 1, Rank 0). Every name without 普通 or default becomes
    /// a SkinList entry (Lv 0, Rank 1), which can then appear in the rank-1 loot pool. Guests with
    /// at least one such special skin get a GuestSkinList entry.
    /// </summary>
    public void Cmd_AutoSkinConfirm()//将SPINE读入的皮肤信息转换成SkinInfo和LootInfo_Skin并确定皮肤池
    {
        foreach(GuestSkinData skinData in GuestSpineList)
        {
            if(skinData.GuestType != -99)
            {
                // If no GuestDescribe has this guest's ID, GuestName stays empty and the generated
                // IDs start with an underscore.
                string GuestName = "";
                foreach(GuestDescribe describe in QuestData_GuestInfo.Instance.GuestDescribeList)
                {
                    if(describe.ID == skinData.GuestType)
                    {
                        GuestName = describe.Name;
                        break;
                    }
                }
                
                List<string> SpineList = new List<string>();
                // Passing true asks Spine for quiet loading; a null result is reported below and
                // leaves SpineList empty.
                var SkeletonData = skinData.CurrectSpine.GetSkeletonData(true); // 获取 SkeletonData
                if (SkeletonData != null)
                {
                    foreach (var skin in SkeletonData.Skins)
                    {
                        SpineList.Add(skin.Name);
                    }
                }
                else
                {
                    Debug.LogError(skinData.GuestType.ToString() + "的皮肤无法获取皮肤数据信息，请排查");
                }
                bool AddGuestSkin = false;
                string Skin_ID = "";
                // Assets with one skin or none are skipped entirely. For example, an asset with
                // only a default skin adds nothing and gets no GuestSkinList entry.
                if (SpineList.Count > 1)
                {
                    
                    foreach (string name in SpineList)
                    {
                        
                        // Only the first 普通 skin is taken. Its name becomes Skin_ID whether or not
                        // the base entry already exists.
                        if (Skin_ID == "" && name.Contains("普通"))
                        {
                            bool Same = false;
                            foreach(LootInfo_Skin baseSkin in BaseSkinList)
                            {
                                // Base skins are checked by the composed ID GuestName + "_普通", not
                                // by the three-field key used in Cmd_LoadCoreSkinData.
                                if(baseSkin.ID == GuestName + "_普通")
                                {
                                    Same = true;
                                    Skin_ID = name;
                                    break;
                                }
                            }
                            if (!Same)
                            {
                                Skin_ID = name;
                                LootInfo_Skin NewInfo = new LootInfo_Skin();
                                NewInfo.ID = GuestName + "_普通";
                                NewInfo.Lv = 1;
                                NewInfo.Exp = 0;
                                NewInfo.Rank = 0;                                                                      //经典（稀有）
                                NewInfo.SkinName = GuestName + "_经典";
                                NewInfo.SkinSkillID = 0;
                                NewInfo.SkinSkillDescribe = GuestName + "最常见的造型";
                                NewInfo.CurrectCharacter = skinData.GuestType;
                                NewInfo.SkinID = name;
                                BaseSkinList.Add(NewInfo);
                            }
                        }

                        // A name can qualify as both base and special only if it contains neither
                        // 普通 nor default, which the check at the top rules out; so each name lands
                        // in at most one table.
                        if (!name.Contains("普通") && !name.Contains("default"))
                        {
                            AddGuestSkin = true;

                            bool Same = false;
                            foreach (LootInfo_Skin newSkin in SkinList)
                            {
                                // The existence check uses the composed ID, so an entry that came
                                // from SkinData.json with the same ID is not duplicated.
                                if (newSkin.ID == GuestName + "_" + name)
                                {
                                    Same = true;
                                    break;
                                }
                            }
                            if (!Same)
                            {
                                LootInfo_Skin NewInfo = new LootInfo_Skin();
                                NewInfo.ID = GuestName + "_" + name;
                                NewInfo.Lv = 0;
                                NewInfo.Exp = 0;
                                NewInfo.Rank = 1;                                                                      //系列（精良）


                                // The display name keeps only the last segment after a slash. For
                                // example, a Spine skin named "outfit/summer" becomes
                                // GuestName_summer, while SkinID keeps the full "outfit/summer".
                                string[] arr = name.Split("/");

                                string ShowName = arr[arr.Length - 1];

                                NewInfo.SkinName = GuestName + "_" + ShowName;
                                NewInfo.SkinSkillID = 0;
                                NewInfo.SkinSkillDescribe = "顾客的特殊造型";
                                NewInfo.CurrectCharacter = skinData.GuestType;
                                NewInfo.SkinID = name;
                                SkinList.Add(NewInfo);
                            }

                        }




                    }
                }


                // If no skin name contained 普通, Skin_ID is still empty here, and a newly created
                // entry gets an empty GuestSkinID.
                if(AddGuestSkin)
                {
                    bool Same = false;
                    foreach (SkinInfo newSkin in GuestSkinList)
                    {
                        if (newSkin.GuestType == skinData.GuestType)
                        {
                            Same = true;
                            break;
                        }
                    }
                    // Existing entries, such as ones set in the inspector, are left untouched.
                    // Only missing guests get the fixed layout values below.
                    if (!Same)
                    {
                        SkinInfo NewSkinInfo = new SkinInfo();
                        NewSkinInfo.GuestType = skinData.GuestType;
                        NewSkinInfo.GuestSkinID = Skin_ID;
                        NewSkinInfo.PanelSize = new Vector2(0.7f, 0.7f);
                        NewSkinInfo.PanelPos = new Vector2(-10, -320);
                        NewSkinInfo.GuestSize = new Vector2(0.5f, 0.5f);
                        NewSkinInfo.GuestPos = new Vector2(-20, -412);
                        NewSkinInfo.SkinSize = new Vector2(0.5f, 0.5f);
                        NewSkinInfo.SkinPos = new Vector2(-20, -412);
                        GuestSkinList.Add(NewSkinInfo);
                    }
                }





            }
        }
        // Sorting keeps GuestSkinList in ascending guest ID order, whatever order the Spine assets
        // were scanned in.
        GuestSkinList.Sort((x, y) => x.GuestType.CompareTo(y.GuestType));//把GuestSkinList按照顾客的ID从小到大排序
        SpineSourceLoad = true;
    }


    /// <summary>
    /// Returns the Spine asset of the first GuestSpineList entry with this GuestType, or null if
    /// there is none.
    /// </summary>
    public SkeletonDataAsset Cmd_ReturnCurrectData(int ID)
    {
        SkeletonDataAsset SpineData = null;

        foreach(GuestSkinData skinData in GuestSpineList)
        {
            if(skinData.GuestType == ID)
            {
                SpineData = skinData.CurrectSpine;
                break;
            }
        }

        return SpineData;
    }

    /// <summary>
    /// Follows the same pattern as Cmd_LoadLootInfo: it resets the flags, then overlays the saved
    /// values by DecoID. There is no version comparison, and a missing file triggers a save of the
    /// cleared flags.
    /// </summary>
    public void Cmd_LoadDecorationData()//加载装饰的信息
    {
        foreach (LootInfo_Decoration deco in DecoList)//装饰的解锁和选取状态一律归零
        {
            deco.Unlock = false;
            deco.Selecting = false;
        }


        string FilePath = Path.Combine(Application.persistentDataPath, "Save", "DecoData.json");//将DecoData文档的地址保存到FilePath里
        if (QuestData_Calculator.Instance.loadingDevice != 1)
        {
            if (File.Exists(FilePath))//如果文档存在
            {
                string json = File.ReadAllText(FilePath);
                Deco_Save Info = JsonUtility.FromJson<Deco_Save>(json);

                foreach (LootInfo_Decoration deco in DecoList)
                {

                    foreach (LootInfo_Decoration_Save save in Info.DecoList)
                    {
                        // Decorations missing from the file stay locked and unselected, and saved
                        // IDs that no longer exist are dropped.
                        if (deco.DecoID == save.DecoID)
                        {
                            deco.Unlock = save.Unlock;
                            deco.Selecting = save.Selecting;
                            break;
                        }
                    }


                }



            }
            else
            {
                Cmd_SaveDecorationData();
            }
        }
    }

    /// <summary>
    /// Only DecoID, Unlock and Selecting are written; the sprite, cost and layout values always
    /// come from the inspector.
    /// </summary>
    public void Cmd_SaveDecorationData()
    {
        if (QuestData_Calculator.Instance.GuestMode)//如果该角色的存读档属性标为假，直接返回
        {
            return;
        }

        Deco_Save NewSave = new Deco_Save();
        NewSave.DecoList = new List<LootInfo_Decoration_Save>();
        foreach (LootInfo_Decoration deco in DecoList)
        {
            LootInfo_Decoration_Save NewInfo = new LootInfo_Decoration_Save();
            NewInfo.DecoID = deco.DecoID;
            NewInfo.Unlock = deco.Unlock;
            NewInfo.Selecting = deco.Selecting;

            NewSave.DecoList.Add(NewInfo);
        }





        string json = JsonUtility.ToJson(NewSave, true);


        if (QuestData_Calculator.Instance.loadingDevice != 1)
        {
            File.WriteAllText(Path.Combine(Application.persistentDataPath, "Save", "DecoData.json"), json);
        }
    }

}

/// <summary>
/// Stores a guest's active and default skin, plus the scale and offset used to draw the guest in
/// the costume panel and in the selection buttons.
/// </summary>
[Serializable]
public class SkinInfo   //用于存储皮肤穿戴状态的类
{
    [Tooltip("顾客类型")]
    public int GuestType;
    [Tooltip("顾客启用的皮肤ID")]
    public string GuestSkinID;
    [Tooltip("顾客的默认皮肤ID")]
    public string OriginalGuestSkinID;
    [Tooltip("在时装面板里的尺寸")]
    public Vector2 PanelSize;
    [Tooltip("在时装面板里的位置")]
    public Vector2 PanelPos;
    [Tooltip("在角色选取按钮上的尺寸")]
    public Vector2 GuestSize;
    [Tooltip("在角色选取按钮上的位置")]
    public Vector2 GuestPos;
    [Tooltip("在皮肤选取按钮上的尺寸")]
    public Vector2 SkinSize;
    [Tooltip("在皮肤选取按钮上的位置")]
    public Vector2 SkinPos;
}

/// <summary>
/// The saved form of SkinInfo: only the guest type and the chosen skin name persist.
/// </summary>
[Serializable]
public class SkinInfo_Save
{
    [Tooltip("顾客类型")]
    public int GuestType;
    [Tooltip("顾客启用的皮肤ID")]
    public string GuestSkinID;
}

[Serializable]
public class LootInfo_Pazzle    //拼图的信息类
{
    public int ID;
    public int Count;
    public string Name;
    public int MaxCount;
    public int Rank;
    public Sprite PazzleImage;
}

[Serializable]
public class LootInfo_Pazzle_Save    //拼图的信息类
{
    public int ID;
    public int Count;

}


[Serializable]
public class LootInfo_Decoration    //装饰的信息类
{
    [Tooltip("装饰的名称")]
    public string DecoName;
    [Tooltip("装饰的ID")]
    public int DecoID;
    [Tooltip("对应的地图")]
    public int CurrectMap;
    [Tooltip("对应的位置，避免相同物品在同一个位置加载")]
    public int CurrectPos;
    [Tooltip("是否解锁")]
    public bool Unlock;
    [Tooltip("是否选取")]
    public bool Selecting;
    [Tooltip("所需费用类型")]
    public int CostType;
    [Tooltip("所需费用")]
    public int Cost;
    [Tooltip("对应的美术资源")]
    public Sprite CurrectSprite;
    [Tooltip("对应的大小")]
    public Vector2 SpriteSize;
    [Tooltip("对应的位置")]
    public Vector2 SpritePos;
    [Tooltip("背景颜色")]
    public Color BackGroundColor;
}

/// <summary>
/// A wrapper class, because JsonUtility cannot serialize a bare list at the top level.
/// </summary>
[Serializable]
public class Deco_Save
{
    public List<LootInfo_Decoration_Save> DecoList;
}

[Serializable]
public class LootInfo_Decoration_Save
{

    [Tooltip("装饰的ID")]
    public int DecoID;
    [Tooltip("是否解锁")]
    public bool Unlock;
    [Tooltip("是否选取")]
    public bool Selecting;
}

/// <summary>
/// ID is the key used to match save data. IDNum, SkinID and CurrectCharacter together form the key
/// used when merging SkinData.json. Rank is compared with the rolled rarity in Cmd_CreatLoot.
/// </summary>
[Serializable]
public class LootInfo_Skin  //皮肤的信息类
{
    [Tooltip("ID")]
    public string ID;
    [Tooltip("数字")]
    public int IDNum;
    [Tooltip("皮肤等级")]
    public int Lv;
    [Tooltip("皮肤当前经验")]
    public int Exp;
    [Tooltip("皮肤稀有度")]
    public int Rank;
    [Tooltip("皮肤外部显示的名称")]
    public string SkinName;
    [Tooltip("皮肤技能ID")]
    public int SkinSkillID;
    [Tooltip("皮肤外部显示的技能描述")]
    public string SkinSkillDescribe;
    [Tooltip("对应的角色ID")]
    public int CurrectCharacter;
    [Tooltip("角色的皮肤名称ID")]
    public string SkinID;
}

/// <summary>
/// Matches the layout of StreamingAssets/SkinData.json read by Cmd_LoadCoreSkinData.
/// </summary>
[Serializable]
public class CoreSkinList//核心皮肤数据加载
{
    public List<LootInfo_Skin> BaseSkinList;
    public List<LootInfo_Skin> SkinList;
}

[Serializable]
public class LootInfo_Skin_Save  //皮肤的信息类
{
    public string ID;
    public int Lv;
    public int Exp;
}

/// <summary>
/// The root of LootData.json. Version is compared with the running version on load, and the lists
/// are matched by ID or by guest type.
/// </summary>
[Serializable]
public class LootInfo_Save  //存读档用的结构
{
    public int Version;
    public int CandyCount;
    public int ChinaCoinCount;
    public List<LootInfo_Pazzle_Save> PazzleList;
    public List<LootInfo_Skin_Save> SkinList;
    public List<SkinInfo_Save> GuestSkinList;
}

/// <summary>
/// Pairs a guest type with its Spine asset. The entry is skipped by Cmd_AutoSkinConfirm when
/// GuestType is -99, and looked up by Cmd_ReturnCurrectData.
/// </summary>
[Serializable]
public class GuestSkinData  //顾客皮肤信息类（SPINE）
{
    [Tooltip("角色的ID")]
    public int GuestType;
    [Tooltip("角色的Spine")]
    public SkeletonDataAsset CurrectSpine;
}
