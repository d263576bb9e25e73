using UnityEngine;

/// <summary>
/// The dragon's speed control. Hitting fire calls Cmd_SpeedDown, which starts the manager's slow-down
/// for SpeedDownTime seconds (the manager's Update ends it).
/// </summary>
public class Dragon_SpeedUpButton : MonoBehaviour
{
    public static Dragon_SpeedUpButton Instance;

    private void Awake()
    {
        Instance = this;
    }

    public void Cmd_SpeedDown()
    {
        Dragon_Manager.Instance.SpeedDown = true;
        Dragon_Manager.Instance.SpeedDownTimer = Dragon_Manager.Instance.SpeedDownTime;
    }
}
