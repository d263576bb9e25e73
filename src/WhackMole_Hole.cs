/*
 * Runs one mole hole through a cycle held in Active_Type: 1 appearing, 2 waiting to be hit, 3
 * retracting, 4 hidden. Cmd_ActiveConfirm shows the unit chosen by UnitType and starts the cycle.
 * Update moves it on when animator states are reached or when the time runs out.
 * Cmd_ButtonDown_Hit counts hits down and, on the last one, scores through the manager or triggers
 * an item, then calls Cmd_Reset to retract. Helmet count and the formula flag are read from the
 * shared WhackMole_ItemManager, and the manager's end-of-round check waits for state 4.
 */
using UnityEngine;

public class WhackMole_Hole : MonoBehaviour
{
    [Tooltip("引用管理器")]
    public WhackMole_Manager Manager;
    [Tooltip("引用事件管理器")]
    public WhackMole_EventManager EventManager;
    [Tooltip("洞的ID")]
    public Vector2Int HoleID;
    [Tooltip("洞的冷却状态")]
    public float CoolDown;
    [Tooltip("触发的状态")]
    public int Active_Type;
    [Tooltip("触发类型")]
    public int UnitType;
    [Tooltip("触发时间")]
    public float ActiveTime;
    [Tooltip("道具带来的额外时间加值")]
    public float ExtraTime;
    [Tooltip("触发计时器")]
    public float ActiveTimer;
    [Tooltip("洞的动画状态机")]
    public Animator HoleAnimator;
    [Tooltip("洞内元件动画状态机")]
    public Animator UnitAnimator;
    [Tooltip("可受击的次数，要敲几次才会下去")]
    public int HitCount;

    [Header("图片元件相关变量————————————————————")]
    [Header("全图片元件——————————————")]
    [Tooltip("所有图片元件")]
    public GameObject[] AllImage;
    [Tooltip("所有碰撞体积")]
    public GameObject[] AllHitBox;
    [Header("痞老板————————————————")]
    [Tooltip("弹出图片元件列表")]
    public GameObject[] ShowSprite_Plankton;
    [Tooltip("击中时的图片元件")]
    public GameObject[] HitSprite_Plankton;
    [Tooltip("痞老板的动画表现")]
    public Animator PlanktonAnimator;
    [Header("凯伦————————————————")]
    [Tooltip("弹出图片元件")]
    public GameObject[] ShowSprite_Karen;
    [Tooltip("击中时的图片元件")]
    public GameObject[] HitSprite_Karen;
    [Tooltip("击中时海伦的声效")]
    public AudioClip HitAudio_Karen;
    [Header("派大星————————————————")]
    [Tooltip("弹出图片元件列表")]
    public GameObject[] ShowSprite_PatrickStar;
    [Tooltip("击中时的图片元件")]
    public GameObject[] HitSprite_PatrickStar;
    [Tooltip("安全帽动画状态机")]
    public Animator HelmetAnimator;
    [Header("超级星————————————————")]
    [Tooltip("弹出图片元件")]
    public GameObject[] ShowSprite_SuperStar;
    [Tooltip("通用命中音效")]
    public AudioClip Hit_Star_Audio;
    [Header("铁拳————————————————")]
    [Tooltip("弹出图片元件")]
    public GameObject[] ShowSprite_IronFist;
    [Header("火箭————————————————")]
    [Tooltip("弹出图片元件")]
    public GameObject[] ShowSprite_Rocket;
    [Header("海胆痞老板————————————————")]
    [Tooltip("弹出图片元件列表")]
    public GameObject[] ShowSprite_Plankton_SeaUrchin;
    [Tooltip("击中时的图片元件")]
    public GameObject[] HitSprite_Plankton_SeaUrchin;

    [Header("碰撞范围相关变量————————————————————")]
    [Tooltip("碰撞范围元件")]
    public GameObject HitButton;

    [Header("音效相关变量————————————————————")]
    [Tooltip("通用命中音效")]
    public AudioClip Hit_Audio;
    public AudioClip Hide_Audio;

