/*
 * Drives the guest wardrobe screen. On request it destroys and rebuilds one main icon and one
 * follow icon for each entry in LootManager.Instance.GuestSkinList. For the guest in
 * SelectGuestID, it fills a second grid with that guest's outfits from BaseSkinList and then
 * SkinList. Each grid sits under a drag slot whose NeedRefresh flag is raised here; the slot later
 * recenters and calls the icons' selection methods. Skin icons come back into
 * Cmd_ChangeCharacterSkin, which records the outfit on the guest entry, shows it on the main and
 * shadow skeletons, saves and recalculates stats. A loading overlay stays up until NowLoadCount
 * reaches NeedLoadCount.
 */
using Spine;
using Spine.Unity;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static UnityEngine.RectTransform;

public class GuestCloth_Panel : MonoBehaviour
{
    [Tooltip("选取的顾客的ID")] public int SelectGuestID;
	[Tooltip("选取的顾客的皮肤ID")] public string GuestSkinID;

    [Tooltip("角色的图标")] public GameObject Guest_Prefab;
    [Tooltip("顾客选取图标的存储网格")] public GameObject Guest_Grid;
    [Tooltip("角色的图标")] public GameObject Guest_Follow_Prefab;
    [Tooltip("顾客选取图标的存储网格")] public GameObject Guest_Follow_Grid;
    [Tooltip("引用顾客的滑动模块")] public GuestCloth_SelectSlot_Guest SelectSlot_Guest;

    [Tooltip("主界面的皮肤信息")] public SkeletonGraphic MainUISkeleton;
    [Tooltip("主界面的皮肤信息")] public SkeletonGraphic MainUISkeleton_Shadow;

    [Tooltip("当前选取的顾客的图标")] public GuestCloth_GuestIcon SelectGuestIcon;


    [Tooltip("引用皮肤的滑动模块")] public GuestCloth_SelectSlot_Skin SelectSlot_Skin;
    [Tooltip("顾客皮肤图标")] public GameObject GuestSkin_Prefab;
    [Tooltip("顾客皮肤图标存储网格")] public GameObject GuestSkin_Grid;
    [Tooltip("当前界面里的顾客皮肤图标")] public List<GuestCloth_SkinIcon> SkinIconList;

    public Text SkinName;
    public Text SkinInfo;

	/// <summary>
	/// Update clears this flag before calling Cmd_GuestListConfirm, so each time it is set produces
	/// one rebuild.
	/// </summary>
	public bool ActiveCreating;
    /// <summary>
    /// Once true, Update stops touching the loading text, bar and overlay; nothing here sets it
    /// back to false.
    /// </summary>
    public bool CreatComplete;
    [Tooltip("读取界面")] public GameObject LoadingPanel;
    [Tooltip("进度条")] public Image LoadingBar;
    [Tooltip("进度显示")] public Text Loading_Show;
    /// <summary>
    /// NeedLoadCount is the number of guest entries to build and NowLoadCount counts icon pairs
    /// created; their ratio fills LoadingBar.
    /// </summary>
    public int NeedLoadCount;
    public int NowLoadCount;

	public void Start()
	{
		// The overlay is shown from the first frame and is hidden only by Update once the counts
		// meet.
		LoadingPanel.SetActive(true);
        Loading_Show.text = "加载中：" + NowLoadCount.ToString() + "/" + NeedLoadCount.ToString();
	}
	private void Update()
	{
		if (ActiveCreating)
		{
            ActiveCreating = false;
			Cmd_GuestListConfirm();
        }

        // Example: with 5 guest entries NeedLoadCount is 5, and once NowLoadCount reaches 5 the
        // bar fills to 5 / 5 = 1, the overlay hides and CreatComplete ends these updates. With an
        // empty guest list NeedLoadCount stays 0, so the bar stays empty and the overlay never
        // hides.
        if (!CreatComplete)
        {
            Loading_Show.text = "加载中：" + NowLoadCount.ToString() + "/" + NeedLoadCount.ToString();
            if (NeedLoadCount > 0)
            {
                LoadingBar.fillAmount = (float)NowLoadCount / NeedLoadCount;
            }
            else
            {
                LoadingBar.fillAmount = 0f;
            }
            if (NeedLoadCount > 0&& NowLoadCount >= NeedLoadCount)
            {
                LoadingPanel.SetActive(false);
                CreatComplete = true;
            }
        }
    }

