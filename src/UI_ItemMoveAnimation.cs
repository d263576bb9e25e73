using UnityEngine;

/// <summary>
/// 仓库的移动动画管理器（代码中只用到对应的仓库）
/// </summary>
public class UI_ItemMoveAnimation : MonoBehaviour
{
    [Tooltip("对应的仓库")]
    public EventUnit_Inventory CurrectInventory;
}
