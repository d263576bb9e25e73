/*
 * A serializable pair of a guest's type number and difficulty. The nested enum only names the type
 * numbers, which are sparse, while GuestType itself is stored as a plain int.
 */
using UnityEngine;

/// <summary>
/// 客人信息：客人的种类与难度（需求数量）
/// </summary>
[System.Serializable]
public class GuestInfo
{
    /// <summary>
    /// 客人种类的编号。GuestAction_WS等文件直接用数字比较，所以每个名字的数值必须与那些数字一致。
    /// </summary>
    public enum GuestTypeEnum
    {
        汤店 = 0,
        海霸王 = 2,
        派大星 = 3,
        泡芙爵士 = 6,
        巧克力之家 = 9,
        副官 = 11,
        拉里 = 12,
        海超人 = 15,
        女巫 = 17,
        南瓜头 = 18,
        大富翁 = 19,
        巧克力兄弟 = 20,
        反社会海盗 = 21,
        老管家 = 22,
        带砖的吃播 = 23,
        海神 = 24,
        铲子杀人魔 = 26,
        清风洋芋 = 27,
        蟹老板 = 28,
        冒险家 = 29,
        飞天魔鬼 = 999,
    }

    [Tooltip("客人的种类")]
    public int GuestType;
    /// <summary>
    /// OrderManager.Cmd_RandomOrder uses this value as the number of order lines, and it raises -1
    /// or 0 to one line.
    /// </summary>
    [Tooltip("客人的难度，-1为隐藏客，1~8为需求数量")]
    public int GuestHard;
}
