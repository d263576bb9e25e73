using UnityEngine;

/// <summary>
/// Iron fist effect: for ActiveTime seconds every unit that is up and waiting (hole state 2) is hit
/// automatically, except Patrick Star (type 1), who would cost score.
/// </summary>
public class ItemEvent_IronFist : MonoBehaviour
{
    [Tooltip("引用管理器")]
    public WhackMole_Manager Manager;
    [Tooltip("引用触发事件管理器")]
    public WhackMole_EventManager EventManager;
    [Tooltip("是否启动")]
    public bool Active;
    [Tooltip("持续时间")]
    public float ActiveTime;
    [Tooltip("持续时间计时器")]
    public float ActiveTimer;

    public void Cmd_Active()
    {
        Active = true;
        ActiveTimer = ActiveTime;
    }

    // Update is called once per frame
    void Update()
    {
        if (!Active)
        {
            return;
        }
        ActiveTimer -= Time.deltaTime;
        if (ActiveTimer <= 0 || Manager.GameState != 2)
        {
            ActiveTimer = 0;
            Active = false;
            return;
        }
        foreach (var h in EventManager.HoleList)
        {
            if (h.Active_Type == 2 && h.UnitType != 1)
            {
                h.Cmd_ButtonDown_Hit();
            }
        }
    }
}
