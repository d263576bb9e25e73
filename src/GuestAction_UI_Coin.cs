/*
 * Runs a pooled coin dropped by a guest, collected by hovering over it or by the auto-get event.
 * Cmd_GetCoin credits income, or the tip count for Type 3, plays a sound and takes a moving icon
 * from the pool. That icon flies to CoinPoint.CoinPos while the coin's own art is hidden. Update
 * returns the coin to the "Prefab/Coin" pool, or destroys a special coin, once the flying icon is
 * inactive or CoinDestory is set. Setting Refresh resets the state of a reused coin and picks the
 * sprite whose Price equals CoinValue.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

//客人携带的获得货币交互
public class GuestAction_UI_Coin : MonoBehaviour, IPointerEnterHandler
{
    [Tooltip("货币价值")]
    public int CoinValue;
    [Tooltip("是小费还是得分")]
    public int Type;
    [Tooltip("货币图片")]
    public Image CoinImage;
    [Tooltip("货币的图片和尺寸信息")]
    public List<CoinInfo> CoinSprites;
    public GameObject Art;

    /// <summary>
    /// Set by whoever reuses the coin; handled on the next Update and then cleared.
    /// </summary>
    public bool Refresh;

    [Tooltip("货币的声音")]
    public AudioClip CoinVoice;

    public GameObject MoveAction_Prefab;
    private GameObject FlyCoin;

    public bool Active;

    [Tooltip("自动获取事件")]
    public PremiseEventInfo AutoGetEvent;

    /// <summary>
    /// External request to return or destroy the coin without collecting it.
    /// </summary>
    public bool CoinDestory;

    [Tooltip("是否是特殊货币，是的话，不匹配造型信息")]
    public bool SpecialCoin;
    void Start()
    {
        // The event is looked up by ID once at Start; later checks read its Active flag.
        AutoGetEvent.PremiseEvent = EventCenter.Instance.Cmd_ReturnCurrectEvent(AutoGetEvent.PremiseEventID);
    }

    // Update is called once per frame
    void Update()
    {
        if (Refresh)
        {
            Art.SetActive(true);
            FlyCoin = null;
            Active = false;
            CoinDestory = false;
            if (!SpecialCoin)
            {
                // The first entry with a matching price wins; with no match the previous sprite
                // and size stay.
                foreach (CoinInfo c in CoinSprites)
                {
                    if (c.Price == CoinValue)
                    {
                        CoinImage.sprite = c.SpriteInfo;
                        CoinImage.GetComponent<RectTransform>().sizeDelta = c.Size;
                        break;
                    }
                }
            }
            Refresh = false;
        }
        // Auto-collects while the event is active; the Active guard limits it to once per use.
        if (AutoGetEvent.PremiseEvent.Active&& !Active)
        {
            Cmd_GetCoin();
        }

        // A collected coin waits until its flying icon is deactivated before being recycled.
        if((Active && FlyCoin.activeSelf == false) || CoinDestory == true)
        {
            if (!SpecialCoin)
            {
                SingletonBase<BufferPoolManager>.GetInstance().pushObj("Prefab/Coin", this.gameObject);
            }
            else
            {
                Destroy(this.gameObject);
            }
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        Cmd_GetCoin();
    }

    public void Cmd_GetCoin()
    {
        // The guard keeps hover, auto-get and the collect sweep from crediting a coin twice once
        // it is Active.
        if (!Active)
        {

            if (Type != 3)
            {
                QuestEventManager.Instance.Cmd_GetIncome(CoinValue);
            }
            else
            {
                QuestData_GameFinishInfo_Tip.TipCount += CoinValue;
            }
            if (CoinVoice != null)
            {
                GlobalInventory.Instance.SoundEffectPlayer.PlayOneShot(CoinVoice);
            } 
            // Active and FlyCoin are set inside this callback, when the pooled moving unit is
            // handed over.
            SingletonBase<BufferPoolManager>.GetInstance().GetObj("Prefab/移动动画元件", (GameObject AniUnit) =>
            {
                UI_ItemMoveAction UnitInfo = AniUnit.GetComponent<UI_ItemMoveAction>();
                if (UnitInfo != null)
                {
                    AniUnit.transform.SetParent(AnimationRangeInfo.Animation_Grid.transform);
                    print("生成了移动动画元件");
                    AniUnit.transform.localScale = new Vector3(1f, 1f, 1f);
                    AniUnit.transform.position = this.transform.position;
                    UnitInfo.StartPos = this.gameObject;
                    UnitInfo.EndPos = CoinPoint.CoinPos;
                    UnitInfo.IconArt.sprite = CoinImage.sprite;
                    // The flight takes 0.2 seconds and copies the coin's sprite and size so the
                    // icon looks the same.
                    UnitInfo.MoveTime = 0.2f;
                    UnitInfo.IconArt.GetComponent<RectTransform>().sizeDelta = CoinImage.GetComponent<RectTransform>().sizeDelta;
                    FlyCoin = AniUnit;
                    Art.SetActive(false);
                    Active = true;
                }
            });
        }
    }
}
/// <summary>
/// One coin look: the Price it matches against CoinValue, plus the sprite and pixel size to use.
/// </summary>
[Serializable]
public class CoinInfo
{
    public int Price;
    public Sprite SpriteInfo;
    public Vector2 Size;
}
