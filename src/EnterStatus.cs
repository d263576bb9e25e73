/// <summary>
/// 进入状态：第一次进入地图场景的标记，跨场景保留
/// </summary>
public static class EnterStatus
{
    public static bool FirstEnter = true;
}
