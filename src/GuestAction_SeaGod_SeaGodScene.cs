/*
 * Runs a special guest that picks one of three skills at random in Start and drives that skill
 * from Update while the guest waits at the head of its line. Skill 0 marks one row position across
 * every line, then sends a wave that clears the marked guests as it passes them. Skill 1 pulls the
 * guest out of its line, keeps a target with a qualifying unserved order, and flies a pooled item
 * to it. Skill 2 keeps up to AttackGuestCount marked targets and strikes them with thunder. The
 * methods ending in Active are not called from this class, so they rely on SelectRow, SelectGuest
 * or HitGuest having been filled first, and every skill ends by setting its victims to GuestPhase
 * 2 at a raised MoveSpeedRate with the order hidden.
 */
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using Spine;
using UnityEngine.UI;
public class GuestAction_SeaGod_SeaGodScene : MonoBehaviour
{
    /// <summary>
    /// The guest this script drives; its GuestPhase, TopLineActive and StayPoint decide every
    /// branch in Update.
    /// </summary>
    public GuestAction CurrectAction;

    /// <summary>
    /// Set in Start to 0, 1 or 2; it selects the switch case in Update, and 1 also changes how the
    /// guest enters the lines.
    /// </summary>
    public int SkillType;

    public GuestAction_Spine_SeaGod_SeaGodScene CurrectSpine;

    /// <summary>
    /// One-shot flag so the keep-time scaling runs on the first Update only.
    /// </summary>
    public bool ResetKeepTime;
    [Tooltip("海神让挡在前面的客人快速离开的事件判断计时器变量")]
    [HideInInspector]public float PrepareTimer;
    [Header("一号技能相关——————————————————————————————————————————")]
    [Tooltip("可选的排")]public List<int> AbleSelectRows;
    /// <summary>
    /// Index into each line's GuestList; the skill 0 methods act on the guest at this position in
    /// every line.
    /// </summary>
    [Tooltip("选择的行")]public int SelectRow;
    [Tooltip("海浪元件预制体")]
    public GameObject WaveUnit_Prefab;
    [Tooltip("一号技能准备")]public bool Skill_01_Prepare;
    [Tooltip("一号技能发动")]public bool Skill_01_Active;
    /// <summary>
    /// Cmd_Skill_01_EffectGuest compares guests against this object's x position and stops once it
    /// is destroyed.
    /// </summary>
    public GameObject Wave;
    /// <summary>
    /// Filled by Cmd_Skill_01_Active by appending only; nothing here removes entries.
    /// </summary>
    public List<GuestAction> EffectGuests;
    [Header("二号技能相关——————————————————————————————————————————")]
    [Tooltip("二号技能进入准备")]public bool Skill_02_Prepare;
    [Tooltip("选取的客人")]public GuestAction SelectGuest;
    [Tooltip("飞出去的汉堡的元件")]
    public GameObject AniUnit_Prefab;

    public AnimationEventData AniEvent;
    [Tooltip("汉堡起始点位")]
    public GameObject BurgerStartPoint;
    public GameObject BurgerUnit;
    public GameObject BurgetInHand;
    /// <summary>
    /// Set only in the pool callback, together with BurgerUnit, so Cmd_Skill02_Confirm can read
    /// BurgerUnit whenever this is true.
    /// </summary>
    [Tooltip("二号技能触发")]public bool Skill02_Active;
    [Header("技能三相关——————————————————————————————————————————————")]
    [Tooltip("技能三进入准备阶段")]public bool Skill_03_Prepare;



    /// <summary>
    /// Target cap for the thunder skill, drawn in Start as 1 to 3.
    /// </summary>
    [Tooltip("对几个客人造成攻击")]public int AttackGuestCount;
    [Tooltip("攻击的客人的列表")]public List<GuestAction> HitGuest;

    public GameObject Thunder_Prefab;


