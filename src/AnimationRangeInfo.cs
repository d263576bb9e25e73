/*
 * Copies an inspector-assigned grid object into a static field on Awake so other scripts can reach
 * it without a reference.
 */
using UnityEngine;

public class AnimationRangeInfo : MonoBehaviour
{
    public GameObject Animation_Grid_Set;

    #region 动画货币匹配区域
    [Tooltip("货币存储网格")]
    public static GameObject Animation_Grid;
    #endregion

    private void Awake()
    {
        Animation_Grid = Animation_Grid_Set;
    }
}
