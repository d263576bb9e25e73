using UnityEngine;

/// <summary>
/// 工坊关卡的托盘出口（LvUp_Plate_WS升级它），与SeaGod_Plate相同。
/// </summary>
public class SeaGod_Plate_WS : SeaGod_Plate
{
}