    /// <summary>
    /// Shows the unit for the current UnitType and starts the appear cycle. ActiveTime and UnitType
    /// must already be set, because both are read afterwards without being changed here.
    /// </summary>
    public void Cmd_ActiveConfirm()
    {
        // Everything is hidden first, so leftovers from the previous unit never show alongside the
        // new one.
        foreach (var v in AllImage)
        {
            v.SetActive(false);
        }
        foreach (var v in AllHitBox)
        {
            v.SetActive(false);
        }

        // Most units go down in one hit. Only the Patrick unit with a helmet and the Karen unit
        // raise this to 2.
        HitCount = 1;
        AllHitBox[0].SetActive(true);
        switch (UnitType)
        {
            case 0://痞老板
                ShowSprite_Plankton[0].SetActive(true);
                break;
            case 1://派大星
                ShowSprite_PatrickStar[0].SetActive(true);
                // This unit swaps hit box 0 for hit box 1.
                AllHitBox[0].SetActive(false);
                AllHitBox[1].SetActive(true);
                // Each helmet from the item manager is used up by one Patrick appearance and
                // absorbs one extra hit.
                if (WhackMole_ItemManager.Instance.HelmetCount > 0)
                {
                    HelmetAnimator.Play("安全帽_启用");
                    HitCount++;
                    WhackMole_ItemManager.Instance.HelmetCount--;
                }
                break;
            case 2://超级星
                ShowSprite_SuperStar[0].SetActive(true);
                break;
            case 3://铁拳
                ShowSprite_IronFist[0].SetActive(true);
                break;
            case 7://凯伦
                ShowSprite_Karen[0].SetActive(true);
                HitCount++;
                break;
            case 13://火箭
                ShowSprite_Rocket[0].SetActive(true);
                break;
            case 14://海胆痞老板
                ShowSprite_Plankton_SeaUrchin[0].SetActive(true);
                break;
            // Cases 4, 5 and 6 show no sprite but still run the shared appear steps below.
            case 4://传送门+
                break;
            case 5://传送门-
                break;
            case 6://加速器
                break;
        }
        HoleAnimator.Play("出现", 0);
        UnitAnimator.Play("出现", 0);
        // Integer division makes the speed rise in steps every 5 levels: QuestLv 1–4 gives 1.0,
        // 5–9 gives 1.05, 12 gives 1 + 0.05 × 2 = 1.1.
        HoleAnimator.speed = UnitAnimator.speed = 1 + 0.05f *(Manager.QuestLv/5);
        HitButton.SetActive(true);
        ActiveTimer = 0;
        Active_Type = 1;
        // Listeners on CreatEvent receive the UnitType that just appeared.
        EventManager.CreatEvent.Invoke(UnitType);
    }


    // Use this for initialization
    void Start()
    {
        Cmd_Reset();
    }

    // Update is called once per frame
    void Update()
    {
        // Counts down to zero and clamps there, so a large frame step cannot leave it negative. A
        // hit sets it to 0.1 seconds.
        if (CoolDown > 0)
        {
            CoolDown -= Time.deltaTime;
            if (CoolDown < 0)
            {
                CoolDown = 0;
            }
        }

        switch (Active_Type)
        {
            case 0://未启用
                break;
            case 1://出现启用
                // Stays in state 1 until the unit animator reaches its wait state; only then can
                // the timeout in state 2 begin.
                if (UnitAnimator.GetCurrentAnimatorStateInfo(0).IsName("等待"))
                {
                    // The Plankton types swap their pop-up sprite for the waiting sprite at this
                    // point; other types keep their first sprite.
                    switch (UnitType)
                    {
                        case 0://痞老板
                            ShowSprite_Plankton[0].SetActive(false);
                            ShowSprite_Plankton[1].SetActive(true);
                            break;
                        case 14://海胆痞老板
                            ShowSprite_Plankton_SeaUrchin[0].SetActive(false);
                            ShowSprite_Plankton_SeaUrchin[1].SetActive(true);
                            break;
                    }
                    Active_Type = 2;
                }
                break;
            case 2://待机存在
                // ExtraTime is rebuilt every frame, so the bonus stops as soon as FormulaOpen
                // turns off.
                Cmd_ExtraTimeConfirm();
                // The timer advances only while the hit button is active.
                if (HitButton.activeSelf)
                {
                    ActiveTimer += Time.deltaTime;
                    // Example: ActiveTime 2 with the formula item on a Plankton unit gives
                    // ExtraTime 1, so it retracts after 3 seconds.
                    if (ActiveTimer >= ActiveTime +ExtraTime)
                    {
                        Sound_Manager.SeUnit.PlayOneShot(Hide_Audio);
                        HoleAnimator.Play("正常缩回", 0);
                        UnitAnimator.Play("正常缩回", 0);
                        // After a timeout the retract plays at double speed, overriding the
                        // level-based speed set when the unit appeared.
                        HoleAnimator.speed = UnitAnimator.speed = 2;
                        Cmd_Reset();
                    }
                }
                break;
            case 3://结束缩回
                // Images stay visible until the retract animation has returned to its default
                // state. Only then does the hole report 4, which the manager waits for before
                // ending a round or opening the level-up choice.
                if (UnitAnimator.GetCurrentAnimatorStateInfo(0).IsName("默认"))
                {
                    foreach (var v in AllImage)
                    {
                        v.SetActive(false);
                    }
                    HelmetAnimator.Play("安全帽_默认");
                    Active_Type = 4;
                }
                break;
        }
    }

    /// <summary>
    /// Resets to 0 and then adds one second for the two Plankton types while the formula item is
    /// open, also showing the Plankton's active animation.
    /// </summary>
    public void Cmd_ExtraTimeConfirm()
    {
        ExtraTime = 0;
        switch (UnitType)
        {
            case 0:
                if (WhackMole_ItemManager.Instance.FormulaOpen)
                {
                    PlanktonAnimator.SetBool("Active", true);
                    ExtraTime += 1;
                }
                break;
            case 14:
                if (WhackMole_ItemManager.Instance.FormulaOpen)
                {
                    PlanktonAnimator.SetBool("Active", true);
                    ExtraTime += 1;
                }
                break;
        }
    }

