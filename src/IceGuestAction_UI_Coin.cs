/*
 * A collectible coin that pays out once and then flies to a counter. Start picks the coin's sprite
 * and size from CoinSprites by matching Price to CoinValue, unless SpecialCoin is set. The first
 * pointer enter calls Cmd_GetCoin, which credits CoinValue to IceQuestEventManager as income or,
 * for SPCoinType 0, as medals, plays CoinVoice, and asks BufferPoolManager for a pooled flying
 * object aimed at the CoinPoint target. Its callback hides Art and sets Active; Update then
 * destroys this coin once that flying object has been deactivated.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
public class IceGuestAction_UI_Coin : MonoBehaviour, IPointerEnterHandler
{
    #region 变量

    [Tooltip("货币价值")]
    public int CoinValue;

    [Tooltip("是小费还是得分")]
    public int Type;

    [Tooltip("美术元件")]
    public GameObject Art;

    [Tooltip("货币图片")]
    public Image CoinImage;

    [Tooltip("移动元件")]
    public GameObject MoveAction_Prefab;

    [Tooltip("当前飞行的钱币")]
    GameObject FlyCoin;

    [Tooltip("是否已经激活")]
    public bool Active;

    [Tooltip("是否是特殊货币，是的话，不匹配造型信息")]
    public bool SpecialCoin;

    [Tooltip("特殊货币类型")]
    public int SPCoinType;

    [Tooltip("货币的图片和尺寸信息")]
    public List<CoinInfo> CoinSprites;

    [Tooltip("货币的声音")]
    public AudioClip CoinVoice;
    #endregion

    #region 函数
    // Start is called before the first frame update
    void Start()
    {
        if (!SpecialCoin)
        {
            foreach (CoinInfo Info in CoinSprites)
            {
                // The first entry whose Price equals CoinValue wins; with no match the image keeps
                // its prefab sprite and size.
                if (Info.Price == CoinValue)
                {
                    CoinImage.sprite = Info.SpriteInfo;
                    CoinImage.GetComponent<RectTransform>().sizeDelta = Info.Size;
                    return;
                }
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Active is set only after FlyCoin is assigned, so FlyCoin is not read before it exists.
        if (Active && FlyCoin.activeSelf == false)
        {
            Destroy(this.gameObject);
        }
    }
    #endregion


    #region 指令接口
    public void Cmd_GetCoin()
    {
        // Once Active is set, further calls credit nothing.
        if (Active==false)
        {
            GameObject Movepoint = null;

            //先得到小费或者真实货币
            if (!SpecialCoin)
            {
                IceQuestEventManager.Instance.Cmd_GetIncome(CoinValue);

                Movepoint = CoinPoint.CoinPos;
            }
            else
            {
                switch (SPCoinType)
                {
                    //是勋章
                    case 0:
                        IceQuestEventManager.Instance.QuestIncome_Medal+=CoinValue;
                        Movepoint = CoinPoint.MedalPos;
                        break;
                    //是真实货币
                    case 1:
                        IceQuestEventManager.Instance.Cmd_GetIncome(CoinValue);
                        Movepoint = CoinPoint.CoinPos;
                        break;
                }
            }

            if (CoinVoice!=null)
            {
                GlobalInventory.Instance.SoundEffectPlayer.PlayOneShot(CoinVoice);
            }

            //生成飞行物
            SingletonBase<BufferPoolManager>.GetInstance().GetObj("Prefab/移动动画元件", AniUnit =>
            {
                var Act = AniUnit.GetComponent<UI_ItemMoveAction>();
                if (Act != null)
                {
                    AniUnit.transform.SetParent(AnimationRangeInfo.Animation_Grid.transform);
                    print("生成了移动动画元件");

                    //初始化
                    AniUnit.transform.localScale = new Vector3(1, 1, 1);
                    // The flying copy starts at the coin's world position and gets the coin's
                    // sprite and size copied below, so it matches the coin it replaces.
                    AniUnit.transform.position = this.transform.position;

                    Act.StartPos =this.gameObject;
                    Act.EndPos = Movepoint;

                    Act.IconArt.sprite = this.CoinImage.sprite;
                   
                        Act.MoveTime = 0.2f;

                    //设置大小
                    Act.IconArt.GetComponent<RectTransform>().sizeDelta = this.CoinImage.GetComponent<RectTransform>().sizeDelta;

                    FlyCoin = AniUnit;
                    // Hiding Art rather than the coin keeps this object alive so Update can watch
                    // FlyCoin.
                    Art.SetActive(false);
                    Active = true;
                }
            });

        }
    }
    #endregion


    #region 外部接口

    public void OnPointerEnter(PointerEventData eventData)
    {
        // Merely moving the pointer over the coin collects it; no click is needed.
        Cmd_GetCoin();
    }
    #endregion
}
