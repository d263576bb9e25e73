using UnityEngine;

/// <summary>
/// Base of the whack-a-mole skill logics (LvUpLogic_*). The in-game skill icon binds the logic whose
/// LvUpID equals the upgrade's IDNum, shows ActiveCount and calls Cmd_LvUpInfoActive on press; the
/// upgrade manager calls Cmd_LvUpInfoConfirm whenever the picks or levels change.
/// </summary>
public class LvUpLogic : MonoBehaviour
{
    [Tooltip("升级项ID")]
    public int LvUpID;
    [Tooltip("升级项")]
    public Mole_LvUpInfo LvUpInfo;
    [Tooltip("当前可用次数")]
    public int ActiveCount;
    [Tooltip("基础可用次数")]
    public int BaseActiveCount;

    /// <summary>
    /// Recomputes charges and effect values from the current upgrade levels.
    /// </summary>
    public virtual void Cmd_LvUpInfoConfirm()
    {
    }

    /// <summary>
    /// Fires the skill.
    /// </summary>
    public virtual void Cmd_LvUpInfoActive()
    {
    }
}
