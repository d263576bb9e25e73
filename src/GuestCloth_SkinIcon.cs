/*
 * Shows one outfit of a guest as a small Spine preview with its name, rank, level bar and lock
 * state, and passes selection on to GuestCloth_Panel. The panel sets CurrectSkin, CurrectSkinInfo
 * and Panel before calling Cmd_RefreshSpineInfo.
 */
using Spine.Unity;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GuestCloth_SkinIcon : MonoBehaviour
{
    [Tooltip("对应的角色信息")]
    public SkinInfo CurrectSkinInfo;
    [Tooltip("对应的皮肤信息")]
    public LootInfo_Skin CurrectSkin;
    [Tooltip("面板脚本")]
    public GuestCloth_Panel Panel;

    [Tooltip("选取区域")]
    public GameObject IconGrid;
    [Tooltip("选取区域标识")]
    public GameObject SelectMark;
    public SkeletonGraphic IconSpine;

    public Text SkinName;
    public Text Lv_Show;
    public Image Lv_Bar;
    public Image Rank_Show;
    public List<Sprite> RankSpriteList;
    // 未解锁时颜色
    public Color[] CurrectColor;
    public GameObject LockMark;

    public void Cmd_RefreshSpineInfo()
    {
        IconSpine.initialSkinName = null;
        IconSpine.skeletonDataAsset = LootManager.Instance.Cmd_ReturnCurrectData(CurrectSkin.CurrectCharacter);
        IconSpine.Initialize(true);
        IconSpine.transform.GetComponent<RectTransform>().anchoredPosition = CurrectSkinInfo.SkinPos;
        IconSpine.transform.GetComponent<RectTransform>().sizeDelta = CurrectSkinInfo.SkinSize;
        Cmd_ChangeSkin(CurrectSkin.SkinID);

        // Rank indexes RankSpriteList directly, so the list needs an entry for every rank value.
        SkinName.text = CurrectSkin.SkinName;
        // 切换阶级图标
        Rank_Show.sprite = RankSpriteList[CurrectSkin.Rank];
        Lv_Show.text = CurrectSkin.Lv.ToString();
        // The fill is Exp divided by Lv + 1; for example, Lv 2 with Exp 1 gives 1 / 3 ≈ 0.33. At
        // Lv 10 the bar is forced full.
        Lv_Bar.fillAmount = CurrectSkin.Exp / (CurrectSkin.Lv + 1f);
        if(CurrectSkin.Lv == 10)
        {
            Lv_Bar.fillAmount = 1;
        }
        // 已解锁时图标为正常颜色，否则为未解锁颜色
        IconSpine.color = CurrectColor[0];
        LockMark.SetActive(false);
        // A skin at level 0 or below counts as locked and uses CurrectColor[1], so the array needs
        // at least two entries.
        if (CurrectSkin.Lv <= 0)
        {
            IconSpine.color = CurrectColor[1];
            LockMark.SetActive(true);
        }
    }

    public void Cmd_ButtonDown_SelectSkin()
    {
        // Locked skins never reach the panel, so centering on one leaves the current outfit
        // unchanged.
        if(CurrectSkin.Lv >= 1)
        {
            Panel.Cmd_ChangeCharacterSkin(CurrectSkin);
        }
    }

    public void Cmd_RefreshSkinSelectStatus()
    {
        SelectMark.SetActive(CurrectSkin.SkinID == Panel.GuestSkinID);
    }

    // 刷新角色现在用的图片
    public void Cmd_ChangeSkin(string SkinID)
    {
        var skeleton = IconSpine.Skeleton;
        var newSkin = skeleton.Data.FindSkin(SkinID);
        skeleton.SetSkin(newSkin);
        skeleton.SetSlotsToSetupPose();
    }
}
