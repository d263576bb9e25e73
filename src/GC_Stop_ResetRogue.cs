/*
 * Resets the rogue-mode random upgrade cycle through RogueMode_DataTransmitter when Cmd_ResetRogue
 * is called.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// 暂停按键重置肉鸽周期
/// </summary>
public class GC_Stop_ResetRogue : MonoBehaviour
{
    public void Cmd_ResetRogue()
    {
        RogueMode_DataTransmitter.Instance.Cmd_RandomLvUpMode_Reset();
    }
}