    private void Start()
    {
        // Integer Random.Range excludes its upper bound, so this gives 0, 1 or 2 and the next line
        // gives 1, 2 or 3.
        SkillType = Random.Range(0, 3);
        AttackGuestCount = Random.Range(1, 4);

        int _type = PlayerDataManager.Instance.Cmd_HardInfoConfirm();
        CurrectAction.GuestOrder = OrderManager.Instance.Cmd_RandomOrder(_type);

        CurrectAction.GetComponentInChildren<GuestAction_UI_Order>().Cmd_ShowOrderInfo();
    }
    private void Update()
    {
        if(ResetKeepTime == false)
        {
            ResetKeepTime = true;
            // Example: a creation count of 0 gives 1.1, so keep time grows by ten percent; a count
            // of 1 gives 0.1, which the floor lifts to 0.5, halving it.
            float _RateConfirm = 1 - (SeaGod_Manager.Instance.CreatCount - 0.1f);
            if(_RateConfirm < 0.5f)
            {
                _RateConfirm = 0.5f;
            }

            CurrectAction.BaseKeepTime *= _RateConfirm;
        }

        // This is checked every frame while the phase is 0, but Cmd_Skill_02_Start moves the phase
        // to 805, so it fires once.
        if (SkillType == 1)
        {
            //进入迷惑状态时，海神的移动方式要发生变化，变成移动到不喜欢的浪花行（2号行）取前面一个点位这样的方式
            if(CurrectAction.GuestPhase == 0)
            {
                Cmd_Skill_02_Start();
            }

        }



        //海神不在队首时，让挡在前面的客人快速离开
        if (CurrectAction.GuestPhase == 1 && CurrectAction.TopLineActive == false)
        {
            PrepareTimer += Time.deltaTime;

            if (PrepareTimer > 1f)
            {
                PrepareTimer = 0f;
                // Index 0 of the stay line is read without a count check, so that line must hold
                // at least one guest here.
                CurrectAction.Manager.GuestLineList[CurrectAction.StayPoint].GuestList[0].HideOrder = true;
                CurrectAction.Manager.GuestLineList[CurrectAction.StayPoint].GuestList[0].MoveSpeedRate *= 2;
                CurrectAction.Manager.GuestLineList[CurrectAction.StayPoint].GuestList[0].GuestPhase = 2;

                CurrectAction.Manager.GuestLineList[CurrectAction.StayPoint].GuestList[0].SpecialAnimator.Play("通用动画_弹跳");

            }
        }

        // Each case does a one-time setup guarded by its prepare flag, then per-frame targeting;
        // both blocks can run in the same frame because the first sets the flag that the second
        // tests.
        switch (SkillType)
        {
            case 0:
                //一号技能击飞指定排的客人
                if(CurrectAction.GuestPhase == 1 && CurrectAction.TopLineActive == true && Skill_01_Prepare == false)
                {
                    CurrectSpine.CurrectSpine.AnimationState.SetAnimation(0, "待机", true);
                    this.transform.localEulerAngles = new Vector3(0, 0, 0);
                    Skill_01_Prepare = true;

                    //检索，并准备一号技能
                    Cmd_Skill_01_Prepare();
                }

                if (CurrectAction.GuestPhase == 1 && CurrectAction.TopLineActive == true && Skill_01_Prepare == true)
                {
                    //一号技能等待中
                    Cmd_Skill_01_Waiting();
                }



                break;
            case 1:
                if (CurrectAction.GuestPhase == 1 && CurrectAction.TopLineActive == true && Skill_02_Prepare == false)
                {
                    CurrectSpine.CurrectSpine.AnimationState.SetAnimation(0, "待机2", true);
                    this.transform.localEulerAngles = new Vector3(0, 0, 0);
                    Skill_02_Prepare = true;
                }

                if (CurrectAction.GuestPhase == 1 && CurrectAction.TopLineActive == true && Skill_02_Prepare == true)
                {
                    //选取二号技能目标
                    Cmd_Skill_02_Prepare();

                }
                break;
            case 2:
                if (CurrectAction.GuestPhase == 1 && CurrectAction.TopLineActive == true && Skill_03_Prepare == false)
                {
                    CurrectSpine.CurrectSpine.AnimationState.SetAnimation(0, "待机2", true);
                    this.transform.localEulerAngles = new Vector3(0, 0, 0);
                    Skill_03_Prepare = true;
                }

                if (CurrectAction.GuestPhase == 1 && CurrectAction.TopLineActive == true && Skill_03_Prepare == true)
                {
                    Cmd_Skill_03_SelectTarget();
                }
                break;
        }




        //一号技能发动
        if(Skill_01_Active == true)
        {
            Cmd_Skill_01_EffectGuest();
        }

        // The held item shows only in phase 806 and hides as soon as the flying copy exists.
        if(CurrectAction.GuestPhase == 806 && Skill02_Active == false)
        {
            BurgetInHand.SetActive(true);
        }
        else
        {
            BurgetInHand.SetActive(false);
        }

        //二号技能触发确认
        if (Skill02_Active == true)
        {
            Cmd_Skill02_Confirm();
        }
    }


