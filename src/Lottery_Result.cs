/*
 * Renders one LotteryInfo as a prize card: the rank picks the capsule sprite, the colour and the
 * rank frame, and the reward type picks which icon or unit is visible. Puzzle and skin cards also
 * start a bar animation. Update moves that bar from the before value toward one more, plays 升级
 * when the bar fills, then snaps to the after value and stops. Skin cards swap the Spine skeleton
 * data and skin through LootManager. Callers set info and then call Cmd_RefreshIconInfo, and Start
 * repeats the refresh on the card's first frame.
 */
using Spine.Unity;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Lottery_Result : MonoBehaviour
{
    /// <summary>
    /// Must be set before Cmd_RefreshIconInfo runs; the card only reads it.
    /// </summary>
    public LotteryInfo info;                                                //奖励信息
    [Tooltip("等级显示")]
    public Image RankZone;                                                  
    [Tooltip("等级颜色")]
    public List<Color> RankColor;                                                  //品阶颜色

    public Text Info;                                                          //奖励说明


    [Header("扭蛋图片")]
    public List<Sprite> gatchaList;//扭蛋列表
    [Tooltip("扭蛋图标")]
    public Image gatchaIcon;//扭蛋图片

    #region 动画数值相关

    [Header("动画相关———————————————")]
    [Tooltip("动画状态")]
    public bool AnimationMode;
    [Tooltip("结果动画状态机")]
    public Animator ResultAnimator;
    /// <summary>
    /// AniValue is the animated bar position, AniTargetValue is where it stops, AniSpeed is its
    /// rise per second, and AniMaxValue is the value at which the bar counts as full.
    /// </summary>
    public float AniValue;
    public float AniTargetValue;
    public float AniSpeed;
    public float AniMaxValue;

    #endregion 动画数值相关

    #region 拐杖糖数值相关

    [Header("拐杖糖相关———————————————")]
    [Tooltip("拐杖糖图标")]
    public Image ChinaCoinIcon;                                                 //铜钱图标

    #endregion 拐杖糖数值相关

    #region 红包数值相关

    [Tooltip("红包图标")]
    public Image RedPackIcon;                                                 //红包图标

    #endregion 红包数值相关

    #region 货币数值相关

    [Header("货币相关———————————————")]
    [Tooltip("货币图标")]
    public Image CoinIcon;                                                 //货币图标

    [Header("拐杖糖相关———————————————")]
    [Tooltip("拐杖糖图标")]
    public Image CandyIcon;                                                 //拐杖糖图标

    #endregion 货币数值相关

    #region 拼图数值相关

    [Header("拼图碎片相关——————————————")]
    [Tooltip("拼图图标")]
    public Image PuzzleIcon;
    [Tooltip("拼图图标元件")]
    public GameObject PuzzleUnit;
    public GameObject PuzzleInfoUnit;

    public Text NowCount;//当前数量
    public Text MaxCount;//拼图数量
    public Image Puzzle_Bar;

    #endregion 拼图数值相关

    #region 皮肤数值相关
    [Header("皮肤显示相关——————————————")]
    [Tooltip("Spine元件")]
    public GameObject SpineUnit;
    [Tooltip("对应的Spine")]
    public SkeletonGraphic IconSpine;                                       //图标Spine
    public Vector2 SpinePos;
    [Tooltip("皮肤等级元件")]
    public GameObject SkinLvUnit;
    public Text SkinLv_Show;//等级显示
    public Image SkinExp_Bar;
    public Image SkinRank_Bar;
    [Header("扭蛋图片")]
    public List<Sprite> gatchaIconList;//扭蛋列表


    #endregion 皮肤数值相关


    private void Start()
    {
        // For a card spawned and filled in the same frame, this redraws it and restarts its bar
        // from the before value.
        Cmd_RefreshIconInfo();
    }

    public void Cmd_RefreshIconInfo()
    {
        if (info == null) 
        {
            Debug.LogError("没有参数，不刷新");
            return;
        }

        #region 刷新品阶颜色
        // Ranks 0–2 index all three lists, which need three entries each; any other rank keeps the
        // prefab's sprites and colour.
        switch (info.Rank)
        {
            case 0:
                gatchaIcon.sprite = gatchaList[0];
                RankZone.color = RankColor[0];
                SkinRank_Bar.sprite = gatchaIconList[0];
                break;
            case 1:
                gatchaIcon.sprite = gatchaList[1];
                RankZone.color = RankColor[1];
                SkinRank_Bar.sprite = gatchaIconList[1];
                break;
            case 2:
                gatchaIcon.sprite = gatchaList[2];
                RankZone.color = RankColor[2];
                SkinRank_Bar.sprite = gatchaIconList[2];
                break;
            default:
                break;
        }

        #endregion 刷新品阶颜色

        // Hides every type-specific element first, so the card shows only what the current type
        // enables below.
        SkinRank_Bar.enabled = false;
        CoinIcon.enabled = false;
        CandyIcon.enabled = false;
        RedPackIcon.enabled = false;
        ChinaCoinIcon.enabled = false;
        PuzzleUnit.SetActive(false);
        PuzzleInfoUnit.SetActive(false);
        SpineUnit.SetActive(false);
        SkinLvUnit.SetActive(false);

        switch (info.LotteryType)
        {
            case -3:                                                                            //钱币红包元素
                RedPackIcon.enabled = true;
                Info.text = "红包";       //获得说明
                break;
            case -2:                                                                            //钱币铜钱元素
                ChinaCoinIcon.enabled = true;
                Info.text = "铜钱";       //获得说明
                break;
            case -1:                                                                            //钱币银币元素
                CoinIcon.enabled = true;
                Info.text = "货币";       //获得说明
                break;
            case 0:                                                                             //拐杖糖元素
                CandyIcon.enabled = true;
                Info.text = "拐杖糖";       //获得说明
                break;
            case 1:                                                                             //拼图元素
                SkinRank_Bar.enabled = true;
                PuzzleUnit.SetActive(true);
                PuzzleInfoUnit.SetActive(true);
                PuzzleIcon.enabled = true;
                // Returns on the first matching piece; with no match, the text is left as it was
                // and no animation starts.
                foreach (LootInfo_Pazzle item in LootManager.Instance.PazzleList)               //搜寻图片
                {
                    if (item.ID == info.LotteryID)
                    {
                        PuzzleIcon.sprite = item.PazzleImage;
                        Info.text = "拼图碎片：" + item.Name;       //获得说明

                        AnimationMode = true;                                                   //开始动画结算
                        //经验条结算用
                        NowCount.text = info.BeforeValue.ToString();
                        MaxCount.text = item.MaxCount.ToString();
                        //经验条动画结算用
                        AniValue = info.BeforeValue;
                        AniTargetValue = AniValue + 1;                //默认加1
                        // The cast makes the fill fractional: 3 pieces of 10 gives 0.3, and the
                        // bar then animates toward 4 of 10.
                        Puzzle_Bar.fillAmount = (float)info.BeforeValue / item.MaxCount;
                        AniMaxValue = item.MaxCount;
                        return;
                    }
                }
                break;
            case 2:                                                                             //皮肤元素
                SkinRank_Bar.enabled = true;
                SpineUnit.SetActive(true);
                SkinLvUnit.SetActive(true);
                AnimationMode = true;                                                   //开始动画结算
                Cmd_RefreshSpineInfo();

                break;
            default:
                break;
        }
    }


    public void Cmd_RefreshSpineInfo()
    {
        //重置皮肤
        LootInfo_Skin skin = null;
        foreach (LootInfo_Skin item in LootManager.Instance.SkinList)
        {
            if (item.ID == info.SkinID)
            {
                skin = item;
                break;
            }
        }
        //展示图标位置设置
        var CurrectSpinePos = SpinePos;
        // A CurrectCharacter of -99 uses this fixed position instead of SpinePos.
        if (skin.CurrectCharacter == -99)
        {
            CurrectSpinePos = new Vector2(-30, -600);
        }
        //修改Spine元件的数据源
        IconSpine.initialSkinName = null;
        IconSpine.skeletonDataAsset = LootManager.Instance.Cmd_ReturnCurrectData(skin.CurrectCharacter);
        // Initialize(true) rebuilds the skeleton from the new data asset; initialSkinName was
        // cleared above so that it does not try a skin name from the previous data, and
        // Cmd_ChangeSkin applies the skin afterwards.
        IconSpine.Initialize(true);

        IconSpine.transform.GetComponent<RectTransform>().anchoredPosition = CurrectSpinePos;
        IconSpine.transform.GetComponent<RectTransform>().sizeDelta = new Vector2(1, 1);


        Cmd_ChangeSkin(skin.SkinID);
        //修改图标信息
        Info.text = skin.SkinName;       //获得说明
        //经验条动画结算用
        AniValue = info.BeforeValue;
        AniTargetValue = AniValue + 1;                              //默认加1
        SkinLv_Show.text = info.BeforeLv.ToString(); //等级更新
        // The experience needed for the next level is Lv + 1, the same rule Lottery_Code uses to
        // grant skins: Lv 2 with Exp 1 starts at 1/3 and animates toward 2/3.
        SkinExp_Bar.fillAmount = info.BeforeValue / (info.BeforeLv + 1f);
        AniMaxValue = info.BeforeLv + 1;
    }

    /// <summary>
    /// 更改皮肤
    /// </summary>
    /// <param name="SkinID"></param>
    public void Cmd_ChangeSkin(string SkinID)
    {
        // Calling SetSlotsToSetupPose after SetSkin makes the slots show the new skin's
        // attachments instead of those left by the previous skin.
        Spine.Skeleton skele = IconSpine.Skeleton;
        Spine.Skin Current = skele.Data.FindSkin(SkinID);
        skele.SetSkin(Current);
        skele.SetSlotsToSetupPose();
    }

    /// <summary>
    /// Each frame, AniValue rises by AniSpeed per second. Reaching AniMaxValue plays 升级, and for
    /// skins it also empties the bar and shows AfterLv. Reaching AniTargetValue ends the animation
    /// at AfterValue. Example: a skin at Lv 2, Exp 2 has target 3 and max 3, so both fire on the
    /// same frame and the card ends at level 3 with Exp 0.
    /// </summary>
    private void Update()
    {
        if (AnimationMode)  //刷新卡牌信息
        {
            AniValue += AniSpeed * Time.deltaTime;
            switch (info.LotteryType)
            {
                case 1:
                    //图标处理
                    Puzzle_Bar.fillAmount = AniValue / AniMaxValue;
                    // A puzzle bar only fills when the piece just gained completes the set, for
                    // example 9 of 10 becoming 10.
                    if (AniValue >= AniMaxValue)
                    {
                        ResultAnimator.Play("升级");
                    }
                    break;
                case 2:
                    //图标处理
                    SkinExp_Bar.fillAmount = AniValue / AniMaxValue;
                    if (AniValue >= AniMaxValue)
                    {
                        SkinExp_Bar.fillAmount = 0;

                        SkinLv_Show.text = info.AfterLv.ToString(); //等级更新
                        ResultAnimator.Play("升级");
                    }
                    break;
                default:
                    break;
            }

            if (AniValue >= AniTargetValue)
            {
                AniValue = info.AfterValue;
                NowCount.text = info.AfterValue.ToString();


                AnimationMode = false;  //关闭进度条动画
            }
        }
    }

}
