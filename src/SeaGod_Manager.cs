using UnityEngine;

/// <summary>
/// Sea God scene settings: CreatCount scales the Sea God guest's patience (GuestAction_SeaGod_SeaGodScene)
/// and SeaGodLogic is the boss the order quest reads its skill bar from.
/// </summary>
public class SeaGod_Manager : MonoBehaviour
{
    public static SeaGod_Manager Instance;

    [Tooltip("海神的生成频率，数值越高海神客人的耐心越短")]
    public float CreatCount;
    [Tooltip("海神首领的行动逻辑")]
    public GuestAction_SeaGod_V2 SeaGodLogic;

    private void Awake()
    {
        Instance = this;
    }
}
