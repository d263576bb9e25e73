using UnityEngine;

public class WorkShop_Reset : MonoBehaviour
{
    
    /// <summary>
    /// Works only in the active workshop while in mode 1. Otherwise the call does nothing.
    /// </summary>
    public void Cmd_ResetQuest() {
        // 仅在工作台激活且处于对应升级模式时允许使用
        if (WorkShop_Manager.Instance.Active && WorkShop_Manager.Instance.NowSelectLvUpType == 1) {
            // Random mode plays from the rogue lists, so the run is reset there.
            RogueMode_DataTransmitter.Instance.Cmd_RandomLvUpMode_Reset();
        }
    }
}
