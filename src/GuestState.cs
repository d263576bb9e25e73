/// <summary>
/// 客人动画所对应的行动阶段（与GuestPhaseEnum是同一套数字，按动画的含义命名）
/// </summary>
public enum GuestState
{
    Walking_Left = 0,           //走向排队点位
    /// <summary>
    /// GuestAction_UI_Timer shows the patience bar only in phase 1 and phase 6.
    /// </summary>
    Eating = 1,                 //在前台等待食物
    BackToLine = 2,             //离开
    /// <summary>
    /// Negative values are valid phase numbers, so don't treat them as "unset".
    /// </summary>
    Walking = -1001,            //走向抓娃娃机
    Wait = -1002,               //在抓娃娃机旁等待
    Exit_Stand = 3000,          //走向冰淇淋机
    Exit_Wait = 3001,           //等待冰淇淋
    Exit_Complete = 3002,       //吃冰淇淋
    Reset = 3003,               //吃完冰淇淋，回到队伍
    Hold_fish = -3011,          //吃冰淇淋中
    Hold_fish_error = -3012,    //吃冰淇淋结束
    Exit_Hold_fish_error = -3013, //吃冰淇淋恢复
    Seagod_Get = 4000,          //被海神点名
    Seagod_error = 4001,        //被海神抓到
}