    /// <summary>
    /// Hits count only while the unit is appearing or waiting. Cmd_Reset moves the hole to 3, so
    /// repeated hits after the last one are ignored.
    /// </summary>
    public void Cmd_ButtonDown_Hit()
    {
        if (Active_Type == 1 || Active_Type == 2)
        {
            HitCount--;
            // This point is reached only by two-hit units after their first hit. Example for
            // Karen: HitCount 2 becomes 1, her sprite swaps and her sound plays, then the hit
            // animation below runs instead of scoring.
            if(HitCount == 1)
            {
                switch (UnitType)
                {
                    case 1://派大星
                        HelmetAnimator.Play("安全帽_消失");
                        break;
                    case 7://凯伦
                        ShowSprite_Karen[0].SetActive(false);
                        ShowSprite_Karen[1].SetActive(true);
                        Sound_Manager.SeUnit.PlayOneShot(HitAudio_Karen);
                        break;
                }
                
            }
            if(HitCount > 0)
            {
                HoleAnimator.Play("受击", 0);
                UnitAnimator.Play("受击", 0);
                Sound_Manager.SeUnit.PlayOneShot(Hit_Audio);
            }
            else
            {
                // On the final hit every image is hidden and one hit sprite is picked at random
                // for the scoring types.
                foreach (var v in AllImage)
                {
                    v.SetActive(false);
                }
                switch (UnitType)
                {
                    case 0://痞老板
                        HitSprite_Plankton[Random.Range(0, HitSprite_Plankton.Length)].SetActive(true);
                        Manager.Cmd_GetScore(1);
                        Sound_Manager.SeUnit.PlayOneShot(Hit_Audio);
                        break;
                    case 1://派大星
                        HitSprite_PatrickStar[Random.Range(0, HitSprite_PatrickStar.Length)].SetActive(true);
                        // The manager scales this penalty by its score rate and keeps the total
                        // from going below zero.
                        Manager.Cmd_GetScore(-10);
                        if (Manager.NowScore < 0)
                        {
                            Manager.NowScore = 0;
                        }
                        Sound_Manager.SeUnit.PlayOneShot(Hit_Audio);
                        break;
                    case 2://超级星
                        ShowSprite_SuperStar[1].SetActive(true);
                        // The star, fist and rocket units trigger item effects 2, 3 and 4 instead
                        // of scoring.
                        WhackMole_ItemManager.Instance.Cmd_ItemActive(2);
                        Sound_Manager.SeUnit.PlayOneShot(Hit_Star_Audio);
                        break;
                    case 3://铁拳
                        ShowSprite_IronFist[1].SetActive(true);
                        WhackMole_ItemManager.Instance.Cmd_ItemActive(3);
                        Sound_Manager.SeUnit.PlayOneShot(Hit_Audio);
                        break;
                    case 7://凯伦
                        HitSprite_Karen[Random.Range(0, HitSprite_Karen.Length)].SetActive(true);
                        Manager.Cmd_GetScore(5);
                        Sound_Manager.SeUnit.PlayOneShot(Hit_Audio);
                        break;
                    case 13://火箭
                        WhackMole_ItemManager.Instance.Cmd_ItemActive(4);
                        Sound_Manager.SeUnit.PlayOneShot(Hit_Audio);
                        break;
                    case 14://海胆痞老板
                        HitSprite_Plankton_SeaUrchin[Random.Range(0, HitSprite_Plankton_SeaUrchin.Length)].SetActive(true);
                        Manager.Cmd_GetScore(2);
                        Sound_Manager.SeUnit.PlayOneShot(Hit_Audio);
                        break;
                    case 4://传送门+
                        break;
                    case 5://传送门-
                        break;
                    case 6://加速器
                        break;
                }
                // Listeners on HitEvent receive the defeated UnitType, and the table is told to go
                // down as well.
                EventManager.HitEvent.Invoke(UnitType);
                WhackMole_Table.Instance.Cmd_TableDown();
                CoolDown = .1f;
                HoleAnimator.Play("受击缩回", 0);
                UnitAnimator.Play("受击缩回", 0);
                // The retract plays at double speed, then Cmd_Reset hides the hit button and sets
                // state 3.
                HoleAnimator.speed = UnitAnimator.speed = 2;
                Cmd_Reset();
            }    
        }
    }

    /// <summary>
    /// Starts the normal retract unless the unit is already in its default state, hides the hit
    /// button and moves the hole to state 3. Update then waits there for the default state before
    /// marking it hidden.
    /// </summary>
    public void Cmd_Reset()
    {
        if (!UnitAnimator.GetCurrentAnimatorStateInfo(0).IsName("默认"))
        {
            HoleAnimator.Play("正常缩回", 0);
            UnitAnimator.Play("正常缩回", 0);
        }
        HitButton.SetActive(false);
        ActiveTimer = 0;
        Active_Type = 3;
        PlanktonAnimator.SetBool("Active", false);
    }
}
