using UnityEngine;

/// <summary>
/// 全局音效播放器
/// </summary>
public class SoundEffectUnit : MonoBehaviour
{
    [Tooltip("音效播放器")]
    public AudioSource Player_Setting;
    public static AudioSource Player;

    private void Awake()
    {
        Player = Player_Setting;
    }
}
