using UnityEngine;

/// <summary>
/// 完美汉堡提示（代码中只用到对应的仓库）
/// </summary>
public class UI_PerfectBurger : MonoBehaviour
{
    [Tooltip("对应的仓库")]
    public EventUnit_Inventory Inventory;
}