    #region 一号技能：Skill_01
    //一号技能：前段准备（选择排）
    public void Cmd_Skill_01_Prepare()
    {
        AbleSelectRows = new List<int>();
        AbleSelectRows.Add(0);
        foreach (GuestLine Line in PlayerDataManager.Instance.GuestLineList)
        {
            if(Line.GuestList.Count >= 2)
            {
                if(AbleSelectRows.Contains(1) == false)
                {
                    AbleSelectRows.Add(1);
                }
            }

            if(Line.GuestList.Count >= 3)
            {
                if(AbleSelectRows.Contains(2) == false)
                {
                    AbleSelectRows.Add(2);
                }
            }
        }
        SelectRow = AbleSelectRows[Random.Range(0, AbleSelectRows.Count)];
    }

    //一号技能：准备等待，选择指定排客人一号技能状态（无法进行区分客人状态，摆烂行为）
    public void Cmd_Skill_01_Waiting()
    {
        foreach (GuestLine Line in PlayerDataManager.Instance.GuestLineList)
        {
            if(Line.GuestList.Count > SelectRow)
            {
                GuestAction _Get = Line.GuestList[SelectRow];
                if(_Get != CurrectAction && (_Get.GuestPhase >= 1 && _Get.GuestPhase < 2999))
                {
                    _Get.GetComponentInChildren<GuestAction_MarkUnit>().Cmd_ActiveCurrectMark("海浪");
                }
            }
        }
    }

    /// <summary>
    /// Snapshots qualifying guests at SelectRow, spawns the wave under the guest grid at the scene
    /// object found by name, and arms Skill_01_Active.
    /// </summary>
    public void Cmd_Skill_01_Active()
    {
        GameObject _wave;
        foreach (GuestLine Line in PlayerDataManager.Instance.GuestLineList)
        {
            if(Line.GuestList.Count > SelectRow)
            {
                GuestAction _Get = Line.GuestList[SelectRow];

                if (_Get != CurrectAction && (_Get.GuestPhase >= 1 && _Get.GuestPhase < 2999))
                {
                    EffectGuests.Add(_Get);
                }
            }
        }


        _wave = Instantiate(WaveUnit_Prefab, PlayerDataManager.Instance.Guest_Grid.transform);
        _wave.transform.position = GameObject.Find("浪花点位").transform.position;
        Wave = _wave;
        // Sibling order sets draw order in the grid, with later siblings drawn on top; row 1 goes
        // first when the grid has at most 4 children and otherwise to index 3.
        switch (SelectRow)
        {
            case 0:
                _wave.transform.SetAsLastSibling();
                break;
            case 1:
                if(PlayerDataManager.Instance.Guest_Grid.transform.childCount <= 4)
                {
                    _wave.transform.SetAsFirstSibling();
                }
                else
                {
                    _wave.transform.SetSiblingIndex(3);
                }
                break;
            case 2:
                _wave.transform.SetAsLastSibling();
                break;
        }

        Skill_01_Active = true;
    }

