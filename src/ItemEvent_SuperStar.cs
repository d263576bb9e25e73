using UnityEngine;

/// <summary>
/// Super star effect: for ActiveTime + ExtraTime seconds the manager's ScoreRate is raised to
/// EffectScoreRate, then set back to 0. ExtraTime is set by the super-star upgrade.
/// </summary>
public class ItemEvent_SuperStar : MonoBehaviour
{
    [Tooltip("引用管理器")]
    public WhackMole_Manager Manager;
    [Tooltip("是否启动")]
    public bool Active;
    [Tooltip("基础持续时间")]
    public float ActiveTime;
    [Tooltip("升级带来的额外持续时间")]
    public float ExtraTime;
    [Tooltip("持续时间计时器")]
    public float ActiveTimer;
    [Tooltip("生效时的得分倍率加值")]
    public float EffectScoreRate;

    public void Cmd_Active()
    {
        Active = true;
        ActiveTimer = ActiveTime + ExtraTime;
        Manager.ScoreRate = EffectScoreRate;
    }

    // Update is called once per frame
    void Update()
    {
        if (Active)
        {
            ActiveTimer -= Time.deltaTime;
            // The effect also ends when play leaves state 2.
            if (ActiveTimer <= 0 || Manager.GameState != 2)
            {
                ActiveTimer = 0;
                Active = false;
                Manager.ScoreRate = 0;
            }
        }
    }
}
