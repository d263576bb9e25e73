using UnityEngine;

/// <summary>
/// Base of every item effect on the item bar. The icon calls Cmd_ItemUsing; a true result means the
/// item was used and one is taken from its count.
/// </summary>
public class SandyItem : MonoBehaviour
{
    [Tooltip("是否正在生效")]
    public bool NowUsing;
    [Tooltip("持续时间计时器")]
    public float KeepTimer;
    [Tooltip("持续时间")]
    public float KeepTime;

    /// <summary>
    /// Returns whether the item was consumed. The base item has no effect and is never consumed.
    /// </summary>
    public virtual bool Cmd_ItemUsing()
    {
        return false;
    }
}
