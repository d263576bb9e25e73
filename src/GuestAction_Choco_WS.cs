/*
 * Same one-shot coin drop: it fires once per visit to phase 2 with OrderComplete set. Active
 * blocks repeats until GuestPhase returns to 1.
 */
using UnityEngine;

public class GuestAction_Choco_WS : MonoBehaviour
{
    [Tooltip("对应的角色脚本")]
    public GuestAction CurrectAction;

    [Tooltip("是否触发")]
    public bool Active;

    public AudioClip ChocoAudio;

    void Start()
    {
        Active = false; // 本地变量用来判定技能是否重置
    }

    void Update()
    {
        // 本地技能变量重置
        if (CurrectAction.GuestPhase == 1 && Active)
        {
            Active = false;
        }

        // 不处于待机状态时激活 2_对应状态
        if (CurrectAction.GuestPhase == 2 && CurrectAction.OrderComplete && !Active)
        {
            Active = true;
            // 然后撒钱
            int RandDir = Random.Range(1, 4);

            if (CurrectAction.GetChoco)
            {
                RandDir = 4;
                GlobalInventory.Instance.SpeakEffectPlayer.PlayOneShot(ChocoAudio);
            }
            CurrectAction.Cmd_CoinDrop_Confirm(RandDir, -1);
        }
    }
}
