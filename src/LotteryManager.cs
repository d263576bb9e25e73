/*
 * Runs the gacha screen: the buttons show what the current coins can afford, and a chosen draw is
 * confirmed, paid for and rolled, then revealed one prize at a time before a paged summary.
 * Cmd_LotteryChack sets NeedValue and LotteryChance, and Cmd_StartLottery spends them, fills
 * LootList and sets StartLottey so that Update drives the LotteryPhase state machine every frame.
 * Phases 3 and 4 alternate through Cmd_Next until ResultCount reaches the list size, and then
 * Cmd_Pass moves to phase 5, which ends the run. Cmd_LotteryResultConfirm shows and removes ten
 * LootList entries at a time, and Cmd_ResetInfo pages through the rest before returning to the
 * buttons.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LotteryManager : MonoBehaviour
{
    #region 基础设置

    /// <summary>
    /// Number of draws to roll; Cmd_LotteryChack sets it and the loop in Cmd_StartLottery reads it.
    /// </summary>
    [Tooltip("抽奖次数")]
    public int LotteryChance;
    [Tooltip("二次确认面板")]
    public GameObject DoubleChackPanel;
    [Tooltip("二次确认文本提示")]
    public Text DoubleChackInfo_Show;

    [Tooltip("抽奖按钮面板")]
    public GameObject LotteryButtonPanel;
    public Image OnceButtonArt, TenButtonArt, FiftyButtonArt;                           //按钮艺术    
    public Text Once_Show, Ten_Show ,Fifty_Show;                                        //金额显示
    public Text OnceValue_Show, TenValue_Show, FiftyValue_Show;                         //数值显示
    /// <summary>
    /// Needs at least four entries: 0 and 1 tint an affordable button's art and texts, 2 and 3 tint
    /// an unaffordable one.
    /// </summary>
    public List<Color> LotteryButtonColors;                                             //颜色列表


    [Tooltip("结果面板")]
    public GameObject ResultPanel;                                                       //结果面板
    [Tooltip("中间点击生成的元件")]
    public GameObject CenterResult_Prefab;
    [Tooltip("中间点击生成的元件")]
    public GameObject CenterResult_Grid;

    [Tooltip("抓娃娃机动画状态机")]
    public Animator LotteryMeshineAnimator;
    [Tooltip("扭蛋元件")]
    public Image GatchaUnit;
    [Tooltip("抽奖场景动画状态机")]
    public Animator LotteryZoneAnimator;
    [Tooltip("结果界面动画状态机")]
    public Animator ResultPanel_Animator;

    /// <summary>
    /// While true, Update hands every frame to Cmd_LotteryAction and ignores clicks; phase 5 clears
    /// it.
    /// </summary>
    [Tooltip("是否触发抽奖")]
    public bool StartLottey;
    /// <summary>
    /// 0 starts the machine animation, 1 waits on it, 2 waits for the result panel, 3 spawns one
    /// prize card, 4 waits for Cmd_Next, and 5 tears down.
    /// </summary>
    [Tooltip("抽奖阶段")]
    public int LotteryPhase;

    [Tooltip("皮肤列表")]
    public List<string> SkinList;
    [Tooltip("拼图碎片列表")]
    public List<string> PazzleList;
    #endregion 基础设置

    #region 移量设置

    /// <summary>
    /// Filled by Cmd_StartLottery or by Lottery_Code; Cmd_LotteryResultConfirm consumes it from the
    /// front in pages of ten, so it shrinks as the summary is shown.
    /// </summary>
    [Tooltip("奖励列表")]
    public List<LotteryInfo> LootList;                                                  //抽选出的奖励列表
    /// <summary>
    /// Price of the pending draw, left by Cmd_LotteryChack for Cmd_StartLottery to deduct.
    /// </summary>
    public int NeedValue;                                                               //钱
    /// <summary>
    /// Index in LootList of the next prize that phase 3 reveals; reset to 0 for each run.
    /// </summary>
    public int ResultCount;                                                             //结果数量

    public int OnceCountValue;                                                          //一抽数值
    public int TenCountValue;                                                           //十抽数值
    public int FiftyCountValue;                                                         //五十抽数值


    [Tooltip("")]
    public GameObject Result_Prefab;                                                    //结果元件预制体
    public GameObject Result_Grid;                                                      //结果网格

    #endregion 数值设置

    private void Start()
    {
        DoubleChackPanel.SetActive(false);                                              //不显示二次检查面板
        LotteryButtonPanel.SetActive(true);                                            //显示抽奖按钮
        GatchaUnit.enabled = false;                                                     //不显示扭蛋罐头
        LotteryPhase = 0;

        #region 初始化按钮数值

        OnceValue_Show.text = OnceCountValue.ToString();                                //显示一抽数值
        TenValue_Show.text = TenCountValue.ToString();                                  //显示十抽数值
        FiftyValue_Show.text = FiftyCountValue.ToString();                              //显示五十抽数值
        Cmd_AbleSelectConfirm();                                                        //确认是不是有钱交互
        #endregion 初始化按钮数值
    }

    private void Update()
    {
        // During a run the phase machine owns every frame; otherwise a left click while the button
        // panel is hidden re-tints the buttons for the current balance and brings them back.
        if (StartLottey) 
        {
            Cmd_LotteryAction();                                                        //抽奖动作
        }
        else
        {
            //重新交互
            if (Input.GetMouseButtonDown(0)) 
            {
                if (!LotteryButtonPanel.activeSelf) 
                {
                    Cmd_AbleSelectConfirm();

                    LotteryButtonPanel.SetActive(true);                                    //没有面板都弹出面板
                }
            }       
        }
    }

    /// <summary>
    /// Tints each of the three buttons independently by comparing the coins with its price; for
    /// example, 120 coins against prices 100, 900 and 4500 gives the first button colours 0 and 1
    /// and the other two colours 2 and 3.
    /// </summary>
    public void Cmd_AbleSelectConfirm()
    {
        if (QuestData_Calculator.Instance.Coin >= OnceCountValue)
        {
            OnceButtonArt.color = LotteryButtonColors[0];
            Once_Show.color = LotteryButtonColors[1];
            OnceValue_Show.color = LotteryButtonColors[1];
        }
        else 
        {
            OnceButtonArt.color = LotteryButtonColors[2];
            Once_Show.color = LotteryButtonColors[3];
            OnceValue_Show.color = LotteryButtonColors[3];
        }

        if (QuestData_Calculator.Instance.Coin >= TenCountValue)
        {
            TenButtonArt.color = LotteryButtonColors[0];
            Ten_Show.color = LotteryButtonColors[1];
            TenValue_Show.color = LotteryButtonColors[1];
        }
        else
        {
            TenButtonArt.color = LotteryButtonColors[2];
            Ten_Show.color = LotteryButtonColors[3];
            TenValue_Show.color = LotteryButtonColors[3];
        }

        if (QuestData_Calculator.Instance.Coin >= FiftyCountValue)
        {
            FiftyButtonArt.color = LotteryButtonColors[0];
            Fifty_Show.color = LotteryButtonColors[1];
            FiftyValue_Show.color = LotteryButtonColors[1];
        }
        else
        {
            FiftyButtonArt.color = LotteryButtonColors[2];
            Fifty_Show.color = LotteryButtonColors[3];
            FiftyValue_Show.color = LotteryButtonColors[3];
        }
    }

    /// <summary>
    /// Maps a draw count to its price: 1, 10 and 50 use their configured values, while 0 or any
    /// other count costs nothing.
    /// </summary>
    public void Cmd_LotteryChack(int Chance)
    {
        NeedValue = 0;                                                                  //重置需要数值
        switch (Chance)
        {
            case 0:
                NeedValue = 0;
                break;
            case 1:
                NeedValue = OnceCountValue;
                break;
            case 10:
                NeedValue = TenCountValue;
                break;
            case 50:
                NeedValue = FiftyCountValue;
                break;
            default:
                break;
        }
        
        // An unaffordable choice returns silently and leaves LotteryChance and the panel as they
        // were, though NeedValue already holds the new price.
        if (QuestData_Calculator.Instance.Coin < NeedValue) 
        {
            return;
        }
        

        LotteryChance = Chance;
        DoubleChackInfo_Show.text = "确定要消耗" + NeedValue + "进行" + Chance + "次抽奖吗？";       //修改文本
        // Toggles rather than shows, so a second call while the panel is open closes it.
        DoubleChackPanel.SetActive(!DoubleChackPanel.activeSelf);                                   //显示二次检查
    }

    /// <summary>
    /// Spends the NeedValue that the last Cmd_LotteryChack checked against the balance, and rolls
    /// LotteryChance prizes with one LootManager call each.
    /// </summary>
    public void Cmd_StartLottery()
    {

        QuestData_Calculator.Instance.Coin -= NeedValue;                                         //减掉金额
        LootList = new List<LotteryInfo>();                                                      //清空先前数据
        for (int i = 0; i < LotteryChance; i++)
        {
            LotteryInfo info = LootManager.Instance.Cmd_CreatLoot();                             //根据抽选获得值来保存数据
            LootList.Add(info);
        }
        Debug.LogError("奖励数量：" + LootList.Count);
        ResultCount = 0;   

        // Both saves happen before any animation, so the coins and prizes are stored even if the
        // reveal is cut short.
        LootManager.Instance.Cmd_SaveLootInfo();                                                //保存抽奖信息
        QuestData_Calculator.Instance.Cmd_SaveScoreData();                                      //保存数据

        DoubleChackPanel.SetActive(false);                                                      //隐藏二次检查面板
        LotteryButtonPanel.SetActive(false);                                                    //隐藏抽奖按钮面板
        StartLottey = true;                                                                     //展示抽奖
    }

    /// <summary>
    /// Advances the reveal by one step per frame; each case either acts once and moves on, or polls
    /// an animator until a state has played far enough.
    /// </summary>
    public void Cmd_LotteryAction()
    {
        switch (LotteryPhase)
        {
            case 0:                                                                             //扫光开起
                LotteryMeshineAnimator.Play("胜利_抽奖");                                        //播放抽奖动画
                LotteryZoneAnimator.Play("镜头缩放");                                            //镜头拉近
                GatchaUnit.enabled = false;                                                     //不显示扭蛋
                LotteryPhase = 1;
                break;
            case 1:                                                                             //等待扫光结束
                #region 动画相关

                // normalizedTime is the fraction of the clip played, so the capsule appears a
                // third of the way into 胜利_抽奖 and the result panel is raised at the halfway mark;
                // the state-name check keeps another state's time from triggering either step.
                if (LotteryMeshineAnimator.GetCurrentAnimatorStateInfo(0).IsName("胜利_抽奖"))  
                {
                    if (LotteryMeshineAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 0.33f)                 //动画播一半掉出
                    {
                        GatchaUnit.enabled = true;
                    }
                }

                #endregion 动画相关
                if (LotteryMeshineAnimator.GetCurrentAnimatorStateInfo(0).IsName("胜利_抽奖"))
                {
                    if (LotteryMeshineAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 0.5f)
                    {
                        ResultPanel_Animator.SetBool("Active", true);                        //出现结果
                        LotteryPhase = 2;
                    }
                }
                break;
            case 2:                                                                             //开启展示
                // Waits until the result panel's 显示状态 has completed one full play (normalizedTime
                // 1), then resets the machine and the camera.
                if (ResultPanel_Animator.GetCurrentAnimatorStateInfo(0).IsName("显示状态"))
                {
                    if (ResultPanel_Animator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1f)
                    {
                        LotteryMeshineAnimator.Play("待机");                                 //刷新抽水机
                        LotteryZoneAnimator.Play("默认");                                    //镜头复原
                        LotteryPhase = 3;                                                    //进入下一阶段
                    }
                }
                break;
            case 3:                                                                          //维持展示
                // Runs for a single frame: spawns the card for LootList[ResultCount] in the centre
                // grid at a fixed size and double scale, then parks in phase 4. It needs
                // ResultCount below LootList.Count, which Cmd_Next checks before returning here.
                GameObject info = Instantiate(CenterResult_Prefab, CenterResult_Grid.transform);
                info.GetComponent<RectTransform>().anchoredPosition = new Vector2(0,0);
                info.GetComponent<RectTransform>().sizeDelta = new Vector2(150,150);
                info.transform.localScale = new Vector3(2,2,2);
                Lottery_Result info_L1 = info.GetComponent<Lottery_Result>();                       //创建一个小盘
                info_L1.info = LootList[ResultCount];                                                                //数据赋值
                info_L1.Cmd_RefreshIconInfo();

                // Layer 0 from time 0 restarts the bounce even if it is already playing.
                ResultPanel_Animator.Play("物品弹跳",0,0f);


                GatchaUnit.enabled = false;                                                     //不显示扭蛋

                LotteryPhase = 4;
                ResultCount++;
                break;
            // Idle until Cmd_Next or Cmd_Pass changes the phase.
            case 4:                                                                          //维持展示
                
                break;

            case 5:                                                                          //结束部分
                // Destroys centre cards on every frame of this phase, then waits for one full play
                // of 离场状态1 before it ends the run, builds the first summary page and resets to
                // phase 0.
                for (int i = CenterResult_Grid.transform.childCount - 1; i >= 0; i--)         //删除所有的中间结果
                {
                    Destroy(CenterResult_Grid.transform.GetChild(i).gameObject);
                }

                if (ResultPanel_Animator.GetCurrentAnimatorStateInfo(0).IsName("离场状态1"))
                {
                    if (ResultPanel_Animator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1f)                                  //因为无限光动画的原因，只用播放完一次即可退出
                    {
                        StartLottey = false;                                                                    //关闭动作
                        Cmd_LotteryResultConfirm();                                          //修改结果显示
                        ResultPanel.SetActive(true);                                         //显示结果界面

                        LotteryPhase = 0;
                    }
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Clears the current centre card and either queues the next reveal or finishes through
    /// Cmd_Pass; in a 10-draw run, the call after the tenth card sees ResultCount 10 and passes.
    /// </summary>
    public void Cmd_Next()
    {
        if (LotteryPhase != 5) //防止播放结束面板动画时，玩家依旧点击导致中间结果扭蛋起飞的bug
        {
            for (int i = CenterResult_Grid.transform.childCount - 1; i >= 0; i--)         //删除所有的中间结果
            {
                Destroy(CenterResult_Grid.transform.GetChild(i).gameObject);
            }

            if (ResultCount < LootList.Count)                                             //如果还没抽完，接着抽
            {
                LotteryPhase = 3;
            }
            else                                                                        //如果抽完了，跳过并结束
            {
                Cmd_Pass();
            }
        }
    }

    /// <summary>
    /// Clears the panel's Active flag so it plays its exit, which phase 5 waits on. Called before
    /// every prize is revealed, it ends the reveal early, and the skipped prizes still reach the
    /// summary because that reads LootList from the front.
    /// </summary>
    public void Cmd_Pass()                                                           //结束抽奖
    {
        ResultPanel_Animator.SetBool("Active", false);                                      //结束动画

        LotteryPhase = 5;
    }

    /// <summary>
    /// Advances the summary: while LootList still holds entries it shows the next page of up to
    /// ten, and only once the list is empty does it restore the idle screen. With 25 prizes, the
    /// end of the run shows 1–10, the first call shows 11–20, the second shows 21–25, and the third
    /// returns to the buttons.
    /// </summary>
    public void Cmd_ResetInfo()
    {
        if (CenterResult_Grid.transform.childCount > 0)
        {
            for (int i = CenterResult_Grid.transform.childCount - 1; i >= 0; i--)         //删除所有的中间结果
            {
                Destroy(CenterResult_Grid.transform.GetChild(i).gameObject);
            }
        }
        
        if (LootList.Count > 0)
        {
            Cmd_LotteryResultConfirm();
        }
        else
        {
            Cmd_AbleSelectConfirm();                                                        //确认是不是有钱交互
            ResultPanel.SetActive(false);                                                   //关闭结果面板
            LotteryButtonPanel.SetActive(true);                                            //显示抽奖按钮
            LotteryMeshineAnimator.Play("待机");                                            //刷新抽水机
            LotteryZoneAnimator.Play("默认");                                               //镜头复原
            ResultPanel_Animator.SetTrigger("Finish");                                      //回到默认结果界面
            LotteryZoneAnimator.SetBool("Active", false);                   //关闭光锥
        }
    }

    #region 中间元件操作相关
    /// <summary>
    /// Rebuilds the summary grid from the first ten LootList entries and then removes those same
    /// entries, so each call shows the next page and an empty list leaves the grid empty.
    /// </summary>
    public void Cmd_LotteryResultConfirm()
    {


        #region 结果
        for (int i = Result_Grid.transform.childCount - 1; i >= 0; i--)                              //清空之前的东西
        {
            Destroy(Result_Grid.transform.GetChild(i).gameObject);
        }
        for (int i = 0; i < 10; i++)                                                                //最多生成十个
        {
            if (LootList.Count <= i)                                                                //如果超过奖励列表数量则推出
            {
                break;
            }
            Lottery_Result info = Instantiate(Result_Prefab, Result_Grid.transform).GetComponent<Lottery_Result>();                       //创建一个小盘
            info.info = LootList[i];                                                                //数据赋值
            info.Cmd_RefreshIconInfo();                                                             //刷新图标

        }

        // Removes as many entries as were just shown, at most ten, from the front.
        for (int i = 0; i < 10; i++)                                                                //最多生成十个
        {
            if (LootList.Count <= 0)                                                                //没东西就跳过
            {
                break;
            }
            LootList.RemoveAt(0);
        }
        #endregion 结果
    }

    #endregion 中间元件操作相关


}
