/*
 * Copies the inspector-set coin and medal targets into static fields in Awake.
 */
using UnityEngine;

public class CoinPoint : MonoBehaviour
{
    public GameObject CoinPos_Set;
    public static GameObject CoinPos;

    public GameObject MedalPos_Set;
    public static GameObject MedalPos;

    void Awake()
    {
        CoinPos = CoinPos_Set;
        MedalPos = MedalPos_Set;
    }
}
