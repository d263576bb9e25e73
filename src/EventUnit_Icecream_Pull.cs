/*
 * Runs an ice-cream store's visual states. On ChangeEvent, it waits two frames and then checks
 * whether every item in Inventory is at MaxCount. The first time that holds, it plays the barrel's
 * pour animation and fades the ice-cream art in. When the topping components set ChangeFavor, it
 * blends the art from FavorColorList[0] to the chosen flavour colour while a progress bar fills.
 * IcecreamChanging is set true on each frame that either transition runs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class EventUnit_Icecream_Pull : MonoBehaviour
{
    public EventUnit_Inventory Inventory;
    /// <summary>
    /// ActiveDelay counts frames, not seconds. The value 2 set by Cmd_PrefectConfirm_Active means
    /// the check runs on the second Update after the event.
    /// </summary>
    public int ActiveDelay;
    public Animator barrelAni;
    public Image IcecreamArt;

    [HideInInspector]
    public bool ColorChange;
    float Timer;

    public bool RefreshActive;

    [Header("变更当前口味相关——————————————————")]
    [Tooltip("现在冰淇淋的口味类型")]
    public int NowFavor;
    [Tooltip("冰淇淋的口味颜色表")]
    public List<Color> FavorColorList;
    public bool ChangeFavor;
    [Tooltip("变化的速度")]
    public float ChangeTime;
    [Tooltip("变化的计时器")]
    float ChangeTimer;
    [Tooltip("变化读条元件")]
    public GameObject ChangeFavorBar;
    [Tooltip("变化进度条元件")]
    public Image ChangeFavorBar_Show;
    [Tooltip("冰淇淋正在变化，不能操作")]
    public bool IcecreamChanging;//冰淇淋正在开始变化啦～

    
        void Start()
    {
        EventCenter.Instance.ChangeEvent.AddListener(Cmd_PrefectConfirm_Active);

        RefreshActive = false;
        ChangeFavorBar.SetActive(false);//进度条先隐藏掉
        ChangeFavorBar_Show.fillAmount = 0;//进度条清零
    }

    void Update()
    {
        if (ActiveDelay > 0)
        {
            ActiveDelay -= 1;
            if (ActiveDelay <= 0)
            {
                Cmd_PrefectConfirm();
            }
        }

        if (ColorChange)
        {
            IcecreamChanging = true;
      
            Timer += Time.deltaTime;

            // The fade waits 0.2 s and then takes 0.9 s. At Timer 0.65 the alpha is (0.65 - 0.2) /
            // 0.9 = 0.5, and the fade completes at 1.1 s.
            float dis = (Timer - 0.2f) / 0.9f;
            if (dis < 0) dis = 0;

            IcecreamArt.color = new Color(1, 1, 1, dis);

            if (dis >= 1)
            {
                IcecreamChanging = false;
                barrelAni.Play("冰淇淋入库_默认");
                ColorChange = false;
            }
        }
        else if (!IcecreamArt.enabled && IcecreamArt.color.a != 0)
        {
            // When the art is disabled but its alpha is not 0, the flavour resets to 0 and the art
            // becomes transparent, so the store counts as unflavoured again.
            NowFavor = 0;
            IcecreamArt.color = new Color(1, 1, 1, 0);
        }


        if (ChangeFavor)
        {
            IcecreamChanging = true;

            ChangeTimer += Time.deltaTime;
            ChangeFavorBar.SetActive(true);
            ChangeFavorBar_Show.fillAmount = ChangeTimer / ChangeTime;
            // The blend always starts from FavorColorList[0], so NowFavor must be a valid index
            // into the list. With ChangeTime 2, at ChangeTimer 1 the colour is halfway and the bar
            // is half full.
            IcecreamArt.color = Color.Lerp(FavorColorList[0], FavorColorList[NowFavor], ChangeTimer / ChangeTime);
            if (ChangeTimer / ChangeTime >= 1)
            {
                ChangeFavorBar.SetActive(false);
                ChangeFavorBar_Show.fillAmount = 0;
                IcecreamArt.color = FavorColorList[NowFavor];
                ChangeTimer = 0;
                ChangeFavor = false;
                IcecreamChanging = false;
            }
        }


    }

    public void Cmd_PrefectConfirm_Active()
    {
        ActiveDelay = 2;
    }

    public void Cmd_PrefectConfirm()
    {
        // The inventory counts as full when every item has Count at or above MaxCount; an empty
        // ItemList also counts as full.
        bool flag = true;
        foreach (var item in Inventory.ItemList)
        {
            if (item.Count < item.MaxCount)
            {
                flag = false;
                break;
            }
        }
        if (flag)
        {
            // RefreshActive makes the pour and fade trigger once per fill. It is cleared when any
            // item drops below MaxCount, which allows the next trigger.
            if (!RefreshActive)
            {
                if (barrelAni != null)
                {
                    barrelAni.Play("冰淇淋入库_倒");
                }
                ColorChange = true;
                // Timer restarts so the fade begins again from alpha 0, after its 0.2 s wait.
                Timer = 0;
                RefreshActive = true;
            }
        }
        else
        {
            if (RefreshActive)
            {
                RefreshActive = false;
            }
        }
    }


}
