/*
 * Cmd_LoadCoinAni and Update share the MovingCoins list: the command only spawns coins and records
 * their start point, and Update advances each record every frame. Instance is set in Awake, so
 * calls made through it reach the last CoinAni to wake.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Coin pick-up animation: Cmd_LoadCoinAni spawns Count coin units at the target's position, each
/// flies to EndPos over MoveTime seconds and is destroyed on arrival.
/// </summary>
public class CoinAni : MonoBehaviour
{
    public static CoinAni Instance;

    [Tooltip("金币动画元件预制体")]
    public GameObject CoinUnit_Prefab;
    [Tooltip("金币动画元件存放位置")]
    public Transform Coin_Grid;
    [Tooltip("金币飞向的位置")]
    public Transform EndPos;
    [Tooltip("飞行时间")]
    public float MoveTime;

    private List<CoinMoveInfo> MovingCoins = new List<CoinMoveInfo>();

    private void Awake()
    {
        Instance = this;
    }

    public void Cmd_LoadCoinAni(GameObject Target, int Count)
    {
        for (int i = 0; i < Count; i++)
        {
            GameObject Coin = Instantiate(CoinUnit_Prefab, Coin_Grid);
            Coin.transform.position = Target.transform.position;
            CoinMoveInfo Info = new CoinMoveInfo();
            Info.Unit = Coin;
            Info.StartPos = Target.transform.position;
            Info.Timer = 0;
            MovingCoins.Add(Info);
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Walks backwards so RemoveAt does not shift entries still to be visited.
        for (int i = MovingCoins.Count - 1; i >= 0; i--)
        {
            CoinMoveInfo Info = MovingCoins[i];
            // A coin destroyed elsewhere compares equal to null here and its record is dropped.
            if (Info.Unit == null)
            {
                MovingCoins.RemoveAt(i);
                continue;
            }
            Info.Timer += Time.deltaTime;
            // Rate is elapsed time over MoveTime; MoveTime 0.5 with 0.2 elapsed gives 0.4 of the
            // way. Vector3.Lerp clamps at 1, so an overshooting frame lands exactly on EndPos.
            float Rate = Info.Timer / MoveTime;
            // EndPos is read every frame, so a target that moves is followed.
            Info.Unit.transform.position = Vector3.Lerp(Info.StartPos, EndPos.position, Rate);
            if (Rate >= 1)
            {
                Destroy(Info.Unit);
                MovingCoins.RemoveAt(i);
            }
        }
    }

    private class CoinMoveInfo
    {
        public GameObject Unit;
        public Vector3 StartPos;
        public float Timer;
    }
}
