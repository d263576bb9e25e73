/*
 * Exposes the inspector-set coin storage grid as a static in Awake.
 */
using UnityEngine;

public class CoinRangeInfo : MonoBehaviour
{
    public GameObject Coin_Grid_Set;
    [Tooltip("货币存储网格")]
    public static GameObject Coin_Grid;

    void Awake()
    {
        Coin_Grid = Coin_Grid_Set;
    }
}