    /// <summary>
    /// A guest not yet in phase 2 keeps the effect running; once the wave's x passes the guest's x,
    /// it leaves at triple speed. The flag clears only on a frame where all collected guests are
    /// already phase 2, so an empty list ends it at once.
    /// </summary>
    public void Cmd_Skill_01_EffectGuest()
    {

        // Unity's null check is also true after the wave has been destroyed.
        if(Wave == null)
        {
            Skill_01_Active = false;
            return;
        }

        bool _Continue = false;

        foreach (GuestAction item in EffectGuests)
        {
            if (item.GuestPhase != 2)
            {
                _Continue = true;
                item.GetComponentInChildren<GuestAction_MarkUnit>().Cmd_ActiveCurrectMark("海浪");
            }

            if (item.GuestPhase != 2 && this.Wave.transform.position.x > item.transform.position.x)
            {
                item.GetComponentInChildren<SkeletonGraphic>().PhysicsPositionInheritanceFactor = new Vector2(2f, 2f);

                //调整客人的移动速度倍率为3倍
                item.MoveSpeedRate *= 3f;

                //隐藏客人的托单
                item.HideOrder = true;

                //将客人的目标置为自动移动消失
                item.GuestPhase = 2;
            }
        }

        if(_Continue == false)
        {
            Skill_01_Active = false;
        }
    }
    #endregion



    #region Skill_02

    /// <summary>
    /// Keeps the target only while it is in phase 1 and has an unserved entry of the checked type
    /// listing more than 2 items (3 qualifies, 2 does not); otherwise it picks a random qualifying
    /// guest other than this one, or leaves the target null.
    /// </summary>
    public void Cmd_Skill_02_Prepare()
    {

        //选取的客人已不在等待状态时，取消选取
        if(SelectGuest != null && SelectGuest.GuestPhase != 1)
        {
            SelectGuest = null;

        }

        if(SelectGuest != null)
        {
            //检查客人的托单中是否存在还没有呈递的超过2个汉堡需求
            bool _HaveOrder = false;
            foreach (var item in SelectGuest.GuestOrder.Info)
            {
                if (item.Get == false && item.OrderType.Contains("汉堡"))
                {
                    int OrderCount = 0;
                    foreach (var _order in item.OrderList)
                    {
                        OrderCount++;
                    }

                    if(OrderCount > 2)
                    {
                        _HaveOrder = true;
                        break;
                    }

                }
            }

            if(_HaveOrder == false)
            {
                SelectGuest = null;
            }
        }

        if (SelectGuest == null)
        {
            List<GuestAction> _Confirm = new List<GuestAction>();
            //检索场上所有客人
            foreach (var item in PlayerDataManager.Instance.GuestList)
            {
                // The scan does not check phase, so a new pick outside phase 1 is dropped again on
                // the next call.
                if(item.GetComponent<GuestAction>()!= null && item.GetComponent<GuestAction>() != CurrectAction)
                {
                    GuestAction _Get = item.GetComponent<GuestAction>();
                    //检查客人的托单中是否存在还没有呈递的超过2个汉堡需求
                    bool _HaveOrder = false;
                    foreach (var _Tuo in _Get.GuestOrder.Info)
                    {
                        if (_Tuo.Get == false && _Tuo.OrderType.Contains("汉堡"))
                        {
                            int OrderCount = 0;
                            foreach (var _order in _Tuo.OrderList)
                            {
                                OrderCount++;
                            }

                            if (OrderCount > 2)
                            {
                                _HaveOrder = true;
                                break;
                            }
                        }
                    }


                    if (_HaveOrder == true)
                    {
                        _Confirm.Add(_Get);
                    }
                }
            }

            //存在符合需求的客人时，随机选取一个客人，否则不动
            if(_Confirm.Count > 0)
            {
                SelectGuest = _Confirm[Random.Range(0, _Confirm.Count)];
            }
        }


    }

    /// <summary>
    /// Removes this guest from its stay line, moves it to the first sibling, sets phase 805, and
    /// has the manager recompute the line heads.
    /// </summary>
    public void Cmd_Skill_02_Start()
    {
        CurrectAction.Manager.GuestLineList[CurrectAction.StayPoint].GuestList.Remove(CurrectAction);
        CurrectAction.gameObject.transform.SetAsFirstSibling();
        CurrectAction.GuestPhase = 805;
        CurrectAction.Manager.Cmd_TopLineConfirm();
    }

