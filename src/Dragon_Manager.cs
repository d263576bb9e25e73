using UnityEngine;

/// <summary>
/// Run state of the dragon mini-game. GameStatus: 1 ready, 2 playing, 3 run over (other values idle).
/// The scene is ready on its first frame; the start button's Cmd_GameStart begins a run, and a new
/// run comes by reloading the scene.
/// Update runs the timers the other dragon scripts only read: the combo window (the combo and its
/// speed-up end when it runs out), the fire-stone effect and the slow-down after hitting fire. It
/// derives the move speed from them and ends the run when HP is gone.
/// </summary>
public class Dragon_Manager : MonoBehaviour
{
    public static Dragon_Manager Instance;

    [Header("游戏状态————————————")]
    [Tooltip("游戏的状态\n1：准备  2：游戏中  3：游戏结束")]
    public int GameStatus;
    [Tooltip("龙的动画状态机")]
    public Animator DragonAnimator;

    [Header("速度相关————————————")]
    [Tooltip("基础移动速度")]
    public float MoveSpeed_Base;
    [Tooltip("当前移动速度")]
    public float MoveSpeed_Now;
    [Tooltip("每层连击提升的速度倍率")]
    public float ComboSpeedUpRate;
    [Tooltip("当前的加速倍率")]
    public float NowSpeedUpRate = 1;
    [Tooltip("是否处于减速状态")]
    public bool SpeedDown;
    [Tooltip("减速时的速度倍率")]
    public float SpeedDownRate;
    [Tooltip("减速持续时间")]
    public float SpeedDownTime;
    [Tooltip("减速计时器")]
    public float SpeedDownTimer;
    [Tooltip("当前生成间隔")]
    public float CreatSpeed_Now;

    [Header("得分与连击————————————")]
    [Tooltip("当前得分")]
    public int Score_Now;
    [Tooltip("当前连击数")]
    public int Combo_Now;
    [Tooltip("连击计时器")]
    public float ComboTimer;
    [Tooltip("连击保持时间")]
    public float ComboTime;
    [Tooltip("获得的金币数量")]
    public int Coin_Count;

    [Header("生命值————————————")]
    [Tooltip("当前生命值")]
    public int HP_Now;
    [Tooltip("生命值上限")]
    public int HP_Base;

    [Header("火石效果————————————")]
    [Tooltip("火石效果计时器")]
    public float FireStoneEffectTimer;
    [Tooltip("火石效果持续时间")]
    public float FireStoneEffectTime;

    private void Awake()
    {
        Instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        HP_Now = HP_Base;
        GameStatus = 1;
    }

    public void Cmd_GameStart()
    {
        // Starting is ignored unless ready.
        if (GameStatus != 1)
        {
            return;
        }
        HP_Now = HP_Base;
        Score_Now = 0;
        Combo_Now = 0;
        Coin_Count = 0;
        GameStatus = 2;
    }

    // Update is called once per frame
    void Update()
    {
        // The combo lasts ComboTime after the last combo ring; when it runs out the combo and the
        // speed-up animation end.
        if (ComboTimer > 0)
        {
            ComboTimer -= Time.deltaTime;
            if (ComboTimer <= 0)
            {
                ComboTimer = 0;
                Combo_Now = 0;
                DragonAnimator.SetBool("SpeedUp", false);
            }
        }

        if (FireStoneEffectTimer > 0)
        {
            FireStoneEffectTimer -= Time.deltaTime;
            if (FireStoneEffectTimer < 0)
            {
                FireStoneEffectTimer = 0;
            }
        }

        if (SpeedDown)
        {
            SpeedDownTimer -= Time.deltaTime;
            if (SpeedDownTimer <= 0)
            {
                SpeedDownTimer = 0;
                SpeedDown = false;
            }
        }

        // Example: base 5, combo 2 at 0.1 per combo gives 5 × 1.2 = 6; slowed by 0.5 gives 3.
        NowSpeedUpRate = 1 + Combo_Now * ComboSpeedUpRate;
        MoveSpeed_Now = MoveSpeed_Base * NowSpeedUpRate;
        if (SpeedDown)
        {
            MoveSpeed_Now *= SpeedDownRate;
        }

        if (GameStatus == 2 && HP_Now <= 0)
        {
            HP_Now = 0;
            GameStatus = 3;
        }
    }
}
