/// <summary>
/// 全局常量
/// </summary>
public class GlobalVariables
{
    /// <summary>
    /// 仓库的结算事件切换方法（EventUnit_Inventory.EventChangeType）：1 单个仓库，2 仓库组
    /// </summary>
    public enum EventInventoryChangeType
    {
        独占模式 = 1,
        分享模式 = 2,
    }

    /// <summary>
    /// 额外物品需求的比对方式（ExtraItemNeed.Type）：0 小于，1 大于
    /// </summary>
    public enum InventoryItemRestraintType
    {
        少于 = 0,
        多于 = 1,
    }
}
