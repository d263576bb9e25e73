/// <summary>
/// 冰淇淋模式的客人种类（IceGuestAction中与GuestInfo.GuestType比较）
/// </summary>
public enum GuestType
{
    /// <summary>
    /// These numbers must match the GuestInfo.GuestType values they are compared with. Here 3 and 6
    /// match GuestTypeEnum.
    /// </summary>
    Default = 0,        //普通顾客
    PatrickStar = 3,    //派大星
    LawAndOrder = 6,    //泡芙阿姨，耐心耗尽时清理其他客人
    Oriel = 8,          //奥莱儿
}