    /// <summary>
    /// Only the callback configures the pooled object, so BurgerUnit and the flag are set only once
    /// the pool delivers an object with UI_ItemMoveAction.
    /// </summary>
    public void Cmd_Skill02_Active()
    {
        if(SelectGuest != null)
        {
            //出发目标有效时
            SingletonBase<BufferPoolManager>.GetInstance().GetObj("Prefab/移动动画元件", (AniUnit) => {
                UI_ItemMoveAction _munit = AniUnit.GetComponent<UI_ItemMoveAction>();
                if (_munit != null)
                {
                    AniUnit.transform.SetParent(AnimationRangeInfo.Animation_Grid.transform);
                    print("生成了移动动画元件");
                    AniUnit.transform.localScale = new Vector3(1f,1f,1f);
                    AniUnit.transform.position = this.transform.position;
                    _munit.StartPos = this.gameObject;
                    _munit.EndPos = this.SelectGuest.gameObject;
                    _munit.IconArt.sprite = AniEvent.Art;
                    _munit.MoveTime = AniEvent.MoveTime;
                    AniUnit.GetComponent<RectTransform>().sizeDelta = AniEvent.IconSize;
                    BurgerUnit = AniUnit;
                    Skill02_Active = true;

                }

            }
            );
        }

    }

    /// <summary>
    /// Clears the flag and the reference before settling, so settling happens once per flight.
    /// </summary>
    public void Cmd_Skill02_Confirm()
    {
        if(BurgerUnit.activeSelf == false && Skill02_Active == true)
        {
            //二号技能结算
            Skill02_Active = false;
            BurgerUnit = null;
            
            if(SelectGuest != null)
            {
                SelectGuest.MoveSpeedRate *= 3;
                SelectGuest.HideOrder = true;
                SelectGuest.GuestPhase = 2;
            }
        }
    }
    #endregion

    #region 技能三相关
    /// <summary>
    /// Walks backwards so RemoveAt does not skip entries. It adds at most one target per call, so
    /// with AttackGuestCount 3 and enough candidates the list fills over three frames.
    /// </summary>
    public void Cmd_Skill_03_SelectTarget()
    {
        //检查移除已经不是在等待队列中的客人
        for (int i = HitGuest.Count - 1; i >= 0; i--)
        {
            if(HitGuest[i] == null)
            {
                HitGuest.RemoveAt(i);
            }
            else if(HitGuest[i].GuestPhase != 1)
            {
                HitGuest.RemoveAt(i);
            }
        }

        //如果检索到的客人数量小于当前设定的目标，就去场上寻找客人
        if(HitGuest.Count < AttackGuestCount)
        {
            List<GuestAction> _comfirm = new List<GuestAction>();
            foreach (var item in PlayerDataManager.Instance.GuestList)
            {
                if (item.GetComponent<GuestAction>() != null)
                {
                    GuestAction _gettemp = item.GetComponent<GuestAction>();
                    if(_gettemp != CurrectAction && HitGuest.Contains(_gettemp) == false && _gettemp.GuestPhase == 1)
                    {
                        _comfirm.Add(_gettemp);
                    }
                }
            }

            //存在符合需求的客人时，随机选取一个客人加入到目标列表中
            if(_comfirm.Count > 0)
            {
                HitGuest.Add(_comfirm[Random.Range(0, _comfirm.Count)]);
            }

        }

        //所有列表中的目标刷新标记
        if(HitGuest.Count > 0)
        {
            foreach (var item in HitGuest)
            {
                item.GetComponentInChildren<GuestAction_MarkUnit>().Cmd_ActiveCurrectMark("劈雷");
            }
        }
    }

    /// <summary>
    /// The line-head recompute and the shake run even when there are no targets.
    /// </summary>
    public void Cmd_Skill03_Active()
    {
        if (HitGuest.Count > 0)
        {
            for (int i = 0; i < HitGuest.Count; i++)
            {
                GameObject _unit = Instantiate(Thunder_Prefab, AnimationRangeInfo.Animation_Grid.transform);
                Vector2 _setPoint = HitGuest[i].transform.position;
                _setPoint.y += 150;
                _unit.transform.position = _setPoint;

                HitGuest[i].SpecialAnimator.Play("通用动画_下移");
                HitGuest[i].MoveSpeedRate *= 2f;
                HitGuest[i].HideOrder = true;
                HitGuest[i].GuestPhase = 2;
            }
        }

        PlayerDataManager.Instance.Cmd_TopLineConfirm();
        UI_SceneAnimater.Instance.Cmd_PlayAni("场景_震动");
    }
    #endregion
}