    // 确认制作顾客列表
    public void Cmd_GuestListConfirm()
    {
        // 刷新顾客
        for (int i = Guest_Grid.transform.childCount - 1; i >= 0; i--)
        {
            // Children are removed back to front. Destroy only takes effect at the end of the
            // frame, and the guest slot waits until a later frame after NeedRefresh, so it sees
            // only the new icons.
            Destroy(Guest_Grid.transform.GetChild(i).gameObject);
        }
        for (int i = Guest_Follow_Grid.transform.childCount - 1; i >= 0; i--)
        {
            Destroy(Guest_Follow_Grid.transform.GetChild(i).gameObject);
        }
        // Cleared so the first icon built below becomes the selection.
        SelectGuestIcon = null;
        NeedLoadCount = LootManager.Instance.GuestSkinList.Count;
        foreach (SkinInfo TheSkinInfo in LootManager.Instance.GuestSkinList)
        {
            // Each guest entry yields a pair, a main icon and a follow icon, linked both ways
            // through Father and SubIcon and holding the same SkinInfo object.
            GuestCloth_GuestIcon GuestIcon = Instantiate(Guest_Prefab, Guest_Grid.transform).GetComponent<GuestCloth_GuestIcon>();
            GuestIcon.Panel = this;
            GuestIcon.CurrectSkinInfo = TheSkinInfo;
            GuestCloth_GuestIcon_Follow GuestSlot_Follow = Instantiate(Guest_Follow_Prefab, Guest_Follow_Grid.transform).GetComponent<GuestCloth_GuestIcon_Follow>();
            GuestSlot_Follow.Father = GuestIcon;
            GuestSlot_Follow.CurrectSkinInfo = TheSkinInfo;
            GuestSlot_Follow.Cmd_RefreshSpineInfo();
            GuestIcon.SubIcon = GuestSlot_Follow;
            GuestIcon.Cmd_RefreshSpineInfo();
            
            // SelectGuestIcon is assigned before Cmd_ButtonDown_SelectGuest runs, so anything
            // reached from that call that uses it, as Cmd_ChangeCharacterSkin does, finds it set.
            if(SelectGuestIcon == null)
            {
                SelectGuestIcon = GuestIcon;
                GuestIcon.Cmd_ButtonDown_SelectGuest();
            }
            // 读取用，保证全部的UI都已经刷新
            NowLoadCount++;
        }

        // The guest slot rebuilds its child list and snap points on a later frame and recenters on
        // its first child.
        SelectSlot_Guest.NeedRefresh = true;
    }

    // 刷新顾客信息
    public void Cmd_RefreshGuestSkinInfo(SkinInfo info)
	{
        // This method never sets SelectGuestID, so it must already name the guest: only skins
        // whose CurrectCharacter equals it are listed below.
        GuestSkinID = info.GuestSkinID;
        MainUISkeleton.GetComponent<RectTransform>().anchoredPosition = info.PanelPos;
        MainUISkeleton.GetComponent<RectTransform>().sizeDelta = info.PanelSize;
        // The shadow keeps the same size but sits 30 units to the right; for example, PanelPos
        // (100, 50) puts it at (130, 50).
        MainUISkeleton_Shadow.GetComponent<RectTransform>().anchoredPosition = new Vector2(info.PanelPos.x+30,info.PanelPos.y);
        MainUISkeleton_Shadow.GetComponent<RectTransform>().sizeDelta = info.PanelSize;

        {
            Debug.LogError("当前选取的角色：" + SelectGuestID.ToString() + "，对应的皮肤" + GuestSkinID);
            // 刷新服装
            for (int i = GuestSkin_Grid.transform.childCount - 1; i >= 0; i--)
            {
                Destroy(GuestSkin_Grid.transform.GetChild(i).gameObject);
            }
            SkinIconList = new List<GuestCloth_SkinIcon>();
            // 制作顾客服装
            foreach (LootInfo_Skin TheSkinInfo in LootManager.Instance.BaseSkinList)
            {
                // 匹配角色
                if (TheSkinInfo.CurrectCharacter == SelectGuestID)
                {
                    // 匹配当前服装，如果是就刷新服装
                    if (TheSkinInfo.SkinID == GuestSkinID)
                    {
                        // The equipped outfit is applied when it is met, before its own icon
                        // exists. The skin slot's later Cmd_RefreshSelection recenters on it and,
                        // if it is unlocked, selects it again, which refreshes every mark.
                        Debug.LogError("触发刷新");
                        Cmd_ChangeCharacterSkin(TheSkinInfo);
                    }
                    // 制作图标
                    GameObject ThePrefab = Instantiate(GuestSkin_Prefab, GuestSkin_Grid.transform);
                    ThePrefab.transform.localScale = new Vector3(1, 1, 1);
                    ThePrefab.GetComponent<RectTransform>().localEulerAngles = new Vector3(0, 0, 0);
                    GuestCloth_SkinIcon ThePrefabSetting = ThePrefab.GetComponent<GuestCloth_SkinIcon>();
                    ThePrefabSetting.CurrectSkin = TheSkinInfo;
                    ThePrefabSetting.Panel = this;
                    // The icon takes its preview layout from the guest's SkinInfo, and its ID,
                    // level and rank from the LootInfo_Skin.
                    ThePrefabSetting.CurrectSkinInfo = info;
                    ThePrefabSetting.Cmd_RefreshSpineInfo();
                    SkinIconList.Add(ThePrefabSetting);
                }
            }

            // 制作顾客服装
            foreach (LootInfo_Skin TheSkinInfo in LootManager.Instance.SkinList)
            {
                // 匹配角色
                if (TheSkinInfo.CurrectCharacter == SelectGuestID)
                {
                    // 匹配当前服装，如果是就刷新服装
                    if (TheSkinInfo.SkinID == GuestSkinID)
                    {
                        Debug.LogError("触发刷新");
                        Cmd_ChangeCharacterSkin(TheSkinInfo);
                    }
                    // 制作图标
                    GameObject ThePrefab = Instantiate(GuestSkin_Prefab, GuestSkin_Grid.transform);
                    ThePrefab.transform.localScale = new Vector3(1, 1, 1);
                    ThePrefab.GetComponent<RectTransform>().localEulerAngles = new Vector3(0, 0, 0);
                    GuestCloth_SkinIcon ThePrefabSetting = ThePrefab.GetComponent<GuestCloth_SkinIcon>();
                    ThePrefabSetting.CurrectSkin = TheSkinInfo;
                    ThePrefabSetting.Panel = this;
                    ThePrefabSetting.CurrectSkinInfo = info;
                    ThePrefabSetting.Cmd_RefreshSpineInfo();
                    SkinIconList.Add(ThePrefabSetting);
                }
            }

            // After rebuilding, the skin slot recenters on the icon matching GuestSkinID.
            SelectSlot_Skin.NeedRefresh = true;
        }
    }

