/*
 * A component that holds one inventory reference, set in the Inspector, and has no behavior of its
 * own.
 */
using UnityEngine;

/// <summary>
/// 海神关仓库满载确认（代码中只用到对应的仓库）
/// </summary>
public class InventoryFullConfirm_SeaGod : MonoBehaviour
{
    [Tooltip("对应的仓库")]
    public EventUnit_Inventory CurrectInventory;
}
