/*
 * Mirrors a GuestCloth_GuestIcon as an overlay: each frame it moves to the parent icon's position,
 * and it shows SelectMask fully opaque while the parent is selected and hides it otherwise. It
 * labels and skins itself from its own CurrectSkinInfo, using the same name lookup and skin search
 * as the parent. Its Cmd_RefreshSpineInfo is called at the end of the parent's.
 */
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;

public class GuestCloth_GuestIcon_Follow : MonoBehaviour 
{
    public GuestCloth_GuestIcon Father;

    [Tooltip("对应的顾客皮肤信息")] public SkinInfo CurrectSkinInfo;
    public SkeletonGraphic IconSpine;

    [Tooltip("顾客的名称")] public Text GuestName;

    //目前是否是被选中状态
    public bool Selecting;

    public GameObject UnableMask;

    public CanvasGroup SelectMask;

    void Start()
    {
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

        // Copies the parent's sizeDelta once at start; later size changes on the parent are not
        // followed.
        transform.GetComponent<RectTransform>().sizeDelta = Father.transform.GetComponent<RectTransform>().sizeDelta;
        Selecting = false;

        SelectMask.alpha = 0;
    }

    void Update()
    {
        transform.position = Father.transform.position;
        // Alpha is written only when Father.Selecting changes, so the mask is updated once per
        // transition rather than every frame.
        if (Father.Selecting && !Selecting)
        {
            Selecting = true;
            SelectMask.alpha = 1;
        }

        if (!Father.Selecting && Selecting)
        {
            Selecting = false;
            SelectMask.alpha = 0;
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
        // Searched second, so a SkinList match overrides a BaseSkinList match.
        foreach (var x in LootManager.Instance.SkinList)
        {
            if (x.CurrectCharacter == CurrectSkinInfo.GuestType && x.SkinID == CurrectSkinInfo.GuestSkinID)
            {
                NowLootSkin = x;
                break;
            }
        }

        if (NowLootSkin != null)
        {
            IconSpine.initialSkinName = null;
            // CurrectCharacter equals CurrectSkinInfo.GuestType here, because both loops match on
            // that field.
            IconSpine.skeletonDataAsset = LootManager.Instance.Cmd_ReturnCurrectData(NowLootSkin.CurrectCharacter) ;
            IconSpine.Initialize(true);
            IconSpine.transform.GetComponent<RectTransform>().anchoredPosition = CurrectSkinInfo.GuestPos;
            IconSpine.transform.GetComponent<RectTransform>().sizeDelta = CurrectSkinInfo.GuestSize;
            Cmd_ChangeSkin(NowLootSkin.SkinID);
        }
    }

    //更换皮肤
    public void Cmd_ChangeSkin(string SkinID)
    {
        var skeleton = IconSpine.Skeleton;
        var skin = skeleton.Data.FindSkin(SkinID);

        skeleton.SetSkin(skin);
        skeleton.SetSlotsToSetupPose();
    }
}
