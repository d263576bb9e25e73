/*
 * Redeems typed activation codes for fixed reward bundles and shows the rewards through the
 * lottery summary. At Start, the claimed flags of the inspector-configured codes are merged from a
 * JSON save, and they are written back when a code is claimed. Cmd_GetItemInfo matches the input,
 * marks the code as claimed and saves. Cmd_GetSource then applies each reward in the matching
 * bundle, records before and after values on it, and hands the list to the LotteryManager for
 * display. A wrong or already-claimed code only shows a one-second tip.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class Lottery_Code : MonoBehaviour
{
    public LotteryManager Manager;

    [Serializable]
    public class CodeInfo_Save
    {
        public List<CodeInfo> PassCodes;
    }
    [Serializable]
    public class CodeInfo
    {
        [Tooltip("激活码")]
        public string PassCode;
        [Tooltip("是否获得")]
        public bool Get;
    }
    /// <summary>
    /// Codes and their claimed flags; the inspector defines which codes exist, and the save file
    /// only restores the flags.
    /// </summary>
    public List<CodeInfo> PassCodes;


    [Serializable]
    public class CodeDataInfo
    {
        [Tooltip("激活码")]
        public string PassCode;
        [Tooltip("对应的奖励")]
        public List<LotteryInfo> Info;
    }
    /// <summary>
    /// Reward bundles per code, matched to PassCodes by exact string.
    /// </summary>
    public List<CodeDataInfo> PassCodeBonas;


    public InputField CodeInputField;
    public Text TipInfo;
    /// <summary>
    /// Seconds left before the tip hides; Update counts it down.
    /// </summary>
    public float TipTimer;

    public GameObject CodePanel;

    private void Start()
    {
        TipInfo.enabled = false;

        Cmd_LoadCodeInfo();
    }


    //读取激活码信息
    public void Cmd_LoadCodeInfo()
    {

        // Without the file, every code keeps its inspector flag. Saved codes that are missing from
        // PassCodes are ignored, and a configured code that was never saved keeps its inspector
        // flag.
        string path = Path.Combine(Application.persistentDataPath, "Save", "CD.json");          // 定义保存和加载的文件路径
        if (File.Exists(path))
        {
            string json = File.ReadAllText(path);
            CodeInfo_Save info = JsonUtility.FromJson<CodeInfo_Save>(json);

            foreach (CodeInfo item in PassCodes)
            {
                foreach (CodeInfo item2 in info.PassCodes)
                {
                    if (item.PassCode == item2.PassCode)
                    {
                        item.Get = item2.Get;
                        break;
                    }
                }
            }
        }
    }

    //保存激活码信息
    public void Cmd_SaveCodeInfo()
    {
        // Like every other save: nothing is written in guest mode or with loadingDevice 1.
        if (QuestData_Calculator.Instance.GuestMode || QuestData_Calculator.Instance.loadingDevice == 1) return;
        CodeInfo_Save info = new CodeInfo_Save();
        // The whole list is written, so a later load restores every flag at once.
        info.PassCodes = PassCodes;
        string path = Path.Combine(Application.persistentDataPath, "Save", "CD.json");          // 定义保存和加载的文件路径
        string json = JsonUtility.ToJson(info, true);
        // WriteAllText does not create folders, so the Save folder must already exist.
        File.WriteAllText(path, json);
    }
    private void Update()
    {
        // Hides the tip on the frame the countdown first reaches zero; a new tip resets the
        // countdown to one second.
        if (TipTimer > 0) 
        {
            TipTimer -= Time.deltaTime;
            if (TipTimer <= 0) 
            {
                TipInfo.enabled = false;
            }
        }
    }

    /// <summary>
    /// Compares the input with every entry by exact, case-sensitive string match, and the loop does
    /// not stop at a match, so each unclaimed copy of a code listed twice is granted. A successful
    /// claim shows no tip, because Cmd_GetSource opens the results instead.
    /// </summary>
    public void Cmd_GetItemInfo()
    {
        bool Same = false;                                         //没发现
        bool IsItemGet = false;                                      //没领取

        foreach (CodeInfo item in PassCodes)
        {
            if (item.PassCode == CodeInputField.text)              //如果有相同激活码
            {
                Same = true;                                        //发现
                if (item.Get)
                {
                    IsItemGet = true;                                   //领取啦
                }
                else
                {
                    // The flag is set and saved before the rewards are applied.
                    item.Get = true;                                    //变成领取啦
                    Cmd_SaveCodeInfo();
                    Cmd_GetSource(item.PassCode);                        //给出资源
                }
            }
        }
        if (!Same)
        {
            Cmd_TipShow("激活码错误");
        }
        else
        {
            if (IsItemGet)
            {
                Cmd_TipShow("激活码已领取");
            }
        }
    }


    public void Cmd_GetSource(string Code)
    {

        // The loop does not break, so with several bundles for one code the last one is used;
        // every claimable code needs at least one bundle here.
        CodeDataInfo info = null;
        foreach (CodeDataInfo item in PassCodeBonas)
        {
            if (item.PassCode == Code)
            {
                info = item;
            }
        }


        #region 结果

        // Writes the before and after values into the configured LotteryInfo objects themselves;
        // the result cards read them to animate their bars.
        foreach (LotteryInfo Info in info.Info)
        {
            switch (Info.LotteryType)
            {
                case -1:                                                    //货币部分
                    Info.BeforeLv = 0;
                    Info.AfterLv = 0;

                    Info.BeforeValue = QuestData_Calculator.Instance.Coin;                                //获得说明
                    QuestData_Calculator.Instance.Coin += Info.Count;
                    Info.AfterValue = QuestData_Calculator.Instance.Coin;                                //后面获得提升多少

                    break;
                case -3:                                                    //红包部分，与抽奖一样计入铜钱
                case -2:                                                    //铜钱部分
                    Info.BeforeLv = 0;
                    Info.AfterLv = 0;
                    Info.BeforeValue = LootManager.Instance.ChinaCoinCount;
                    LootManager.Instance.ChinaCoinCount += Info.Count;
                    Info.AfterValue = LootManager.Instance.ChinaCoinCount;
                    break;
                case 0:                                                    //拐杖糖部分
                    Info.BeforeLv = 0;
                    Info.AfterLv = 0;
                    Info.BeforeValue = LootManager.Instance.CandyCount;                                //获得说明
                    LootManager.Instance.CandyCount += Info.Count;
                    Info.AfterValue = LootManager.Instance.CandyCount;                                //后面获得提升多少

                    break;
                // Adds exactly one piece whatever Count says; if no piece matches the ID, the
                // entry's before and after values stay as configured.
                case 1:                                                     //拼图部分
                    Info.BeforeLv = 0;
                    Info.AfterLv = 0;
                    foreach (LootInfo_Pazzle pazzle in LootManager.Instance.PazzleList)
                    {
                        if (pazzle.ID == Info.LotteryID)
                        {
                            Info.BeforeValue = pazzle.Count;                                //获得说明
                            pazzle.Count++;
                            Info.AfterValue = pazzle.Count;      //后面获得提升多少
                        }
                    }
                    break;
                // Adds one experience point, and reaching Lv + 1 points levels up and resets
                // experience: Lv 2 with Exp 2 becomes Lv 3 with Exp 0, while Lv 2 with Exp 1 only
                // becomes Exp 2.
                case 2:                                                     //皮肤部分 
                    foreach (LootInfo_Skin skin in LootManager.Instance.SkinList)
                    {
                        if (skin.ID == Info.SkinID)
                        {
                            Info.BeforeLv = skin.Lv;
                            Info.BeforeValue = skin.Exp;
                            skin.Exp++;
                            if (skin.Exp >= (skin.Lv + 1))      //提升经验，升级
                            {
                                skin.Lv++;
                                skin.Exp = 0;
                            }
                            Info.AfterLv = skin.Lv;
                            Info.AfterValue = skin.Exp;
                        }
                    }
                    break;
                default:
                    break;
            }
        }

        // LootList now holds the bundle's own objects; Cmd_LotteryResultConfirm below shows up to
        // ten and removes them, and any more remain for Cmd_ResetInfo to page.
        Manager.LootList.Clear();
        Manager.LootList.AddRange(info.Info);

        #region SaveInfo

        LootManager.Instance.Cmd_SaveLootInfo();                                //保存抽奖信息
        QuestData_Calculator.Instance.Cmd_SaveScoreData();                      //保存得分数据

        #endregion SaveInfo
        //结果展示
        Manager.Cmd_LotteryResultConfirm();

        Manager.ResultPanel.SetActive(true);

        CodeInputField.text = "";
        CodePanel.SetActive(false);

        #endregion 结果
    }

    public void Cmd_TipShow(string InfoWord)
    {
        TipInfo.text = InfoWord;
        TipInfo.enabled = true;
        // One second of display, counted down by Update.
        TipTimer = 1f;
    }
}
