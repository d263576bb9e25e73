/*
 * Exports the player's progress as one text code shown in an input field, and imports such a code
 * back into the game's managers before reloading the current scene. Cmd_SerializableSaveData reads
 * two currencies, candy, level scores, upgrade levels, character experience, guests, meals, skins
 * and decorations from the QuestData_Calculator, QuestData_GuestInfo and LootManager singletons.
 * It encodes each part, swaps characters at random and joins the sections with the letters 'Z' or
 * 'a'. Cmd_ReturnSaveData reads the same input field, splits on those letters, reverses each
 * section's substitution and parses it. Only after every required section parses does it change
 * files or manager values, and then it calls the managers' save and refresh methods and reloads
 * the scene. Because every substitution is random, one game state yields many different codes that
 * all decode to the same values.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using static System.IO.File;

/// <summary>
/// Unity component that drives the export and import panel; its panel references are wired in the
/// inspector, and Start hides both panels and records the scene to return to after an import.
/// </summary>
public class SaveData_Serializable : MonoBehaviour
{
    /// <summary>
    /// Receives the exported code piece by piece while Cmd_SerializableSaveData runs, so mid-method
    /// it holds a partial string; the finished code is copied to Result, and the import reads
    /// Result.text rather than this field.
    /// </summary>
    [Tooltip("存档序列化字符串")]
    public string SaveData;

    [Tooltip("解码结果")]
    public string CodeResult;

    /// <summary>
    /// Shared by both directions: export writes the finished code here, import parses whatever text
    /// the player has typed or pasted here, and opening the panel clears it.
    /// </summary>
    [Tooltip("显示结果")]
    public InputField Result;

    /// <summary>
    /// Each replacement list holds interchangeable single characters for one digit run in the score
    /// section; this one stands for "66666". Cmd_ChangeString picks one entry at random with
    /// Random.Range(0, Count). Cmd_ReturnSaveData hard-codes the same characters in its reverse
    /// table, so editing a list in the inspector makes new codes fail to decode. No list may
    /// contain 'Z' or 'a', since those letters split the code into sections.
    /// </summary>
    [Tooltip("海绵宝宝的加密数据")]
    public List<string> replacement_1 = new List<string>() { "9", "q", "w", "A", "K", "L" };
    /// <summary>
    /// Stands for "666". '8' here and '9' in the list above are digits, but score entries only ever
    /// produce the digits 1 to 7, so the decoder can tell them apart from raw data.
    /// </summary>
    public List<string> replacement_2 = new List<string>() { "8", "t", "y", "B" };
    /// <summary>
    /// Stands for "656". Cmd_ChangeString handles this run before "65", so the three-digit form
    /// takes precedence over the two-digit run inside it.
    /// </summary>
    public List<string> replacement_3 = new List<string>() { "M", "N", "O", "P" };
    /// <summary>
    /// Stands for "65". Across all eleven lists each character appears in one list only, which lets
    /// the decoder expand every character back to exactly one digit run.
    /// </summary>
    public List<string> replacement_4 = new List<string>() { "p", "!", "o", "C" };
    /// <summary>
    /// Stands for "46".
    /// </summary>
    public List<string> replacement_5 = new List<string>() { "@", "d", "f", "D" };
    /// <summary>
    /// Stands for "45".
    /// </summary>
    public List<string> replacement_6 = new List<string>() { "j", "#", "k", "E" };
    /// <summary>
    /// Stands for "44".
    /// </summary>
    public List<string> replacement_7 = new List<string>() { "$", "x", "c", "F" };
    /// <summary>
    /// Stands for "43".
    /// </summary>
    public List<string> replacement_8 = new List<string>() { "%", "m", "n", "G" };
    /// <summary>
    /// Stands for "22".
    /// </summary>
    public List<string> replacement_9 = new List<string>() { "r", "g", "*", "H" };
    /// <summary>
    /// Stands for "21"; '&amp;' is safe to reuse here because the import splits sections on
    /// "|&amp;|", and that separator needs the surrounding pipes.
    /// </summary>
    public List<string> replacement_10 = new List<string>() { "u", "&", "i", "I" };
    /// <summary>
    /// Stands for a lone "7", which is the digit a zero score encodes to; Cmd_ChangeString applies
    /// it last.
    /// </summary>
    public List<string> replacement_11 = new List<string>() { "h", "~", "s", "J" };
    public List<string> replacement_12 = new List<string>() { "。", "？", "！", "，" };

    /// <summary>
    /// Used at the end of a successful import: its SceneID is set to ResetSceneID and its scene
    /// change is triggered.
    /// </summary>
    [Tooltip("场景切换管理器")]
    public GC_ChangeScene ChangeSceneUnit;

    /// <summary>
    /// Overwritten in Start with QuestData_Calculator.Instance, so the inspector value only matters
    /// before Start runs. The export reads the singleton directly, and the import calls its confirm
    /// and save methods through this field.
    /// </summary>
    [Tooltip("引用关卡数据管理器")]
    public QuestData_Calculator Manager;

    /// <summary>
    /// Start overwrites this with the active scene's name, so a successful import reloads the scene
    /// the panel lives in.
    /// </summary>
    [Tooltip("用于重置的场景的ID")]
    public string ResetSceneID;

    /// <summary>
    /// Hidden in Start and shown or hidden by Cmd_OpenSerializableWindow.
    /// </summary>
    public GameObject SerializablePanel;
    /// <summary>
    /// Hidden in Start and shown or hidden by Cmd_LoadData_SecondConfirm.
    /// </summary>
    public GameObject SecondConfirmPanel;
    /// <summary>
    /// Its Cmd_Button_Unlock is called by Cmd_Serialization whenever the import rejects the code.
    /// </summary>
    public UI_Unlock UnCompleteTip;
    /// <summary>
    /// 将存档数据序列化为字符串并显示
    /// </summary>
    public void Cmd_SerializableSaveData()
    {
        //存档内容（序列化完成）
        string HaloSavedData;

        /******************************追加分隔：货币***************************/
        HaloSavedData = "";

        //货币
        int CoinMoney = QuestData_Calculator.Instance.Coin;

        //拆分金币并赋值
        int Halo_1;
        int Halo_2;
        // Splits the coin count into a level and a remainder so the decoder can rebuild it as
        // 2^(level-1) + remainder. In the default branch, Halo_1 counts the doublings of Power_1
        // that stay below the count. When Power_1 reaches or passes the count, the remainder is
        // taken from the previous power. For 10: powers 2, 4 and 8 are below 10, so Halo_1 ends at
        // 4; then 16 stops the loop and Halo_2 = 10 - 8 = 2, giving "4_2".
        switch (CoinMoney)
        {
            // 0 and 1 get fixed pairs "0_0" and "0_1"; a level of 0 makes the decoder start from 0
            // and add the remainder.
            case 0:
                Halo_1 = 0;
                Halo_2 = 0;
                break;
            case 1:
                Halo_1 = 0;
                Halo_2 = 1;
                break;
            default:
                Halo_1 = 1;
                Halo_2 = 0;
                int Power_1 = 1;
                bool Cycle_1 = false;
                while (Cycle_1 == false)
                {
                    // Each pass doubles the power; for a count of 2 the first doubling already
                    // equals 2, so the loop ends at once with Halo_1 = 1 and Halo_2 = 2 - 1 = 1.
                    Power_1 *= 2;
                    if (Power_1 < CoinMoney)
                    {
                        Halo_1 += 1;
                    }
                    else
                    {
                        // Power_1 / 2 is the largest power of two strictly below the count, so an
                        // exact power is stored as the next lower power plus an equal remainder,
                        // e.g. 8 becomes "3_4" and decodes as 4 + 4.
                        Halo_2 = CoinMoney - (Power_1 / 2);
                        Cycle_1 = true;
                    }
                }
                break;
        }

        // The section starts as "level_remainder"; the candy pair and a random filler pair are
        // appended next, joined by '^'.
        HaloSavedData = Halo_1.ToString() + "_" + Halo_2.ToString();

        /******************************追加分隔：糖果***************************/

        //拐棍糖
        int Candy = LootManager.Instance.CandyCount;

        //拆分拐棍糖并赋值
        int HaloCandy_1;
        int HaloCandy_2;
        // Same split as the coin count. For 5 candies, powers 2 and 4 are below 5, so HaloCandy_1
        // = 3; then 8 stops the loop and HaloCandy_2 = 5 - 4 = 1, giving "3_1", which decodes as 4
        // + 1.
        switch (Candy)
        {
            case 0:
                HaloCandy_1 = 0;
                HaloCandy_2 = 0;
                break;
            case 1:
                HaloCandy_1 = 0;
                HaloCandy_2 = 1;
                break;
            default:
                HaloCandy_1 = 1;
                HaloCandy_2 = 0;
                int Power_3 = 1;
                bool Cycle_3 = false;
                while (Cycle_3 == false)
                {
                    Power_3 *= 2;
                    if (Power_3 < Candy)
                    {
                        HaloCandy_1 += 1;
                    }
                    else
                    {
                        HaloCandy_2 = Candy - (Power_3 / 2);
                        Cycle_3 = true;
                    }
                }
                break;
        }

        //结合
        HaloSavedData = HaloSavedData + "^" + UnityEngine.Random.Range(2, 999).ToString() + "_" + UnityEngine.Random.Range(2, 999).ToString() + "^" + HaloCandy_1.ToString() + "_" + HaloCandy_2.ToString();

        /************************再次分隔：混淆数据加密************************/
        //分值数据加密
        if (UnityEngine.Random.Range(0, 100) < 33)
        {
            // The section is now "coin^filler^candy", with two random numbers from 2 to 998 as
            // filler that the decoder never reads. Each digit is then rolled separately.
            // Random.Range(0, 100) excludes 100, so 33 of 100 values send every '1' to 'A'.
            // Otherwise a second roll sends it to 'z' with another 33 in 100. Overall that is
            // about 33% 'A', 22% 'z' and 45% left as '1'.
            HaloSavedData = HaloSavedData.Replace("1", "A");
        }
        else if (UnityEngine.Random.Range(0, 100) > 66)
        {
            // String.Replace changes every occurrence, so within this section each digit is
            // written one way; different digits choose independently.
            HaloSavedData = HaloSavedData.Replace("1", "z");
        }

        if (UnityEngine.Random.Range(0, 100) < 33)
        {
            // The same three-way roll repeats for each digit with its own letter pair: uppercase A
            // to J and lowercase z down to q. None of these letters is 'Z', 'a' or '^', so the
            // section and part separators stay intact.
            HaloSavedData = HaloSavedData.Replace("2", "B");
        }
        else if (UnityEngine.Random.Range(0, 100) > 66)
        {
            HaloSavedData = HaloSavedData.Replace("2", "y");
        }

        if (UnityEngine.Random.Range(0, 100) < 33)
        {
            HaloSavedData = HaloSavedData.Replace("3", "C");
        }
        else if (UnityEngine.Random.Range(0, 100) > 66)
        {
            HaloSavedData = HaloSavedData.Replace("3", "x");
        }

        if (UnityEngine.Random.Range(0, 100) < 33)
        {
            HaloSavedData = HaloSavedData.Replace("4", "D");
        }
        else if (UnityEngine.Random.Range(0, 100) > 66)
        {
            HaloSavedData = HaloSavedData.Replace("4", "w");
        }

        if (UnityEngine.Random.Range(0, 100) < 33)
        {
            HaloSavedData = HaloSavedData.Replace("5", "E");
        }
        else if (UnityEngine.Random.Range(0, 100) > 66)
        {
            HaloSavedData = HaloSavedData.Replace("5", "v");
        }

        if (UnityEngine.Random.Range(0, 100) < 33)
        {
            HaloSavedData = HaloSavedData.Replace("6", "F");
        }
        else if (UnityEngine.Random.Range(0, 100) > 66)
        {
            HaloSavedData = HaloSavedData.Replace("6", "u");
        }

        if (UnityEngine.Random.Range(0, 100) < 33)
        {
            HaloSavedData = HaloSavedData.Replace("7", "G");
        }
        else if (UnityEngine.Random.Range(0, 100) > 66)
        {
            HaloSavedData = HaloSavedData.Replace("7", "t");
        }

        if (UnityEngine.Random.Range(0, 100) < 33)
        {
            HaloSavedData = HaloSavedData.Replace("8", "H");
        }
        else if (UnityEngine.Random.Range(0, 100) > 66)
        {
            HaloSavedData = HaloSavedData.Replace("8", "s");
        }

        if (UnityEngine.Random.Range(0, 100) < 33)
        {
            HaloSavedData = HaloSavedData.Replace("9", "I");
        }
        else if (UnityEngine.Random.Range(0, 100) > 66)
        {
            HaloSavedData = HaloSavedData.Replace("9", "r");
        }

        if (UnityEngine.Random.Range(0, 100) < 33)
        {
            // '0' becomes 'J' or 'q'; the decoder maps both letters, and any digit left unchanged,
            // back to '0'.
            HaloSavedData = HaloSavedData.Replace("0", "J");
        }
        else if (UnityEngine.Random.Range(0, 100) > 66)
        {
            HaloSavedData = HaloSavedData.Replace("0", "q");
        }

        if (UnityEngine.Random.Range(0, 100) > 50)
        {
            // Unlike the digits, '_' is always replaced: by 'K' for 49 of 100 roll values,
            // otherwise by 'p'. The decoder turns both back into '_'.
            HaloSavedData = HaloSavedData.Replace("_", "K");
        }
        else
        {
            HaloSavedData = HaloSavedData.Replace("_", "p");
        }

        if (UnityEngine.Random.Range(0, 100) > 50)
        {
            // The closing letter is chosen at random because the decoder treats 'Z' and 'a' as the
            // same separator, so the choice carries no data.
            SaveData = HaloSavedData + "Z";
        }
        else
        {
            SaveData = HaloSavedData + "a";
        }

        /******************************追加分隔：分值数据***************************/
        string HaloOrigin = "7";
        // Collects the score entries, one character each for the usual scores, and is compressed
        // every five entries by Cmd_ChangeString.
        string ScoreData00 = "";
        // Replaces digit runs across the whole accumulated string, longest patterns first, so
        // "66666" is taken before "666" and "656" before "65". For "666666", "66666" becomes e.g.
        // 'q' and the trailing "6" stays, giving "q6". Every occurrence of one pattern in a call
        // gets the same randomly picked character. Text from earlier calls is never matched again,
        // because no pattern contains letters, symbols, '8' or '9'. Digits left over from one
        // batch can combine with the next batch, and still decode the same.
        void Cmd_ChangeString()
        {
            ScoreData00 = ScoreData00.Replace("66666", replacement_1[UnityEngine.Random.Range(0, replacement_1.Count)]);
            ScoreData00 = ScoreData00.Replace("666", replacement_2[UnityEngine.Random.Range(0, replacement_2.Count)]);
            ScoreData00 = ScoreData00.Replace("656", replacement_3[UnityEngine.Random.Range(0, replacement_3.Count)]);
            ScoreData00 = ScoreData00.Replace("65", replacement_4[UnityEngine.Random.Range(0, replacement_4.Count)]);
            ScoreData00 = ScoreData00.Replace("46", replacement_5[UnityEngine.Random.Range(0, replacement_5.Count)]);
            ScoreData00 = ScoreData00.Replace("45", replacement_6[UnityEngine.Random.Range(0, replacement_6.Count)]);
            ScoreData00 = ScoreData00.Replace("44", replacement_7[UnityEngine.Random.Range(0, replacement_7.Count)]);
            ScoreData00 = ScoreData00.Replace("43", replacement_8[UnityEngine.Random.Range(0, replacement_8.Count)]);
            ScoreData00 = ScoreData00.Replace("22", replacement_9[UnityEngine.Random.Range(0, replacement_9.Count)]);
            ScoreData00 = ScoreData00.Replace("21", replacement_10[UnityEngine.Random.Range(0, replacement_10.Count)]);
            ScoreData00 = ScoreData00.Replace("7", replacement_11[UnityEngine.Random.Range(0, replacement_11.Count)]);
        }
        // Counts entries appended since the last compression; every fifth entry triggers
        // Cmd_ChangeString and resets it, so up to four trailing entries can stay as plain digits.
        int StringCount = 0;

        // Entries are written in list order; the decoder relies on position, assigning the n-th
        // decoded entry to AllScoreInfo[n].
        foreach (ScoreInfo NewScore in QuestData_Calculator.Instance.AllScoreInfo)
        {
            int PerfectFlag = 0;

            // The flag is 1 only when both NoWaste and CompleteOrder are true; on import a flag of
            // 1 sets both back to true.
            if (NewScore.NoWaste == true && NewScore.CompleteOrder == true)
            {
                PerfectFlag = 1;
            }

            // Builds "score+flag", e.g. a score of 4 on a perfect run gives "4+1".
            string ScoreString = NewScore.Score.ToString() + "+" + PerfectFlag.ToString();

            // Scores 0, 2, 4 and 6 each collapse to a single digit from 1 to 7, e.g. "6+1" becomes
            // "6". A zero score becomes "7" whatever its flag, so the decoder restores it as
            // "0+0". None of these replacements creates a '+', so later ones cannot match earlier
            // output.
            ScoreString = ScoreString.Replace("2+0", "1");
            ScoreString = ScoreString.Replace("2+1", "2");
            ScoreString = ScoreString.Replace("4+0", "3");
            ScoreString = ScoreString.Replace("4+1", "4");
            ScoreString = ScoreString.Replace("6+0", "5");
            ScoreString = ScoreString.Replace("6+1", "6");
            ScoreString = ScoreString.Replace("0+0", "7");
            ScoreString = ScoreString.Replace("0+1", "7");

            // Both branches append and count the entry in the same way. The zero-score branch then
            // stops the loop, so the section ends with the first level whose score is 0, and later
            // levels are not written.
            if (NewScore.Score != 0)
            {
                ScoreData00 = ScoreData00 + ScoreString;
                StringCount++;
                if (StringCount >= 5)
                {
                    Cmd_ChangeString();
                    StringCount = 0;
                }
            }
            else
            {
                ScoreData00 = ScoreData00 + ScoreString;
                StringCount++;
                if (StringCount >= 5)
                {
                    Cmd_ChangeString();
                    StringCount = 0;
                }
                break;
            }
        }

        // The "7" in HaloOrigin becomes a section of its own between two separators, so the
        // decoder sees it as the field before the scores.
        if (UnityEngine.Random.Range(0, 100) > 50)
        {
            SaveData = SaveData + HaloOrigin + "a" + ScoreData00;
        }
        else
        {
            SaveData = SaveData + HaloOrigin + "Z" + ScoreData00;
        }

        /******************************追加分隔：升级数据***************************/
        string FrontData = "";
        // Used to leave out the '_' after the last upgrade entry.
        int FrontCount = 0;

        foreach (LvUpInfo FrontInfo in QuestData_Calculator.Instance.LvUpInfoList)
        {
            FrontCount++;

            // Each upgrade is written as "IDNum-NowLv", e.g. "3-2"; entries are joined by '_'.
            FrontData = FrontData + FrontInfo.IDNum.ToString() + "-" + FrontInfo.NowLv.ToString();

            if (FrontCount < QuestData_Calculator.Instance.LvUpInfoList.Count)
            {
                FrontData = FrontData + "_";
            }

            /************************混淆数据加密************************/
            if (UnityEngine.Random.Range(0, 100) < 33)
            {
                // The substitution runs inside the loop on the whole accumulated string. Digits
                // from earlier passes are already letters or were left as digits, so each pass can
                // only change digits that are still plain. A later pass may therefore spell the
                // same digit another way, and all spellings decode alike.
                FrontData = FrontData.Replace("1", "A");
            }
            else if (UnityEngine.Random.Range(0, 100) > 66)
            {
                FrontData = FrontData.Replace("1", "z");
            }

            if (UnityEngine.Random.Range(0, 100) < 33)
            {
                FrontData = FrontData.Replace("2", "B");
            }
            else if (UnityEngine.Random.Range(0, 100) > 66)
            {
                FrontData = FrontData.Replace("2", "y");
            }

            if (UnityEngine.Random.Range(0, 100) < 33)
            {
                FrontData = FrontData.Replace("3", "C");
            }
            else if (UnityEngine.Random.Range(0, 100) > 66)
            {
                FrontData = FrontData.Replace("3", "x");
            }

            if (UnityEngine.Random.Range(0, 100) < 33)
            {
                FrontData = FrontData.Replace("4", "D");
            }
            else if (UnityEngine.Random.Range(0, 100) > 66)
            {
                FrontData = FrontData.Replace("4", "w");
            }

            if (UnityEngine.Random.Range(0, 100) < 33)
            {
                FrontData = FrontData.Replace("5", "E");
            }
            else if (UnityEngine.Random.Range(0, 100) > 66)
            {
                FrontData = FrontData.Replace("5", "v");
            }

            if (UnityEngine.Random.Range(0, 100) < 33)
            {
                FrontData = FrontData.Replace("6", "F");
            }
            else if (UnityEngine.Random.Range(0, 100) > 66)
            {
                FrontData = FrontData.Replace("6", "u");
            }

            if (UnityEngine.Random.Range(0, 100) < 33)
            {
                FrontData = FrontData.Replace("7", "G");
            }
            else if (UnityEngine.Random.Range(0, 100) > 66)
            {
                FrontData = FrontData.Replace("7", "t");
            }

            if (UnityEngine.Random.Range(0, 100) < 33)
            {
                FrontData = FrontData.Replace("8", "H");
            }
            else if (UnityEngine.Random.Range(0, 100) > 66)
            {
                FrontData = FrontData.Replace("8", "s");
            }

            if (UnityEngine.Random.Range(0, 100) < 33)
            {
                FrontData = FrontData.Replace("9", "I");
            }
            else if (UnityEngine.Random.Range(0, 100) > 66)
            {
                FrontData = FrontData.Replace("9", "r");
            }

            if (UnityEngine.Random.Range(0, 100) < 33)
            {
                FrontData = FrontData.Replace("0", "J");
            }
            else if (UnityEngine.Random.Range(0, 100) > 66)
            {
                FrontData = FrontData.Replace("0", "q");
            }

            if (UnityEngine.Random.Range(0, 100) > 50)
            {
                FrontData = FrontData.Replace("_", "K");
            }
            else
            {
                FrontData = FrontData.Replace("_", "p");
            }

            if (UnityEngine.Random.Range(0, 100) > 50)
            {
                // With 49 in 100 odds every '-' becomes '+'; the decoder turns '+' back into '-'
                // before splitting each pair.
                FrontData = FrontData.Replace("-", "+");
            }
        }

        if (UnityEngine.Random.Range(0, 100) > 50)
        {
            // The upgrade section is closed off by a randomly chosen separator letter.
            SaveData = SaveData + "a" + FrontData;
        }
        else
        {
            SaveData = SaveData + "Z" + FrontData;
        }

        /******************************追加分隔：当前角色经验数值***************************/
        string CharacterExpData = "";
        // Used to leave out the '_' after the last character entry.
        int ExpCount = 0;

        foreach (LvUpCharacterInfo CharacterInfo in QuestData_Calculator.Instance.CharacterInfoList)
        {
            ExpCount++;

            // Each character is written as "TypeID-NowExp", e.g. "1-250", joined by '_'.
            CharacterExpData = CharacterExpData + CharacterInfo.TypeID.ToString() + "-" + CharacterInfo.NowExp.ToString();

            if (ExpCount < QuestData_Calculator.Instance.CharacterInfoList.Count)
            {
                CharacterExpData = CharacterExpData + "_";
            }

            /************************混淆数据加密************************/
            if (UnityEngine.Random.Range(0, 100) < 33)
            {
                FrontData = FrontData.Replace("1", "A");
            }
            else if (UnityEngine.Random.Range(0, 100) > 66)
            {
                FrontData = FrontData.Replace("1", "z");
            }

            if (UnityEngine.Random.Range(0, 100) < 33)
            {
                FrontData = FrontData.Replace("2", "B");
            }
            else if (UnityEngine.Random.Range(0, 100) > 66)
            {
                FrontData = FrontData.Replace("2", "y");
            }

            if (UnityEngine.Random.Range(0, 100) < 33)
            {
                FrontData = FrontData.Replace("3", "C");
            }
            else if (UnityEngine.Random.Range(0, 100) > 66)
            {
                FrontData = FrontData.Replace("3", "x");
            }

            if (UnityEngine.Random.Range(0, 100) < 33)
            {
                FrontData = FrontData.Replace("4", "D");
            }
            else if (UnityEngine.Random.Range(0, 100) > 66)
            {
                FrontData = FrontData.Replace("4", "w");
            }

            if (UnityEngine.Random.Range(0, 100) < 33)
            {
                FrontData = FrontData.Replace("5", "E");
            }
            else if (UnityEngine.Random.Range(0, 100) > 66)
            {
                FrontData = FrontData.Replace("5", "v");
            }

            if (UnityEngine.Random.Range(0, 100) < 33)
            {
                FrontData = FrontData.Replace("6", "F");
            }
            else if (UnityEngine.Random.Range(0, 100) > 66)
            {
                FrontData = FrontData.Replace("6", "u");
            }

            if (UnityEngine.Random.Range(0, 100) < 33)
            {
                FrontData = FrontData.Replace("7", "G");
            }
            else if (UnityEngine.Random.Range(0, 100) > 66)
            {
                FrontData = FrontData.Replace("7", "t");
            }

            if (UnityEngine.Random.Range(0, 100) < 33)
            {
                FrontData = FrontData.Replace("8", "H");
            }
            else if (UnityEngine.Random.Range(0, 100) > 66)
            {
                FrontData = FrontData.Replace("8", "s");
            }

            if (UnityEngine.Random.Range(0, 100) < 33)
            {
                FrontData = FrontData.Replace("9", "I");
            }
            else if (UnityEngine.Random.Range(0, 100) > 66)
            {
                FrontData = FrontData.Replace("9", "r");
            }

            if (UnityEngine.Random.Range(0, 100) < 33)
            {
                FrontData = FrontData.Replace("0", "J");
            }
            else if (UnityEngine.Random.Range(0, 100) > 66)
            {
                FrontData = FrontData.Replace("0", "q");
            }

            if (UnityEngine.Random.Range(0, 100) > 50)
            {
                FrontData = FrontData.Replace("_", "K");
            }
            else
            {
                FrontData = FrontData.Replace("_", "p");
            }

            if (UnityEngine.Random.Range(0, 100) > 50)
            {
                FrontData = FrontData.Replace("-", "+");
            }
        }

        if (UnityEngine.Random.Range(0, 100) > 50)
        {
            // The decoder's reverse table leaves plain digits untouched, so a section written with
            // plain digits parses the same as a substituted one.
            SaveData = SaveData + "a" + CharacterExpData;
        }
        else
        {
            SaveData = SaveData + "Z" + CharacterExpData;
        }

        /******************************追加分隔：Guest数据***************************/
        string GuestData = "";

        // Guests are written as "ID*TotalExp", with '_' between entries and none after the last.
        for (int i = 0; i < QuestData_GuestInfo.Instance.GuestDataList.Count; i++)
        {
            GuestData = GuestData + (QuestData_GuestInfo.Instance.GuestDataList[i].ID).ToString() + "*" + QuestData_GuestInfo.Instance.GuestDataList[i].TotalExp.ToString();

            if (i < QuestData_GuestInfo.Instance.GuestDataList.Count - 1)
            {
                GuestData = GuestData + "_";
            }

            /************************数据加密************************/
            if (UnityEngine.Random.Range(0, 100) < 33)
            {
                GuestData = GuestData.Replace("1", "A");
            }
            else if (UnityEngine.Random.Range(0, 100) > 66)
            {
                GuestData = GuestData.Replace("1", "z");
            }

            if (UnityEngine.Random.Range(0, 100) < 33)
            {
                GuestData = GuestData.Replace("2", "B");
            }
            else if (UnityEngine.Random.Range(0, 100) > 66)
            {
                GuestData = GuestData.Replace("2", "y");
            }

            if (UnityEngine.Random.Range(0, 100) < 33)
            {
                GuestData = GuestData.Replace("3", "C");
            }
            else if (UnityEngine.Random.Range(0, 100) > 66)
            {
                GuestData = GuestData.Replace("3", "x");
            }

            if (UnityEngine.Random.Range(0, 100) < 33)
            {
                GuestData = GuestData.Replace("4", "D");
            }
            else if (UnityEngine.Random.Range(0, 100) > 66)
            {
                GuestData = GuestData.Replace("4", "w");
            }

            if (UnityEngine.Random.Range(0, 100) < 33)
            {
                GuestData = GuestData.Replace("5", "E");
            }
            else if (UnityEngine.Random.Range(0, 100) > 66)
            {
                GuestData = GuestData.Replace("5", "v");
            }

            if (UnityEngine.Random.Range(0, 100) < 33)
            {
                GuestData = GuestData.Replace("6", "F");
            }
            else if (UnityEngine.Random.Range(0, 100) > 66)
            {
                GuestData = GuestData.Replace("6", "u");
            }

            if (UnityEngine.Random.Range(0, 100) < 33)
            {
                GuestData = GuestData.Replace("7", "G");
            }
            else if (UnityEngine.Random.Range(0, 100) > 66)
            {
                GuestData = GuestData.Replace("7", "t");
            }

            if (UnityEngine.Random.Range(0, 100) < 33)
            {
                GuestData = GuestData.Replace("8", "H");
            }
            else if (UnityEngine.Random.Range(0, 100) > 66)
            {
                GuestData = GuestData.Replace("8", "s");
            }

            if (UnityEngine.Random.Range(0, 100) < 33)
            {
                GuestData = GuestData.Replace("9", "I");
            }
            else if (UnityEngine.Random.Range(0, 100) > 66)
            {
                GuestData = GuestData.Replace("9", "r");
            }

            if (UnityEngine.Random.Range(0, 100) < 33)
            {
                GuestData = GuestData.Replace("0", "J");
            }
            else if (UnityEngine.Random.Range(0, 100) > 66)
            {
                GuestData = GuestData.Replace("0", "q");
            }

            if (UnityEngine.Random.Range(0, 100) > 50)
            {
                GuestData = GuestData.Replace("_", "K");
            }
            else
            {
                GuestData = GuestData.Replace("_", "p");
            }

            if (UnityEngine.Random.Range(0, 100) > 50)
            {
                // Every '*' may become '&' with 49 in 100 odds; the decoder maps '&' back to '*'.
                // This causes no clash with the section split, which looks for "|&|".
                GuestData = GuestData.Replace("*", "&");
            }
        }

        if (UnityEngine.Random.Range(0, 100) > 50)
        {
            // The guest section is appended after a random separator letter.
            SaveData = SaveData + "a" + GuestData;
        }
        else
        {
            SaveData = SaveData + "Z" + GuestData;
        }

        /******************************追加分隔：餐品经验***************************/
        string MealData = "";

        // Writes exactly three meals from indices 0 to 2 of MealIDList and MealDataList, so both
        // lists need at least three entries; "i < 2" leaves out the '_' after the third.
        for (int i = 0; i < 3; i++)
        {
            MealData = MealData + (QuestData_Calculator.Instance.MealIDList[i]).ToString() + "-" + QuestData_Calculator.Instance.MealDataList[i].MealExp.ToString();

            if (i < 2)
            {
                MealData = MealData + "_";
            }

            /************************数据加密************************/
            if (UnityEngine.Random.Range(0, 100) < 33)
            {
                MealData = MealData.Replace("1", "A");
            }
            else if (UnityEngine.Random.Range(0, 100) > 66)
            {
                MealData = MealData.Replace("1", "z");
            }

            if (UnityEngine.Random.Range(0, 100) < 33)
            {
                MealData = MealData.Replace("2", "B");
            }
            else if (UnityEngine.Random.Range(0, 100) > 66)
            {
                MealData = MealData.Replace("2", "y");
            }

            if (UnityEngine.Random.Range(0, 100) < 33)
            {
                MealData = MealData.Replace("3", "C");
            }
            else if (UnityEngine.Random.Range(0, 100) > 66)
            {
                MealData = MealData.Replace("3", "x");
            }

            if (UnityEngine.Random.Range(0, 100) < 33)
            {
                MealData = MealData.Replace("4", "D");
            }
            else if (UnityEngine.Random.Range(0, 100) > 66)
            {
                MealData = MealData.Replace("4", "w");
            }

            if (UnityEngine.Random.Range(0, 100) < 33)
            {
                MealData = MealData.Replace("5", "E");
            }
            else if (UnityEngine.Random.Range(0, 100) > 66)
            {
                MealData = MealData.Replace("5", "v");
            }

            if (UnityEngine.Random.Range(0, 100) < 33)
            {
                MealData = MealData.Replace("6", "F");
            }
            else if (UnityEngine.Random.Range(0, 100) > 66)
            {
                MealData = MealData.Replace("6", "u");
            }

            if (UnityEngine.Random.Range(0, 100) < 33)
            {
                MealData = MealData.Replace("7", "G");
            }
            else if (UnityEngine.Random.Range(0, 100) > 66)
            {
                MealData = MealData.Replace("7", "t");
            }

            if (UnityEngine.Random.Range(0, 100) < 33)
            {
                MealData = MealData.Replace("8", "H");
            }
            else if (UnityEngine.Random.Range(0, 100) > 66)
            {
                MealData = MealData.Replace("8", "s");
            }

            if (UnityEngine.Random.Range(0, 100) < 33)
            {
                MealData = MealData.Replace("9", "I");
            }
            else if (UnityEngine.Random.Range(0, 100) > 66)
            {
                MealData = MealData.Replace("9", "r");
            }

            if (UnityEngine.Random.Range(0, 100) < 33)
            {
                MealData = MealData.Replace("0", "J");
            }
            else if (UnityEngine.Random.Range(0, 100) > 66)
            {
                MealData = MealData.Replace("0", "q");
            }

            if (UnityEngine.Random.Range(0, 100) > 50)
            {
                MealData = MealData.Replace("_", "K");
            }
            else
            {
                MealData = MealData.Replace("_", "p");
            }
        }

        if (UnityEngine.Random.Range(0, 100) > 50)
        {
            // The meal section is appended after a random separator letter.
            SaveData = SaveData + "a" + MealData;
        }
        else
        {
            SaveData = SaveData + "Z" + MealData;
        }

        /******************************追加分隔：皮肤数据***************************/
        string SkinData = "";

        // Skins whose IDNum is -1 add no text but still get their '_', so segments can be empty,
        // e.g. "5-2-30__7-1-0". The decoder skips any skin segment that does not split into three
        // parts.
        for (int i = 0; i < LootManager.Instance.SkinList.Count; i++)
        {
            if (LootManager.Instance.SkinList[i].IDNum != -1)
            {
                // Each owned skin is written as "IDNum-Lv-Exp", three numbers joined by '-'.
                SkinData = SkinData + (LootManager.Instance.SkinList[i].IDNum).ToString() + "-" + LootManager.Instance.SkinList[i].Lv.ToString() + "-" + LootManager.Instance.SkinList[i].Exp.ToString();
            }

            if (i < LootManager.Instance.SkinList.Count - 1)
            {
                SkinData = SkinData + "_";
            }

            /************************数据加密************************/
            if (UnityEngine.Random.Range(0, 100) < 33)
            {
                SkinData = SkinData.Replace("1", "A");
            }
            else if (UnityEngine.Random.Range(0, 100) > 66)
            {
                SkinData = SkinData.Replace("1", "z");
            }

            if (UnityEngine.Random.Range(0, 100) < 33)
            {
                SkinData = SkinData.Replace("2", "B");
            }
            else if (UnityEngine.Random.Range(0, 100) > 66)
            {
                SkinData = SkinData.Replace("2", "y");
            }

            if (UnityEngine.Random.Range(0, 100) < 33)
            {
                SkinData = SkinData.Replace("3", "C");
            }
            else if (UnityEngine.Random.Range(0, 100) > 66)
            {
                SkinData = SkinData.Replace("3", "x");
            }

            if (UnityEngine.Random.Range(0, 100) < 33)
            {
                SkinData = SkinData.Replace("4", "D");
            }
            else if (UnityEngine.Random.Range(0, 100) > 66)
            {
                SkinData = SkinData.Replace("4", "w");
            }

            if (UnityEngine.Random.Range(0, 100) < 33)
            {
                SkinData = SkinData.Replace("5", "E");
            }
            else if (UnityEngine.Random.Range(0, 100) > 66)
            {
                SkinData = SkinData.Replace("5", "v");
            }

            if (UnityEngine.Random.Range(0, 100) < 33)
            {
                SkinData = SkinData.Replace("6", "F");
            }
            else if (UnityEngine.Random.Range(0, 100) > 66)
            {
                SkinData = SkinData.Replace("6", "u");
            }

            if (UnityEngine.Random.Range(0, 100) < 33)
            {
                SkinData = SkinData.Replace("7", "G");
            }
            else if (UnityEngine.Random.Range(0, 100) > 66)
            {
                SkinData = SkinData.Replace("7", "t");
            }

            if (UnityEngine.Random.Range(0, 100) < 33)
            {
                SkinData = SkinData.Replace("8", "H");
            }
            else if (UnityEngine.Random.Range(0, 100) > 66)
            {
                SkinData = SkinData.Replace("8", "s");
            }

            if (UnityEngine.Random.Range(0, 100) < 33)
            {
                SkinData = SkinData.Replace("9", "I");
            }
            else if (UnityEngine.Random.Range(0, 100) > 66)
            {
                SkinData = SkinData.Replace("9", "r");
            }

            if (UnityEngine.Random.Range(0, 100) < 33)
            {
                SkinData = SkinData.Replace("0", "J");
            }
            else if (UnityEngine.Random.Range(0, 100) > 66)
            {
                SkinData = SkinData.Replace("0", "q");
            }

            if (UnityEngine.Random.Range(0, 100) > 50)
            {
                SkinData = SkinData.Replace("_", "K");
            }
            else
            {
                SkinData = SkinData.Replace("_", "p");
            }

            if (UnityEngine.Random.Range(0, 100) > 50)
            {
                SkinData = SkinData.Replace("+", "-");
            }
        }

        if (UnityEngine.Random.Range(0, 100) > 50)
        {
            // The skin section is appended after a random separator letter.
            SaveData = SaveData + "a" + SkinData;
        }
        else
        {
            SaveData = SaveData + "Z" + SkinData;
        }

        /******************************追加分隔：装饰数据***************************/
        string DecorationData = "";

        // Each decoration is written as "DecoID-1" when unlocked and "DecoID-0" otherwise, joined
        // by '_'.
        for (int i = 0; i < LootManager.Instance.DecoList.Count; i++)
        {
            if (LootManager.Instance.DecoList[i].Unlock == true)
            {
                DecorationData = DecorationData + (LootManager.Instance.DecoList[i].DecoID).ToString() + "-" + 1;
            }
            else
            {
                DecorationData = DecorationData + (LootManager.Instance.DecoList[i].DecoID).ToString() + "-" + 0;
            }

            if (i < LootManager.Instance.DecoList.Count - 1)
            {
                DecorationData = DecorationData + "_";
            }

            /************************数据加密************************/
            if (UnityEngine.Random.Range(0, 100) < 33)
            {
                SkinData = SkinData.Replace("1", "A");
            }
            else if (UnityEngine.Random.Range(0, 100) > 66)
            {
                SkinData = SkinData.Replace("1", "z");
            }

            if (UnityEngine.Random.Range(0, 100) < 33)
            {
                SkinData = SkinData.Replace("2", "B");
            }
            else if (UnityEngine.Random.Range(0, 100) > 66)
            {
                SkinData = SkinData.Replace("2", "y");
            }

            if (UnityEngine.Random.Range(0, 100) < 33)
            {
                SkinData = SkinData.Replace("3", "C");
            }
            else if (UnityEngine.Random.Range(0, 100) > 66)
            {
                SkinData = SkinData.Replace("3", "x");
            }

            if (UnityEngine.Random.Range(0, 100) < 33)
            {
                SkinData = SkinData.Replace("4", "D");
            }
            else if (UnityEngine.Random.Range(0, 100) > 66)
            {
                SkinData = SkinData.Replace("4", "w");
            }

            if (UnityEngine.Random.Range(0, 100) < 33)
            {
                SkinData = SkinData.Replace("5", "E");
            }
            else if (UnityEngine.Random.Range(0, 100) > 66)
            {
                SkinData = SkinData.Replace("5", "v");
            }

            if (UnityEngine.Random.Range(0, 100) < 33)
            {
                SkinData = SkinData.Replace("6", "F");
            }
            else if (UnityEngine.Random.Range(0, 100) > 66)
            {
                SkinData = SkinData.Replace("6", "u");
            }

            if (UnityEngine.Random.Range(0, 100) < 33)
            {
                SkinData = SkinData.Replace("7", "G");
            }
            else if (UnityEngine.Random.Range(0, 100) > 66)
            {
                SkinData = SkinData.Replace("7", "t");
            }

            if (UnityEngine.Random.Range(0, 100) < 33)
            {
                SkinData = SkinData.Replace("8", "H");
            }
            else if (UnityEngine.Random.Range(0, 100) > 66)
            {
                SkinData = SkinData.Replace("8", "s");
            }

            if (UnityEngine.Random.Range(0, 100) < 33)
            {
                SkinData = SkinData.Replace("9", "I");
            }
            else if (UnityEngine.Random.Range(0, 100) > 66)
            {
                SkinData = SkinData.Replace("9", "r");
            }

            if (UnityEngine.Random.Range(0, 100) < 33)
            {
                SkinData = SkinData.Replace("0", "J");
            }
            else if (UnityEngine.Random.Range(0, 100) > 66)
            {
                SkinData = SkinData.Replace("0", "q");
            }

            if (UnityEngine.Random.Range(0, 100) > 50)
            {
                SkinData = SkinData.Replace("_", "K");
            }
            else
            {
                SkinData = SkinData.Replace("_", "p");
            }

            if (UnityEngine.Random.Range(0, 100) > 50)
            {
                SkinData = SkinData.Replace("+", "-");
            }
        }

        if (UnityEngine.Random.Range(0, 100) > 50)
        {
            // The decoration section is appended after a random separator letter.
            SaveData = SaveData + "a" + DecorationData;
        }
        else
        {
            SaveData = SaveData + "Z" + DecorationData;
        }

        /******************************追加分隔：铜钱数据***************************/
        int Cash = LootManager.Instance.ChinaCoinCount;

        //拆分钱数并赋值
        int HaloChinaCoin_1;
        int HaloChinaCoin_2;
        // Same split as the coin count. A count of 3 passes power 2 (level 2), stops at 4, and
        // keeps 3 - 2 = 1, giving "2_1", which decodes as 2 + 1.
        switch (Cash)
        {
            case 0:
                HaloChinaCoin_1 = 0;
                HaloChinaCoin_2 = 0;
                break;
            case 1:
                HaloChinaCoin_1 = 0;
                HaloChinaCoin_2 = 1;
                break;
            default:
                HaloChinaCoin_1 = 1;
                HaloChinaCoin_2 = 0;
                int Power_2 = 1;
                bool Cycle_2 = false;
                while (Cycle_2 == false)
                {
                    Power_2 *= 2;
                    if (Power_2 < Cash)
                    {
                        HaloChinaCoin_1 += 1;
                    }
                    else
                    {
                        HaloChinaCoin_2 = Cash - (Power_2 / 2);
                        Cycle_2 = true;
                    }
                }
                break;
        }

        // Unlike the first section, this pair has no filler and no '^'; the decoder splits it on
        // '_' alone.
        string Back = HaloChinaCoin_1.ToString() + "_" + HaloChinaCoin_2.ToString();

        /************************数据加密************************/
        if (UnityEngine.Random.Range(0, 100) < 33)
        {
            // The same three-way digit roll is applied to this last section before it is appended.
            Back = Back.Replace("1", "A");
        }
        else if (UnityEngine.Random.Range(0, 100) > 66)
        {
            Back = Back.Replace("1", "z");
        }

        if (UnityEngine.Random.Range(0, 100) < 33)
        {
            Back = Back.Replace("2", "B");
        }
        else if (UnityEngine.Random.Range(0, 100) > 66)
        {
            Back = Back.Replace("2", "y");
        }

        if (UnityEngine.Random.Range(0, 100) < 33)
        {
            Back = Back.Replace("3", "C");
        }
        else if (UnityEngine.Random.Range(0, 100) > 66)
        {
            Back = Back.Replace("3", "x");
        }

        if (UnityEngine.Random.Range(0, 100) < 33)
        {
            Back = Back.Replace("4", "D");
        }
        else if (UnityEngine.Random.Range(0, 100) > 66)
        {
            Back = Back.Replace("4", "w");
        }

        if (UnityEngine.Random.Range(0, 100) < 33)
        {
            Back = Back.Replace("5", "E");
        }
        else if (UnityEngine.Random.Range(0, 100) > 66)
        {
            Back = Back.Replace("5", "v");
        }

        if (UnityEngine.Random.Range(0, 100) < 33)
        {
            Back = Back.Replace("6", "F");
        }
        else if (UnityEngine.Random.Range(0, 100) > 66)
        {
            Back = Back.Replace("6", "u");
        }

        if (UnityEngine.Random.Range(0, 100) < 33)
        {
            Back = Back.Replace("7", "G");
        }
        else if (UnityEngine.Random.Range(0, 100) > 66)
        {
            Back = Back.Replace("7", "t");
        }

        if (UnityEngine.Random.Range(0, 100) < 33)
        {
            Back = Back.Replace("8", "H");
        }
        else if (UnityEngine.Random.Range(0, 100) > 66)
        {
            Back = Back.Replace("8", "s");
        }

        if (UnityEngine.Random.Range(0, 100) < 33)
        {
            Back = Back.Replace("9", "I");
        }
        else if (UnityEngine.Random.Range(0, 100) > 66)
        {
            Back = Back.Replace("9", "r");
        }

        if (UnityEngine.Random.Range(0, 100) < 33)
        {
            Back = Back.Replace("0", "J");
        }
        else if (UnityEngine.Random.Range(0, 100) > 66)
        {
            Back = Back.Replace("0", "q");
        }

        if (UnityEngine.Random.Range(0, 100) > 50)
        {
            // '_' is always replaced by 'K' or 'p', and the decoder restores both to '_'.
            Back = Back.Replace("_", "K");
        }
        else
        {
            Back = Back.Replace("_", "p");
        }

        if (UnityEngine.Random.Range(0, 100) > 50)
        {
            // The cash section is the last real section, at field index 10 once the code is split.
            SaveData = SaveData + "a" + Back;
        }
        else
        {
            SaveData = SaveData + "Z" + Back;
        }

        /******************************追加分隔：无用数据***************************/
        if (UnityEngine.Random.Range(0, 100) > 50)
        {
            // Wraps the code in a random number on each side, with separators, so it neither
            // starts nor ends with real data. After splitting, the fields are: 0 prefix, 1
            // currencies and candy, 2 the "7" marker, 3 scores, 4 upgrades, 5 characters, 6
            // guests, 7 meals, 8 skins, 9 decorations, 10 cash, 11 suffix. That makes twelve
            // fields.
            SaveData = UnityEngine.Random.Range(10, 10000).ToString() + "Z" + SaveData + "a" + UnityEngine.Random.Range(1000, 20000).ToString();
        }
        else
        {
            SaveData = UnityEngine.Random.Range(10, 10000).ToString() + "a" + SaveData + "Z" + UnityEngine.Random.Range(1000, 20000).ToString();
        }

        // Only now does the player see the code; the same field is read back by
        // Cmd_ReturnSaveData.
        Result.text = SaveData;
    }

    /// <summary>
    /// Turns the text in Result back into game state. It first swaps both 'Z' and 'a' for "|&amp;|"
    /// and splits on that, which gives the field layout built by the export. Every return of false
    /// happens while parsing, before any file is deleted or any value is assigned, so a rejected
    /// code leaves the game untouched. It returns true after saving and starting the scene change.
    /// </summary>
    public bool Cmd_ReturnSaveData()
    {
        //拆字符串
        string[] CompleteData = Result.text.Replace("Z", "|&|").Replace("a", "|&|").Split("|&|");

        //数量不对则质疑数据
        if (CompleteData.Length < 9)
        {
            // Fewer than nine fields means the required sections up to the meals cannot all be
            // present.
            return false;
        }

        /****************************解数据***********************/
        string BlockData = CompleteData[1];

        //解密名称
        BlockData = BlockData.Replace("A", "1");
        // Reverses the generic digit substitution: uppercase A to J stand for 1 to 9 and then 0.
        // No letter is also a digit, so the order of these calls does not matter.
        BlockData = BlockData.Replace("B", "2");
        BlockData = BlockData.Replace("C", "3");
        BlockData = BlockData.Replace("D", "4");
        BlockData = BlockData.Replace("E", "5");
        BlockData = BlockData.Replace("F", "6");
        BlockData = BlockData.Replace("G", "7");
        BlockData = BlockData.Replace("H", "8");
        BlockData = BlockData.Replace("I", "9");
        BlockData = BlockData.Replace("J", "0");

        // Lowercase z down to q also stand for 1 to 9 and then 0, so both spellings of a digit
        // decode alike.
        BlockData = BlockData.Replace("z", "1");
        BlockData = BlockData.Replace("y", "2");
        BlockData = BlockData.Replace("x", "3");
        BlockData = BlockData.Replace("w", "4");
        BlockData = BlockData.Replace("v", "5");
        BlockData = BlockData.Replace("u", "6");
        BlockData = BlockData.Replace("t", "7");
        BlockData = BlockData.Replace("s", "8");
        BlockData = BlockData.Replace("r", "9");
        BlockData = BlockData.Replace("q", "0");

        // Both 'K' and 'p' are restored to '_' before the pairs are split.
        BlockData = BlockData.Replace("K", "_");
        BlockData = BlockData.Replace("p", "_");

        // Splits "coin^filler^candy". Part 1 is the random filler and is never read.
        string[] BackData = BlockData.Split("^");

        //验证分段是否正常
        if (BackData.Length < 2)
        {
            // A missing '^' means field 1 is not a currency section; the decoded text is logged
            // and the code rejected.
            Debug.Log("总金额" + BlockData);
            return false;
        }

        //验证货币
        string[] MoneyData = BackData[0].Split("_");
        // The coin part must hold both level and remainder, e.g. "4_2".
        if (MoneyData.Length < 2)
        {
            Debug.Log("货币分值" + BackData[0]);

            return false;
        }
        int CoinLevel = 0;

        if (int.TryParse(MoneyData[0], out CoinLevel) == false)
        {
            Debug.Log("金币值" + MoneyData[0]);
            return false;
        }
        int CoinRemainder = 0;
        if (int.TryParse(MoneyData[1], out CoinRemainder) == false)
        {
            Debug.Log("金币零钱" + MoneyData[0]);

            return false;
        }

        // Rebuilds the count as 2^(level-1) + remainder. A level of 0 keeps Halo at 0, so "0_1"
        // gives 1; "4_2" doubles 1 three times to 8 and adds 2 to give 10.
        int Halo = 0;
        if (CoinLevel > 0)
        {
            Halo = 1;
            for (int i = 0; i < CoinLevel - 1; i++)
            {
                Halo = Halo * 2;
            }
        }

        Halo = Halo + CoinRemainder;

        //验证拐棍糖
        int HaloCandy = 0;
        // Candy is read only when there are exactly three '^' parts. Otherwise HaloCandy stays 0,
        // and that 0 later replaces the current candy count.
        if (BackData.Length == 3)
        {
            string[] CandyData = BackData[2].Split("_");
            if (CandyData.Length < 2)
            {
                Debug.Log("拐棍糖总额" + MoneyData[0]);

                return false;
            }

            int CandyLevel = 0;

            if (int.TryParse(CandyData[0], out CandyLevel) == false)
            {
                Debug.Log("拐棍糖值" + MoneyData[0]);

                return false;
            }

            int CandyRemainder = 0;
            if (int.TryParse(CandyData[1], out CandyRemainder) == false)
            {
                Debug.Log("拐棍糖零钱" + MoneyData[0]);
                return false;
            }

            // Same rebuild as the coins, e.g. "3_1" gives 4 + 1 = 5.
            if (CandyLevel > 0)
            {
                HaloCandy = 1;
                for (int i = 0; i < CandyLevel - 1; i++)
                {
                    HaloCandy = HaloCandy * 2;
                }
            }

            HaloCandy = HaloCandy + CandyRemainder;
        }

        //解析 总分数据
        BlockData = CompleteData[3];

        // Field 3 is the score section. Each character is expanded back to the exact digit run
        // Cmd_ChangeString replaced, using the same sets as the replacement lists. '9' and '8' are
        // the only digit keys, and no expansion produces them, so the expansions cannot be
        // re-expanded.
        BlockData = BlockData.Replace("9", "66666");
        BlockData = BlockData.Replace("q", "66666");
        BlockData = BlockData.Replace("w", "66666");
        BlockData = BlockData.Replace("A", "66666");
        BlockData = BlockData.Replace("K", "66666");
        BlockData = BlockData.Replace("L", "66666");

        BlockData = BlockData.Replace("M", "656");
        BlockData = BlockData.Replace("N", "656");
        BlockData = BlockData.Replace("O", "656");
        BlockData = BlockData.Replace("P", "656");

        BlockData = BlockData.Replace("8", "666");
        BlockData = BlockData.Replace("t", "666");
        BlockData = BlockData.Replace("y", "666");
        BlockData = BlockData.Replace("B", "666");

        BlockData = BlockData.Replace("p", "65");
        BlockData = BlockData.Replace("!", "65");
        BlockData = BlockData.Replace("o", "65");
        BlockData = BlockData.Replace("C", "65");

        BlockData = BlockData.Replace("@", "46");
        BlockData = BlockData.Replace("d", "46");
        BlockData = BlockData.Replace("f", "46");
        BlockData = BlockData.Replace("D", "46");

        BlockData = BlockData.Replace("j", "45");
        BlockData = BlockData.Replace("#", "45");
        BlockData = BlockData.Replace("k", "45");
        BlockData = BlockData.Replace("E", "45");

        BlockData = BlockData.Replace("$", "44");
        BlockData = BlockData.Replace("x", "44");
        BlockData = BlockData.Replace("c", "44");
        BlockData = BlockData.Replace("F", "44");

        BlockData = BlockData.Replace("%", "43");
        BlockData = BlockData.Replace("m", "43");
        BlockData = BlockData.Replace("n", "43");
        BlockData = BlockData.Replace("G", "43");

        BlockData = BlockData.Replace("r", "22");
        BlockData = BlockData.Replace("g", "22");
        BlockData = BlockData.Replace("*", "22");
        BlockData = BlockData.Replace("H", "22");

        BlockData = BlockData.Replace("u", "21");
        BlockData = BlockData.Replace("&", "21");
        BlockData = BlockData.Replace("i", "21");
        BlockData = BlockData.Replace("I", "21");

        BlockData = BlockData.Replace("h", "7");
        BlockData = BlockData.Replace("~", "7");
        BlockData = BlockData.Replace("s", "7");
        BlockData = BlockData.Replace("J", "7");

        // After expansion, the string holds one digit per level entry; it is split into
        // single-character strings.
        List<string> FinalResult_1 = new List<string>();

        while (BlockData != "")
        {
            Char FirstChar = BlockData.ToCharArray()[0];
            FinalResult_1.Add(FirstChar.ToString());
            BlockData = BlockData.Substring(1);
        }

        // Maps each digit back to "score+flag". '7' becomes "0+0", so the perfect flag of a zero
        // score is not kept. Any other character is left as it is and then fails the two-part
        // check below.
        for (int i = 0; i < FinalResult_1.Count; i++)
        {
            switch (FinalResult_1[i])
            {
                case "1":
                    FinalResult_1[i] = "2+0";
                    break;

                case "2":
                    FinalResult_1[i] = "2+1";
                    break;

                case "3":
                    FinalResult_1[i] = "4+0";
                    break;

                case "4":
                    FinalResult_1[i] = "4+1";
                    break;

                case "5":
                    FinalResult_1[i] = "6+0";
                    break;

                case "6":
                    FinalResult_1[i] = "6+1";
                    break;

                case "7":
                    FinalResult_1[i] = "0+0";
                    break;

                default:
                    break;
            }
        }

        List<int> ScoreInt = new List<int>();
        List<int> WasteInt = new List<int>();

        // Each entry must split into exactly two integers, e.g. "4+1" gives score 4 and flag 1;
        // the lists stay index-aligned with the levels.
        foreach (string NewScore in FinalResult_1)
        {
            string[] BackScore = NewScore.Split("+");

            //验证分隔
            if (BackScore.Length != 2)
            {
                Debug.Log("错误关卡数据" + NewScore);
                return false;
            }

            int Score = -9999;
            if (int.TryParse(BackScore[0], out Score) == true)
            {
                ScoreInt.Add(Score);
            }
            else
            {
                Debug.Log("错误关卡" + BackScore[0]);


                return false;
            }

            int Waste = -9999;
            if (int.TryParse(BackScore[1], out Waste) == true)
            {
                WasteInt.Add(Waste);
            }
            else
            {
                Debug.Log("错误得分" + BackScore[0]);
                return false;
            }
        }

        // Field 2 is the "7" marker written before the scores. It goes through the same decoding
        // and yields "0+0", and if it decodes to anything malformed the whole code is rejected.
        BlockData = CompleteData[2];

        BlockData = BlockData.Replace("9", "66666");
        BlockData = BlockData.Replace("q", "66666");
        BlockData = BlockData.Replace("w", "66666");
        BlockData = BlockData.Replace("A", "66666");
        BlockData = BlockData.Replace("K", "66666");
        BlockData = BlockData.Replace("L", "66666");

        BlockData = BlockData.Replace("M", "656");
        BlockData = BlockData.Replace("N", "656");
        BlockData = BlockData.Replace("O", "656");
        BlockData = BlockData.Replace("P", "656");

        BlockData = BlockData.Replace("8", "666");
        BlockData = BlockData.Replace("t", "666");
        BlockData = BlockData.Replace("y", "666");
        BlockData = BlockData.Replace("B", "666");

        BlockData = BlockData.Replace("p", "65");
        BlockData = BlockData.Replace("!", "65");
        BlockData = BlockData.Replace("o", "65");
        BlockData = BlockData.Replace("C", "65");

        BlockData = BlockData.Replace("@", "46");
        BlockData = BlockData.Replace("d", "46");
        BlockData = BlockData.Replace("f", "46");
        BlockData = BlockData.Replace("D", "46");

        BlockData = BlockData.Replace("j", "45");
        BlockData = BlockData.Replace("#", "45");
        BlockData = BlockData.Replace("k", "45");
        BlockData = BlockData.Replace("E", "45");

        BlockData = BlockData.Replace("$", "44");
        BlockData = BlockData.Replace("x", "44");
        BlockData = BlockData.Replace("c", "44");
        BlockData = BlockData.Replace("F", "44");

        BlockData = BlockData.Replace("%", "43");
        BlockData = BlockData.Replace("m", "43");
        BlockData = BlockData.Replace("n", "43");
        BlockData = BlockData.Replace("G", "43");

        BlockData = BlockData.Replace("r", "22");
        BlockData = BlockData.Replace("g", "22");
        BlockData = BlockData.Replace("*", "22");
        BlockData = BlockData.Replace("H", "22");

        BlockData = BlockData.Replace("u", "21");
        BlockData = BlockData.Replace("&", "21");
        BlockData = BlockData.Replace("i", "21");
        BlockData = BlockData.Replace("I", "21");

        BlockData = BlockData.Replace("h", "7");
        BlockData = BlockData.Replace("~", "7");
        BlockData = BlockData.Replace("s", "7");
        BlockData = BlockData.Replace("J", "7");

        List<string> FinalResult_2 = new List<string>();

        while (BlockData != "")
        {
            Char FirstChar = BlockData.ToCharArray()[0];
            FinalResult_2.Add(FirstChar.ToString());
            BlockData = BlockData.Substring(1);
        }

        for (int i = 0; i < FinalResult_2.Count; i++)
        {
            switch (FinalResult_2[i])
            {
                case "1":
                    FinalResult_2[i] = "2+0";
                    break;

                case "2":
                    FinalResult_2[i] = "2+1";
                    break;

                case "3":
                    FinalResult_2[i] = "4+0";
                    break;

                case "4":
                    FinalResult_2[i] = "4+1";
                    break;

                case "5":
                    FinalResult_2[i] = "6+0";
                    break;

                case "6":
                    FinalResult_2[i] = "6+1";
                    break;

                case "7":
                    FinalResult_2[i] = "0+0";
                    break;

                default:
                    break;
            }
        }

        List<int> ComInt = new List<int>();
        List<int> WasteInt2 = new List<int>();

        foreach (string NewCom in FinalResult_2)
        {
            string[] BackScore = NewCom.Split("+");

            //验证分隔
            if (BackScore.Length != 2)
            {
                return false;
            }

            int Com = -9999;
            if (int.TryParse(BackScore[0], out Com) == true)
            {
                ComInt.Add(Com);
            }
            else
            {
                return false;
            }

            int Waste = -9999;
            if (int.TryParse(BackScore[1], out Waste) == true)
            {
                WasteInt2.Add(Waste);
            }
            else
            {
                return false;
            }
        }

        //解析 升级项（IDNum + ‘-‘ + Lv）的PreLv
        BlockData = CompleteData[4].Replace("A", "1").Replace("B", "2").Replace("C", "3").Replace("D", "4").Replace("E", "5").Replace("F", "6").Replace("G", "7").Replace("H", "8").Replace("I", "9").Replace("J", "0").Replace("z", "1").Replace("y", "2").Replace("x", "3").Replace("w", "4").Replace("v", "5").Replace("u", "6").Replace("t", "7").Replace("s", "8").Replace("r", "9").Replace("q", "0").Replace("K", "_").Replace("p", "_").Replace("+", "-");

        // Field 4 goes through the generic table plus '+' back to '-', and each "IDNum-level" pair
        // is stored as a Vector2Int. An empty section splits into one empty segment, which fails
        // the two-part check and rejects the code.
        List<Vector2Int> PreLv = new List<Vector2Int>();

        foreach (string NewScore in BlockData.Split("_"))
        {
            // Each upgrade segment must split into exactly two integers; any other shape rejects
            // the whole code.
            string[] BackScore = NewScore.Split("-");

            //验证分隔
            if (BackScore.Length != 2)
            {
                Debug.Log("错误升级项信息" + NewScore);
                return false;
            }

            int PreID = -9999;
            if (int.TryParse(BackScore[0], out PreID) == false)
            {
                Debug.Log("错误升级项" + BackScore[0]);
                return false;
            }

            int PreValue = -9999;
            if (int.TryParse(BackScore[1], out PreValue) == false)
            {
                Debug.Log("错误升级项等级" + BackScore[1]);
                return false;
            }

            Vector2Int NewInt = new Vector2Int(PreID, PreValue);
            PreLv.Add(NewInt);
        }

        //解析 角色的数据
        BlockData = CompleteData[5].Replace("A", "1").Replace("B", "2").Replace("C", "3").Replace("D", "4").Replace("E", "5").Replace("F", "6").Replace("G", "7").Replace("H", "8").Replace("I", "9").Replace("J", "0").Replace("z", "1").Replace("y", "2").Replace("x", "3").Replace("w", "4").Replace("v", "5").Replace("u", "6").Replace("t", "7").Replace("s", "8").Replace("r", "9").Replace("q", "0").Replace("K", "_").Replace("p", "_").Replace("+", "-");

        // Field 5 is decoded the same way into (TypeID, value) pairs; the second number is later
        // written to the character's NowExp.
        List<Vector2Int> NowExp = new List<Vector2Int>();

        foreach (string NewScore in BlockData.Split("_"))
        {
            string[] BackScore = NewScore.Split("-");

            //验证分隔
            if (BackScore.Length != 2)
            {
                Debug.Log("错误角色信息" + NewScore);
                return false;
            }

            int CharacterID = -9999;
            if (int.TryParse(BackScore[0], out CharacterID) == false)
            {
                Debug.Log("错误角色ID" + BackScore[0]);
                return false;
            }

            int CharacterLv = -9999;
            if (int.TryParse(BackScore[1], out CharacterLv) == false)
            {
                Debug.Log("错误角色等级" + BackScore[1]);
                return false;
            }

            Vector2Int NewInt = new Vector2Int(CharacterID, CharacterLv);
            NowExp.Add(NewInt);
        }

        //解析 Guest
        BlockData = CompleteData[6].Replace("A", "1").Replace("B", "2").Replace("C", "3").Replace("D", "4").Replace("E", "5").Replace("F", "6").Replace("G", "7").Replace("H", "8").Replace("I", "9").Replace("J", "0").Replace("z", "1").Replace("y", "2").Replace("x", "3").Replace("w", "4").Replace("v", "5").Replace("u", "6").Replace("t", "7").Replace("s", "8").Replace("r", "9").Replace("q", "0").Replace("K", "_").Replace("p", "_").Replace("&", "*");

        // Field 6 also restores '&' to '*' and splits each guest on '*' into (ID, TotalExp).
        List<Vector2Int> GuestData = new List<Vector2Int>();

        foreach (string NewScore in BlockData.Split("_"))
        {
            string[] BackScore = NewScore.Split("*");

            //验证分隔
            if (BackScore.Length != 2)
            {
                Debug.Log("错误顾客信息" + NewScore);
                return false;
            }

            int GuestID = -9999;
            if (int.TryParse(BackScore[0], out GuestID) == false)
            {
                Debug.Log("错误顾客ID" + BackScore[0]);
                return false;
            }

            int GuestLv = -9999;
            if (int.TryParse(BackScore[1], out GuestLv) == false)
            {
                Debug.Log("错误顾客等级" + BackScore[0]);
                return false;
            }

            Vector2Int NewInt = new Vector2Int(GuestID, GuestLv);
            GuestData.Add(NewInt);
        }

        //解析 餐品经验数据
        BlockData = CompleteData[7].Replace("A", "1").Replace("B", "2").Replace("C", "3").Replace("D", "4").Replace("E", "5").Replace("F", "6").Replace("G", "7").Replace("H", "8").Replace("I", "9").Replace("J", "0").Replace("z", "1").Replace("y", "2").Replace("x", "3").Replace("w", "4").Replace("v", "5").Replace("u", "6").Replace("t", "7").Replace("s", "8").Replace("r", "9").Replace("q", "0").Replace("K", "_").Replace("p", "_").Replace("+", "-");

        // Field 7 yields the meal pairs (meal id, MealExp); their order matters because they are
        // later written back by index.
        List<Vector2Int> MealData = new List<Vector2Int>();

        foreach (string NewScore in BlockData.Split("_"))
        {
            string[] BackScore = NewScore.Split("-");

            //验证分隔
            if (BackScore.Length != 2)
            {
                Debug.Log("错误餐品信息" + NewScore);
                return false;
            }

            int MealID = -9999;
            if (int.TryParse(BackScore[0], out MealID) == false)
            {
                Debug.Log("错误餐品信息" + BackScore[0]);
                return false;
            }

            int MealExp = -9999;
            if (int.TryParse(BackScore[1], out MealExp) == false)
            {
                Debug.Log("错误餐品等级" + BackScore[1]);
                return false;
            }

            Vector2Int NewInt = new Vector2Int(MealID, MealExp);
            MealData.Add(NewInt);
        }

        //皮肤经验数据
        List<Vector3Int> SkinData = new List<Vector3Int>();

        // Field 8 is optional. Unlike the required sections, a malformed skin segment is logged
        // and skipped with continue rather than rejecting the code.
        if (CompleteData.Length >= 9)
        {
            BlockData = CompleteData[8];
            BlockData = BlockData.Replace("A", "1");
            BlockData = BlockData.Replace("B", "2");
            BlockData = BlockData.Replace("C", "3");
            BlockData = BlockData.Replace("D", "4");
            BlockData = BlockData.Replace("E", "5");
            BlockData = BlockData.Replace("F", "6");
            BlockData = BlockData.Replace("G", "7");
            BlockData = BlockData.Replace("H", "8");
            BlockData = BlockData.Replace("I", "9");
            BlockData = BlockData.Replace("J", "0");

            BlockData = BlockData.Replace("z", "1");
            BlockData = BlockData.Replace("y", "2");
            BlockData = BlockData.Replace("x", "3");
            BlockData = BlockData.Replace("w", "4");
            BlockData = BlockData.Replace("v", "5");
            BlockData = BlockData.Replace("u", "6");
            BlockData = BlockData.Replace("t", "7");
            BlockData = BlockData.Replace("s", "8");
            BlockData = BlockData.Replace("r", "9");
            BlockData = BlockData.Replace("q", "0");

            BlockData = BlockData.Replace("K", "_");
            BlockData = BlockData.Replace("p", "_");
            BlockData = BlockData.Replace("+", "-");

            Debug.LogError("皮肤数据：" + BlockData);

            List<string> ResultData = new List<string>();

            // Builds the list of '_' segments; the empty segments left by skins with IDNum -1 fail
            // the three-part check below and are skipped.
            for (int i = 0; i < BlockData.Split("_").Length; i++)
            {
                ResultData.Add(BlockData.Split("_")[i]);
            }

            foreach (string NewResult in ResultData)
            {
                //拆分
                string[] History = NewResult.Split("-");

                // A skin needs exactly id, level and experience, e.g. "5-2-30".
                if (History.Length != 3)
                {
                    Debug.Log("错误皮肤数据" + NewResult);
                    continue;
                }

                int FindSkinID = -9999;

                if (int.TryParse(History[0], out FindSkinID) == false)
                {
                    Debug.Log("错误皮肤id" + History[0]);
                    continue;
                }

                int FindSkinLv = -9999;

                if (int.TryParse(History[1], out FindSkinLv) == false)
                {
                    Debug.Log("错误皮肤等级" + History[1]);
                    continue;
                }

                int FindSkinExp = -9999;

                if (int.TryParse(History[2], out FindSkinExp) == false)
                {
                    Debug.Log("错误皮肤经验" + History[2]);
                    continue;
                }

                Vector3Int NewExp = new Vector3Int(FindSkinID, FindSkinLv, FindSkinExp);
                SkinData.Add(NewExp);
            }
        }

        //装饰数据
        List<Vector2Int> DecorationData = new List<Vector2Int>();

        // Field 9 is optional and uses the same skip-on-error rule, producing (DecoID, state)
        // pairs.
        if (CompleteData.Length >= 10)
        {
            BlockData = CompleteData[9];
            BlockData = BlockData.Replace("A", "1");
            BlockData = BlockData.Replace("B", "2");
            BlockData = BlockData.Replace("C", "3");
            BlockData = BlockData.Replace("D", "4");
            BlockData = BlockData.Replace("E", "5");
            BlockData = BlockData.Replace("F", "6");
            BlockData = BlockData.Replace("G", "7");
            BlockData = BlockData.Replace("H", "8");
            BlockData = BlockData.Replace("I", "9");
            BlockData = BlockData.Replace("J", "0");

            BlockData = BlockData.Replace("z", "1");
            BlockData = BlockData.Replace("y", "2");
            BlockData = BlockData.Replace("x", "3");
            BlockData = BlockData.Replace("w", "4");
            BlockData = BlockData.Replace("v", "5");
            BlockData = BlockData.Replace("u", "6");
            BlockData = BlockData.Replace("t", "7");
            BlockData = BlockData.Replace("s", "8");
            BlockData = BlockData.Replace("r", "9");
            BlockData = BlockData.Replace("q", "0");

            BlockData = BlockData.Replace("K", "_");
            BlockData = BlockData.Replace("p", "_");
            BlockData = BlockData.Replace("+", "-");

            Debug.LogError("装饰数据：" + BlockData);

            List<string> ResultData = new List<string>();

            for (int i = 0; i < BlockData.Split("_").Length; i++)
            {
                ResultData.Add(BlockData.Split("_")[i]);
            }

            foreach (string NewResult in ResultData)
            {
                //拆分
                string[] History = NewResult.Split("-");

                // A decoration needs exactly id and state, e.g. "12-1".
                if (History.Length != 2)
                {
                    Debug.Log("错误装饰信息" + NewResult);
                    continue;
                }

                int FindDoecID = -9999;

                if (int.TryParse(History[0], out FindDoecID) == false)
                {
                    Debug.Log("错误装饰ID" + History[0]);
                    continue;
                }

                int FindDecoState = -9999;

                if (int.TryParse(History[1], out FindDecoState) == false)
                {
                    Debug.Log("错误装饰状态" + History[1]);
                    continue;
                }

                Vector2Int NewExp = new Vector2Int(FindDoecID, FindDecoState);
                DecorationData.Add(NewExp);
            }
        }

        //解析 铜钱
        int Cash = 0;

        // Field 10 is optional. If it is missing, Cash stays 0, and that 0 later replaces the
        // current count.
        if (CompleteData.Length >= 11)
        {
            BlockData = CompleteData[10].Replace("A", "1").Replace("B", "2").Replace("C", "3").Replace("D", "4").Replace("E", "5").Replace("F", "6").Replace("G", "7").Replace("H", "8").Replace("I", "9").Replace("J", "0").Replace("z", "1").Replace("y", "2").Replace("x", "3").Replace("w", "4").Replace("v", "5").Replace("u", "6").Replace("t", "7").Replace("s", "8").Replace("r", "9").Replace("q", "0").Replace("K", "_").Replace("p", "_");

            string[] CashData = BlockData.Split("_");
            if (CashData.Length < 2)
            {
                Debug.Log("铜钱分值" + BackData[0]);
            }
            else
            {
                int CashLevel = 0;

                // Parse failures here only log. TryParse leaves the failed value at 0 and parsing
                // carries on, so a bad level still yields just the remainder.
                if (int.TryParse(CashData[0], out CashLevel) == false)
                {
                    Debug.Log("铜钱值" + CashData[0]);
                }
                int CashRemainder = 0;
                if (int.TryParse(CashData[1], out CashRemainder) == false)
                {
                    Debug.Log("铜钱零钱" + CashData[1]);
                }

                // Same rebuild as the coins, e.g. "2_1" gives 2 + 1 = 3.
                if (CashLevel > 0)
                {
                    Cash = 1;
                    for (int i = 0; i < CashLevel - 1; i++)
                    {
                        Cash = Cash * 2;
                    }
                }

                Cash = Cash + CashRemainder;
            }
        }

        //向存档中保存
        if (QuestData_Calculator.Instance.loadingDevice != 1)
        {
            // From here on, state changes. When loadingDevice is not 1, the five JSON files under
            // persistentDataPath/Save are deleted first, each only if it exists.
            string SavePath_0 = Path.Combine(Application.persistentDataPath, "Save", "ScoreInfo_F.json");
            if (File.Exists(SavePath_0) == true) File.Delete(SavePath_0);

            string SavePath_1 = Path.Combine(Application.persistentDataPath, "Save", "GuestData.json");
            if (File.Exists(SavePath_1) == true) File.Delete(SavePath_1);

            string SavePath_2 = Path.Combine(Application.persistentDataPath, "Save", "MealData.json");
            if (File.Exists(SavePath_2) == true) File.Delete(SavePath_2);

            string SavePath_3 = Path.Combine(Application.persistentDataPath, "Save", "LootData.json");
            if (File.Exists(SavePath_3) == true) File.Delete(SavePath_3);

            string SavePath_4 = Path.Combine(Application.persistentDataPath, "Save", "DecoData.json");
            if (File.Exists(SavePath_4) == true) File.Delete(SavePath_4);
        }

        // These run before any imported value is assigned, so the loops below overwrite what they
        // set wherever an ID or index matches.
        Manager.Cmd_BaseQuestDataConfirm();
        Manager.Cmd_QuestScoreConfirm();

        // Upgrades are matched by IDNum, and the first matching pair wins. Upgrades missing from
        // the code keep their current level, and pairs with no matching upgrade are ignored.
        foreach (LvUpInfo NewLv in QuestData_Calculator.Instance.LvUpInfoList)
        {
            foreach (Vector2Int NewVector2_0 in PreLv)
            {
                if (NewVector2_0.x == NewLv.IDNum)
                {
                    NewLv.NowLv = NewVector2_0.y;

                    break;
                }
            }
        }

        // Characters are matched by TypeID in the same way and get the decoded value as NowExp.
        foreach (LvUpCharacterInfo NewLv_0 in QuestData_Calculator.Instance.CharacterInfoList)
        {
            foreach (Vector2Int NewVector2_0 in NowExp)
            {
                if (NewVector2_0.x == NewLv_0.TypeID)
                {
                    NewLv_0.NowExp = NewVector2_0.y;

                    break;
                }
            }
        }

        Manager.Cmd_CharacterExpConfirm();

        //加载分值
        Manager.Coin = Halo;

        // Scores are written by position and stop at the end of AllScoreInfo. Levels after the
        // last encoded entry keep their values. A flag of 1 sets both NoWaste and CompleteOrder to
        // true, and a flag of 0 leaves them as they were.
        for (int i = 0; i < ScoreInt.Count; i++)
        {
            if (i < Manager.AllScoreInfo.Count)
            {
                Manager.AllScoreInfo[i].Score = ScoreInt[i];

                if (WasteInt[i] == 1)
                {
                    Manager.AllScoreInfo[i].NoWaste = true;

                    Manager.AllScoreInfo[i].CompleteOrder = true;
                }
            }
        }

        // Cmd_SaveScoreData runs after Coin and the scores are set, so it sees the imported
        // values.
        Manager.Cmd_SaveScoreData();

        // Guests are matched by ID, and the decoded number replaces TotalExp.
        foreach (GuestData NewGuet in QuestData_GuestInfo.Instance.GuestDataList)
        {
            foreach (Vector2Int NewVector2_0 in GuestData)
            {
                if (NewVector2_0.x == NewGuet.ID)
                {
                    NewGuet.TotalExp = NewVector2_0.y;

                    break;
                }
            }
        }

        // Saving runs before the level confirmation, and both run after all TotalExp values are
        // set.
        QuestData_GuestInfo.Instance.Cmd_SaveGuestInfo();
        QuestData_GuestInfo.Instance.Cmd_GuestLvConfirm();

        // The loot data is loaded before candy, cash and skins are assigned, so whatever this call
        // reads is replaced by the imported values.
        LootManager.Instance.Cmd_LoadLootInfo();

        //重置拐棍糖
        LootManager.Instance.CandyCount = HaloCandy;

        //重置铜钱
        LootManager.Instance.ChinaCoinCount = Cash;

        // Each decoded skin updates the first skin with the same IDNum; skins not in the code keep
        // their Lv and Exp.
        if (SkinData.Count > 0)
        {
            foreach (Vector3Int NewVector3Int in SkinData)
            {
                foreach (LootInfo_Skin NewInfo in LootManager.Instance.SkinList)
                {
                    if (NewInfo.IDNum == NewVector3Int.x)
                    {
                        NewInfo.Lv = NewVector3Int.y;
                        NewInfo.Exp = NewVector3Int.z;
                        break;
                    }
                }
            }
        }

        // Saves loot after candy, cash and skin changes are all in place.
        LootManager.Instance.Cmd_SaveLootInfo();

        // Decorations are loaded first and then overridden: a state of 1 unlocks, and any other
        // number locks. Decorations absent from the code keep their loaded state.
        LootManager.Instance.Cmd_LoadDecorationData();

        if (DecorationData.Count > 0)
        {
            foreach (Vector2Int NewVector2Int in DecorationData)
            {
                foreach (LootInfo_Decoration NewInfo in LootManager.Instance.DecoList)
                {
                    if (NewInfo.DecoID == NewVector2Int.x)
                    {
                        if (NewVector2Int.y == 1)
                        {
                            NewInfo.Unlock = true;
                            break;
                        }
                        else
                        {
                            NewInfo.Unlock = false;
                            break;
                        }
                    }
                }
            }
        }

        // Saves the decoration list after every Unlock flag has been applied.
        LootManager.Instance.Cmd_SaveDecorationData();

        // Meals are written by index, so the code's order decides which slot gets which meal id
        // and experience; with an exported code there are three entries.
        for (int i = 0; i < MealData.Count; i++)
        {
            QuestData_Calculator.Instance.MealIDList[i] = MealData[i].x;
            QuestData_Calculator.Instance.MealDataList[i].MealExp = MealData[i].y;
        }

        //存档 + 刷新
        MenuPanel_MealDataConfirm.Instance.Cmd_SaveMealInfo();
        // Confirmation and refresh run after the meal save, on the values written above.
        MenuPanel_MealDataConfirm.Instance.Cmd_MealLvConfirm();
        MenuPanel_MealDataConfirm.Instance.Cmd_RefreshBurgerSourceInfo();

        // Time.timeScale persists across scene loads, so it is set back to 1 before the scene is
        // changed.
        Time.timeScale = 1f;
        // Reloads the scene recorded in Start, so every manager is rebuilt from the newly saved
        // data.
        ChangeSceneUnit.SceneID = ResetSceneID;
        ChangeSceneUnit.Cmd_ChangeScene();

        // True only after every section has been applied and the scene change has been requested.
        return true;
    }

    /// <summary>
    /// Sets up state that both directions rely on: the manager reference, both panels hidden, and
    /// the scene to reload after an import.
    /// </summary>
    private void Start()
    {
        // Replaces any inspector value with the singleton, so import always works with the live
        // instance.
        Manager = QuestData_Calculator.Instance;

        SerializablePanel.SetActive(false);

        SecondConfirmPanel.SetActive(false);

        //赋值当前场景
        ResetSceneID = SceneManager.GetActiveScene().name;
    }

    private void Update()
    {
    }

    /// <summary>
    /// 开启序列化页面
    /// </summary>
    public void Cmd_OpenSerializableWindow()
    {
        var playerData = QuestData_Calculator.Instance;
        // In guest mode the panel cannot be opened, so neither export nor import can start from
        // this method.
        if (playerData.GuestMode)return;
        
        // Toggles the panel, so the same button both opens and closes it.
        SerializablePanel.SetActive(!SerializablePanel.activeSelf);

        if (SerializablePanel.activeSelf)
        {
            // Clears the field each time the panel opens, so an old code is not shown and the
            // import reads only what the player enters.
            Result.text = "";
        }
    }

    /// <summary>
    /// Toggles the confirmation panel shown before an import.
    /// </summary>
    public void Cmd_LoadData_SecondConfirm()
    {
        SecondConfirmPanel.SetActive(!SecondConfirmPanel.activeSelf);
    }

    /// <summary>
    /// Runs the import; when Cmd_ReturnSaveData rejects the code, the failure is handed to
    /// UnCompleteTip.
    /// </summary>
    public void Cmd_Serialization()
    {
        if (Cmd_ReturnSaveData() == false)
        {
            UnCompleteTip.Cmd_Button_Unlock();
        }
    }
}
