/*
 * Drives a guest gallery panel. Cmd_FirstLoad spawns one icon per entry of
 * QuestData_GuestInfo.Instance.GuestDataList into the guest strip and counts loading progress.
 * Update shows that progress until loading is done, then hides the overlay and asks the guest
 * strip to recenter. Choosing a guest sets SelectingGuestData and calls Cmd_RefreshGrowInfo, which
 * fills the name and description texts and rebuilds ten affection-skill icons. Selecting a skill
 * icon records SelectSkillIcon and calls Cmd_ResetPosConfirm, which offsets every icon by how far
 * it sits from the selection. The other methods toggle the panel, swap the two info subpanels and
 * page the skill grid.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PictorialPanel : MonoBehaviour
{
    [Tooltip("角色的图标")] public GameObject GuestIcon_Prefab;
    [Tooltip("角色的图标存储网格")] public GameObject GuestIcon_Grid;
    [Tooltip("当前选取的顾客信息")] public GuestData SelectingGuestData;
    [Tooltip("引用滑动模块")] public PictorialPanel_SelectSlot SelectSlot;
    [Tooltip("主界面")] public GameObject Panel;
    [Tooltip("图鉴界面按钮")] public Animator PanelEnterAnimator;
    [Tooltip("客人信息界面")] public GameObject GuestInfoPanel;
    [Tooltip("客人好感度升级项界面")] public GameObject LvInfoPanel;
    [Tooltip("首次刷新")] public bool FirstRefresh;
    /// <summary>
    /// Set by Cmd_FirstLoad to the number of guests; Update treats loading as finished once
    /// NowLoadCount reaches it.
    /// </summary>
    [Tooltip("需要加载的顾客的数量")] public int NeedLoadCount;
    /// <summary>
    /// Incremented both by Cmd_FirstLoad for each spawned icon and by each icon's
    /// Cmd_RefreshGuestSpineInfo when it finds a matching prefab.
    /// </summary>
    [Tooltip("现在加载的顾客的数量")] public int NowLoadCount;
    [Tooltip("首次刷新完成")] public bool FirstRefreshComplete;
    public GameObject LoadingPanel;
    public Image LoadingBar;
    public Text Loading_Show;

    [Tooltip("角色好感度技能的图标")] public GameObject FSSkillIcon_Prefab;
    [Tooltip("角色好感度技能的图标存储网格")] public GameObject FSSkillIcon_Grid;
    /// <summary>
    /// Needs at least three entries: index 0 fills the odd unlock slots, index 1 the even slots and
    /// index 2 the last slot.
    /// </summary>
    [Tooltip("基础好感度技能的信息")] public List<SkillData> BaseSkillInfo;
    [Tooltip("引用滑动模块")] public PictorialPanel_SkillSelectSlot SkillSelectSlot;
    /// <summary>
    /// Holds the icons built by the latest Cmd_RefreshGrowInfo, in unlock order;
    /// Cmd_ResetPosConfirm walks this list.
    /// </summary>
    public List<PictorialPanel_SkillIcon> Skills;

    public Text Name_Show;
    public Text Describe_Show;
    public Text Skill_Show;

    public PictorialPanel_SkillIcon SelectSkillIcon;
    public Text Skill_Name;
    public Text Skill_Describe;
    public RectTransform SkillGrid;
    public GameObject Bbutton_L;
    public GameObject Bbutton_R;

    void Start()
    {
        // The overlay stays up until Update sees the load count reach the guest count.
        LoadingPanel.SetActive(true);
    }

    void Update()
    {
        if (!FirstRefreshComplete)
        {
            // Example: 3 of 12 loaded shows 3/12 and a fill of 0.25. The NeedLoadCount check
            // avoids dividing by zero before Cmd_FirstLoad has run.
            Loading_Show.text = "加载中："+NowLoadCount.ToString()+"/"+NeedLoadCount.ToString();
            if (NeedLoadCount>0)
            {
                LoadingBar.fillAmount = (float)NowLoadCount/NeedLoadCount;
            }
            else
            {
                LoadingBar.fillAmount = 0;
            }
            
            // Completion needs a nonzero NeedLoadCount, so with an empty guest list the overlay is
            // never hidden. Once loading is done, FirstRefreshComplete stops this block and the
            // guest strip is told to recenter on and select its first icon.
            if (NeedLoadCount>0&&NowLoadCount>=NeedLoadCount)
            {
                FirstRefresh = true;
                SelectSlot.NeedRefresh = true;
                FirstRefreshComplete = true;
                LoadingPanel.SetActive(false);
            }
        }
        
    }

    public void Cmd_FirstLoad()
    {
        Skills = new List<PictorialPanel_SkillIcon>();
        QuestData_GuestInfo.Instance.Cmd_GuestLvConfirm();
        
        // Children are destroyed from the last index down. Destroy only takes effect at the end of
        // the frame, so the old icons still count as children until then.
        for (int i = GuestIcon_Grid.transform.childCount - 1; i >= 0; i--)
        {
            Destroy(GuestIcon_Grid.transform.GetChild(i).gameObject);
        }
        NeedLoadCount = QuestData_GuestInfo.Instance.GuestDataList.Count;
        NowLoadCount = 0;
        
        foreach (GuestData a in QuestData_GuestInfo.Instance.GuestDataList)
        {
             PictorialPanel_GuestIcon currectGuestIcon = Instantiate(GuestIcon_Prefab,GuestIcon_Grid.transform).GetComponent<PictorialPanel_GuestIcon>();
             currectGuestIcon.Manager = this;
             currectGuestIcon.CurrectGuestData = a;
             currectGuestIcon.Cmd_RefreshGuestSpineInfo();

             // SelectingGuestData is only filled when it is empty. The first guest becomes the
             // default, and a selection kept from an earlier load survives a reload.
             if (SelectingGuestData==null)
             {
                 SelectingGuestData = a;
                 Cmd_RefreshGrowInfo();
             }
             NowLoadCount++;
        }
        // Each load starts on the guest info view, which keeps the two subpanels opposite for
        // Cmd_ChangeInfoPanel.
        GuestInfoPanel.SetActive(true);
        LvInfoPanel.SetActive(false);
    }

    public void Cmd_RefreshGrowInfo()
    {
        // The texts come from the first GuestDescribe with the same ID; with no match, the
        // previous guest's texts stay on screen.
        if (SelectingGuestData!=null)
        {
            foreach (GuestDescribe v in QuestData_GuestInfo.Instance.GuestDescribeList)
            {
                if (v.ID==SelectingGuestData.ID)
                {
                    Name_Show.text = v.Name;
                    Describe_Show.text = v.Describe;
                    Skill_Show.text = v.SkillDescribe;
                    break;
                }
            }
        }

        for (int i = FSSkillIcon_Grid.transform.childCount - 1; i >= 0; i--)
        {
            Destroy(FSSkillIcon_Grid.transform.GetChild(i).gameObject);
        }
        Skills.Clear();
        
        
        if (SelectingGuestData!=null)
        {
            // Ten icons unlock at levels 10 to 100. Odd i uses BaseSkillInfo[0] and even i uses
            // BaseSkillInfo[1]. At i 5 (Lv50) the guest's own skill replaces this when SPSkillName
            // is not empty. At i 10 (Lv100) BaseSkillInfo[2] always overrides the even choice.
            for (int i = 1; i<=10; i++)
            {
                SkillData currentSkill;
                if (i%2!=0)
                {
                    currentSkill = BaseSkillInfo[0];
                }
                else
                {
                    currentSkill = BaseSkillInfo[1];
                }

                if (i==5&&SelectingGuestData.SPSkillName!="")
                {
                    currentSkill = new SkillData();
                    currentSkill.SkillID = SelectingGuestData.SPSkillName;
                    currentSkill.SkillDescribe = SelectingGuestData.SPSkillDescribe;
                    currentSkill.SkillIcon = SelectingGuestData.SPSkillIcon;
                    
                }
                if (i==10)
                {
                    currentSkill = BaseSkillInfo[2];
                }
            
                PictorialPanel_SkillIcon pictorial_SkillIcon = Instantiate(FSSkillIcon_Prefab,FSSkillIcon_Grid.transform).GetComponent<PictorialPanel_SkillIcon>();
                pictorial_SkillIcon.Manager = this;
                pictorial_SkillIcon.CurrectSkillData = currentSkill;
                pictorial_SkillIcon.UnlockLv = i*10;
                Skills.Add(pictorial_SkillIcon);
                // Selecting the Lv10 icon at once sets SelectSkillIcon, which Cmd_ResetPosConfirm
                // needs; the icon's Awake has already stored its rest position by this point.
                if (i==1)
                {
                    pictorial_SkillIcon.Cmd_ButtonDown_selectSkill();
                }
            
            }   
        }
        // The skill strip rebuilds its snap points and recenters a couple of Update calls later,
        // after the destroyed icons have left the hierarchy.
        SkillSelectSlot.NeedRefresh = true;
    }

    public void Cmd_ChangeInfoPanel()
    {
       // Flipping both keeps them mutually exclusive as long as they start opposite.
       GuestInfoPanel.SetActive(!GuestInfoPanel.activeSelf);
       LvInfoPanel.SetActive(!LvInfoPanel. activeSelf);
    }

    public void Cmd_ButtonDown()
    {
        if (!Panel.activeSelf)
        {
            Panel.SetActive(true);
            PanelEnterAnimator.Play("商店按钮_选中");
            
        }
        else
        {
            Panel.SetActive(false);
            PanelEnterAnimator.Play("商店按钮_默认");
        }
    }

    /// <summary>
    /// Only 4 and 6 are handled. 4 puts the grid at x -670 and shows only the right button; 6 puts
    /// it at x -1930 and shows only the left one. Any other value changes nothing.
    /// </summary>
    public void Cmd_ButtonDown_ChangeView(int MoveWay)
    {
        switch (MoveWay)
        {
            case 4:
                SkillGrid.anchoredPosition = new Vector2(-670,110);
                Bbutton_L.SetActive(false);
                Bbutton_R.SetActive(true);
                break;
            case 6:
                SkillGrid.anchoredPosition = new Vector2(-1930,110);
                Bbutton_L.SetActive(true);
                Bbutton_R.SetActive(false);
                break;
        }
    }

    /// <summary>
    /// Requires SelectSkillIcon to be set. Offsets go by unlock level: selecting Lv30 gives it type
    /// 0, Lv20 and Lv40 get type 1, and all the rest get type 2.
    /// </summary>
    public void Cmd_ResetPosConfirm()
    {
        foreach (PictorialPanel_SkillIcon a in Skills)
        {
            if (a==SelectSkillIcon)
            {
                a.Cmd_PosConfirm(0);
            }
            else if (a.UnlockLv==SelectSkillIcon.UnlockLv+10||a.UnlockLv==SelectSkillIcon.UnlockLv-10)
            {
                a.Cmd_PosConfirm(1);
            }
            else
            {
                a.Cmd_PosConfirm(2);
            }
        }
    }
    

    /// <summary>
    /// Serializable so that BaseSkillInfo can be filled in the Inspector; SkillID is what the panel
    /// shows as the skill's name.
    /// </summary>
    [System.Serializable]
    public class SkillData
    {
        public string SkillID;
        public string SkillDescribe;
        public Sprite SkillIcon;
    }
}
