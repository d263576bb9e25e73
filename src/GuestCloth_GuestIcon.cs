/*
 * Drives one selectable guest icon in a skin panel: it labels itself with the guest's name,
 * rebuilds its Spine preview from the loot skin lists and reports clicks to the panel. The panel
 * owns selection: Cmd_ButtonDown_SelectGuest writes Panel.SelectGuestIcon, and Update copies
 * whether that points at this icon into Selecting, which the linked follow icon reads each frame.
 * Cmd_RefreshSpineInfo ends by refreshing that follow icon, which keeps its own skin data.
 */
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;

public class GuestCloth_GuestIcon : MonoBehaviour 
{
    public GuestCloth_GuestIcon_Follow SubIcon;

    [Tooltip("对应的顾客皮肤信息")] public SkinInfo CurrectSkinInfo;
    [Tooltip("面板脚本")] public GuestCloth_Panel Panel;
    [Tooltip("选取区域")] public GameObject IconGrid;
    [Tooltip("选取区域标识")] public GameObject SelectMark;
    public SkeletonGraphic IconSpine;

    [Tooltip("顾客的名称")] public Text GuestName;

    //目前是否是被选中状态
    public bool Selecting;

    //设置基础数值
    void Start () 
    {
        // GuestType -99 gets a fixed name; any other type takes the Name of the first
        // GuestDescribeList entry with a matching ID, and with no match the Text keeps whatever it
        // already held.
        if (CurrectSkinInfo.GuestType == -99)
        {
            GuestName.text = "章鱼哥";
        }
        else
        {
            foreach (var x in QuestData_GuestInfo.Instance.GuestDescribeList)
            {
                if (x.ID == CurrectSkinInfo.GuestType)
                {
                    GuestName.text = x.Name;
                    break;
                }
            }
        }

        Selecting = false;
    }


    //激活判断
    void Update ()
    {
        //激活选取操作
        if(Panel.SelectGuestIcon == this && !Selecting)
        {
            Selecting = true;
        }
        //解除选取操作
        if (Panel.SelectGuestIcon != this && Selecting)
        {
            Selecting = false;
        }
    }


    //通过参考数据设置spine外观信息
    public void Cmd_RefreshSpineInfo()
    {
        LootInfo_Skin NowLootSkin = null;
        foreach (var x in LootManager.Instance.BaseSkinList)
        {
            if (x.CurrectCharacter == CurrectSkinInfo.GuestType && x.SkinID == CurrectSkinInfo.GuestSkinID)
            {
                NowLootSkin = x;
                break;
            }
        }
        // SkinList is searched after BaseSkinList, so a match here replaces one already found in
        // the base list.
        foreach (var x in LootManager.Instance.SkinList)
        {
            if (x.CurrectCharacter == CurrectSkinInfo.GuestType && x.SkinID == CurrectSkinInfo.GuestSkinID)
            {
                NowLootSkin = x;
                break;
            }
        }
        if(NowLootSkin != null)
        {
            // Clearing initialSkinName before Initialize(true) rebuilds the skeleton from the
            // type's data asset without a preset skin; the matched SkinID is then applied by
            // Cmd_ChangeSkin.
            IconSpine.initialSkinName = null;
            IconSpine.skeletonDataAsset = LootManager.Instance.Cmd_ReturnCurrectData(CurrectSkinInfo.GuestType);
            IconSpine.Initialize(true);
            IconSpine.transform.GetComponent<RectTransform>().anchoredPosition = CurrectSkinInfo.GuestPos;
            IconSpine.transform.GetComponent<RectTransform>().sizeDelta = CurrectSkinInfo.GuestSize;
            Cmd_ChangeSkin(NowLootSkin.SkinID);
        }

        // Runs even when no skin matched, so the follow icon refreshes from its own
        // CurrectSkinInfo either way.
        SubIcon.Cmd_RefreshSpineInfo();
    }


    //选中人物
    public void Cmd_ButtonDown_SelectGuest()
    {
        Panel.SelectGuestID = CurrectSkinInfo.GuestType;
        Panel.SelectGuestIcon = this;
        Panel.Cmd_RefreshGuestSkinInfo(CurrectSkinInfo);
    }

    //更换皮肤
    public void Cmd_ChangeSkin(string SkinID)
    {
        var skeleton = IconSpine.Skeleton;
        var skin = skeleton.Data.FindSkin(SkinID);

        skeleton.SetSkin(skin);
        // Resetting slots to the setup pose makes them show the new skin's attachments instead of
        // those left over from the previous skin.
        skeleton.SetSlotsToSetupPose();
    }
}
