using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Random = UnityEngine.Random;

/// <summary>
/// Singleton holding every guest's affection data. Levels come from total experience (level n costs
/// n experience, capped at 100, like the meal levels), and the totals are kept in
/// persistentDataPath/Save/GuestData.json. Extra copies destroy only this component.
/// </summary>
public class QuestData_GuestInfo : MonoBehaviour
{
    [Tooltip("单例化客人信息管理器")]
    public static QuestData_GuestInfo Instance;

    [Header("客人信息——————————————————————————")]
    [Tooltip("所有客人的好感度数据")]
    public List<GuestData> GuestDataList;
    [Tooltip("所有客人的名称与描述")]
    public List<GuestDescribe> GuestDescribeList;
    [Tooltip("图鉴中展示用的客人预制体")]
    public List<GuestPerfabInfo> Guest_Prefabs;

    [Header("好感度技能参数——————————————————————")]
    [Tooltip("每个已解锁的耐心技能（10/30/50/70/90级）增加的耐心比例")]
    public float PatienceRatePerSkill = 0.1f;
    [Tooltip("解锁耐心等候技能的好感度等级")]
    public int PatienceWaitingLv = 20;
    [Tooltip("耐心等候在到达时生效的概率（0-100）")]
    public int PatienceWaitingRate = 50;

    private void Awake()
    {
        #region 建立实例
        if (Instance != null)
        {
            Destroy(this);
            return;
        }
        Instance = this;
        DontDestroyOnLoad(gameObject);//管理器跨场景保留
        #endregion
    }

    /// <summary>
    /// Everything is reset to 0 first, so guest mode or device 1 runs on a fresh state. A missing file
    /// is created from that state.
    /// </summary>
    public void Cmd_LoadGuestInfo()
    {
        #region 加载客人好感度信息
        foreach (GuestData data in GuestDataList)
        {
            data.TotalExp = 0;
        }

        //访客存档直接初始化
        if (QuestData_Calculator.Instance.GuestMode == false)
        {
            if (QuestData_Calculator.Instance.loadingDevice != 1)
            {
                string path = Path.Combine(Application.persistentDataPath, "Save", "GuestData.json");
                if (File.Exists(path))
                {
                    GuestInfo_Save guestInfoSave = JsonUtility.FromJson<GuestInfo_Save>(File.ReadAllText(path));
                    // A save written by a newer Version is ignored as a whole.
                    if (QuestData_Calculator.Instance.Version >= guestInfoSave.Version)
                    {
                        foreach (GuestData data in GuestDataList)
                        {
                            foreach (GuestExp_Save save in guestInfoSave.GuestExpList)
                            {
                                if (data.ID == save.ID)
                                {
                                    data.TotalExp = save.TotalExp;
                                    break;
                                }
                            }
                        }
                    }
                }
                else
                {
                    Debug.LogError("没有客人好感度信息，新建对应存档");
                    Cmd_SaveGuestInfo();
                }
            }
        }

        Cmd_GuestLvConfirm();
        #endregion
    }

    /// <summary>
    /// Only the ID and total experience of each guest are written; levels are rebuilt on load.
    /// </summary>
    public void Cmd_SaveGuestInfo()
    {
        if (QuestData_Calculator.Instance.GuestMode == true)
        {
            return;
        }

        #region 保存客人好感度信息
        GuestInfo_Save guestInfoSave = new GuestInfo_Save();
        guestInfoSave.Version = QuestData_Calculator.Instance.Version;
        guestInfoSave.GuestExpList = new List<GuestExp_Save>();
        foreach (GuestData data in GuestDataList)
        {
            GuestExp_Save NewInfo = new GuestExp_Save();
            NewInfo.ID = data.ID;
            NewInfo.TotalExp = data.TotalExp;
            guestInfoSave.GuestExpList.Add(NewInfo);
        }

        //转码
        string jsonString = JsonUtility.ToJson(guestInfoSave, true);

        //写入
        if (QuestData_Calculator.Instance.loadingDevice != 1)
        {
            File.WriteAllText(Path.Combine(Application.persistentDataPath, "Save", "GuestData.json"), jsonString);
        }
        #endregion
    }

    /// <summary>
    /// Level n costs n experience, so 7 experience gives level 3 with 1 of 4 toward the next. The level
    /// is capped at 100.
    /// </summary>
    public void Cmd_GuestLvConfirm()
    {
        #region 客人好感度等级游标
        foreach (GuestData data in GuestDataList)
        {
            data.NowLv = 0;
            data.NowNeedExp = 1;
            data.NowExp = data.TotalExp;
            while (data.NowExp >= data.NowNeedExp)
            {
                data.NowExp -= data.NowNeedExp;
                data.NowLv += 1;
                data.NowNeedExp += 1;

                if (data.NowLv >= 100)
                {
                    break;
                }
            }
        }
        #endregion
    }

    /// <summary>
    /// A served guest gives its type Exp experience; the levels are recomputed and the file re-saved.
    /// Types without an entry are ignored.
    /// </summary>
    public void Cmd_GuestExpConfirm(int GuestType, int Exp)
    {
        #region 客人好感度经验游标
        GuestData data = Cmd_FindGuestData(GuestType);
        if (data == null)
        {
            return;
        }
        data.TotalExp += Exp;
        Cmd_GuestLvConfirm();
        Cmd_SaveGuestInfo();
        #endregion
    }

    /// <summary>
    /// Applies the affection skills of the guest's type when it arrives: each patience skill reached
    /// (levels 10, 30, 50, 70, 90) lengthens KeepTime, and from PatienceWaitingLv on the guest may wait
    /// for free before its patience drops.
    /// </summary>
    public void Cmd_GuestGrowStatusConfirm(GuestAction Guest)
    {
        #region 好感度技能生效
        GuestData data = Cmd_FindGuestData(Guest.CurrectGuestInfo.GuestType);
        if (data == null)
        {
            return;
        }
        //耐心技能：奇数槽位
        int PatienceSkillCount = (data.NowLv / 10 + 1) / 2;
        Guest.KeepTime *= 1 + PatienceRatePerSkill * PatienceSkillCount;
        //耐心等候技能
        Guest.PatienceWaiting = data.NowLv >= PatienceWaitingLv;
        #endregion
    }

    /// <summary>
    /// Rolls whether a guest with the patience-waiting skill really gets it on arrival.
    /// </summary>
    public bool Cmd_AbleGiveConfirm()
    {
        return Random.Range(0, 100) < PatienceWaitingRate;
    }

    private GuestData Cmd_FindGuestData(int GuestType)
    {
        foreach (GuestData data in GuestDataList)
        {
            if (data.ID == GuestType)
            {
                return data;
            }
        }
        return null;
    }

    //存读档用的结构
    [Serializable]
    public class GuestInfo_Save
    {
        public int Version;
        public List<GuestExp_Save> GuestExpList;
    }

    [Serializable]
    public class GuestExp_Save
    {
        [Tooltip("客人ID")]
        public int ID;
        [Tooltip("总经验")]
        public int TotalExp;
    }
}
