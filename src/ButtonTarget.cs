using UnityEngine;

/// <summary>
/// 按钮触发对象类
/// </summary>
public class ButtonTarget : MonoBehaviour
{
    /// <summary>
    /// Drag handlers match this ID by prefix against their AreaID.
    /// </summary>
    [Tooltip("按钮对象的ID")]
    public string TargetID;

}
