/*
 * Represents one point of health on a game-finish screen. Each frame it compares its own HP value
 * with the player HP of every assigned manager and destroys itself once any of them drops below
 * it.
 */
using UnityEngine;

/// <summary>
/// 血量减少图标显示
/// </summary>
public class GameFinishInfo_HP : MonoBehaviour
{
    [Tooltip("对应的管理器")]
    public QuestData_GameFinishInfo Manager_N;

    [Tooltip("对应的管理器")]
    public QuestData_GameFinishInfo_Rogue Manager_R;

    [Tooltip("对应的管理器")]
    public QuestData_GameFinishInfo_Like Manager_L;

    [Tooltip("对应的管理器")]
    public QuestData_GameFinishInfo_Tip Manager_T;

    [Tooltip("对应的血量")]
    public int HP;


    // Update is called once per frame
    void Update()
    {
        if(Manager_N != null)
        {
            // Each assigned manager is checked on its own, so any one of them can remove the icon.
            // For example, HP 3 with PlayerHP 2 destroys it, while HP 2 with PlayerHP 2 keeps it.
            if(HP > Manager_N.PlayerHP)
            {
                Destroy(gameObject);
            }
        }

        if (Manager_R!= null)
        {
            if (HP > Manager_R.PlayerHP)
            {
                Destroy(gameObject);
            }
        }

        if (Manager_L != null)
        {
            if (HP > Manager_L.PlayerHP)
            {
                Destroy(gameObject);
            }
        }

        if (Manager_T != null)
        {
            if (HP > Manager_T.PlayerHP)
            {
                Destroy(gameObject);
            }
        }

    }
}