    // 刷新顾客服装显示
    public void Cmd_ChangeCharacterSkin(LootInfo_Skin SelectSkin)
    {
        // The break means only the first guest entry whose GuestType matches the skin's character
        // receives the new skin ID.
        GuestSkinID = SelectSkin.SkinID;
        foreach (SkinInfo TheSkinInfo in LootManager.Instance.GuestSkinList)
        {
            if(TheSkinInfo.GuestType == SelectSkin.CurrectCharacter)
            {
                TheSkinInfo.GuestSkinID = SelectSkin.SkinID;
                break;
            }
        }

        // Each skeleton is rebuilt from the character's data asset with no initial skin name; the
        // chosen skin is applied afterwards by Cmd_ChangeSkin.
        MainUISkeleton.initialSkinName = null;
        MainUISkeleton.skeletonDataAsset = LootManager.Instance.Cmd_ReturnCurrectData(SelectSkin.CurrectCharacter);
        MainUISkeleton.Initialize(true);
        MainUISkeleton_Shadow.initialSkinName = null;
        MainUISkeleton_Shadow.skeletonDataAsset = LootManager.Instance.Cmd_ReturnCurrectData(SelectSkin.CurrectCharacter);
        MainUISkeleton_Shadow.Initialize(true);
        Cmd_ChangeSkin(SelectSkin.SkinID);
        SkinName.text = SelectSkin.SkinName;
       
        SkinInfo.text = SelectSkin.SkinSkillDescribe;
        // Each icon compares its own skin with the new GuestSkinID, so only matching icons show
        // SelectMark.
        foreach(GuestCloth_SkinIcon TheIcon in SkinIconList)
        {
            TheIcon.Cmd_RefreshSkinSelectStatus();
        }
        SelectGuestIcon.Cmd_RefreshSpineInfo();
        // Saving and stat recalculation run on every change, including the ones the skin slot
        // fires while dragging.
        LootManager.Instance.Cmd_SaveLootInfo();
        // 刷新属性
        QuestData_Calculator.Instance.Cmd_CharacterExpConfirm();
    }

    // 刷新角色现在用的图片
    public void Cmd_ChangeSkin(string SkinID)
    {
        // FindSkin looks the skin up by name, and SetSlotsToSetupPose resets slot attachments so
        // the new skin shows at once. The main and shadow skeletons are kept on the same skin.
        var skeleton = MainUISkeleton.Skeleton;
        var newSkin = skeleton.Data.FindSkin(SkinID);
        skeleton.SetSkin(newSkin);
        skeleton.SetSlotsToSetupPose();

        var skeleton2 = MainUISkeleton_Shadow.Skeleton;
        var newSkin2 = skeleton2.Data.FindSkin(SkinID);
        skeleton2.SetSkin(newSkin2);
        skeleton2.SetSlotsToSetupPose();
    }

}
