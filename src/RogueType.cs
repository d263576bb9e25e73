using System;
using UnityEngine;

/// <summary>
/// One layer range of the endless mode and the scene it is played in.
/// </summary>
[Serializable]
public class RogueType
{
    [Tooltip("层数区间（x：起始层，y：结束层）")]
    public Vector2Int LayerRange;
    [Tooltip("对应的场景ID")]
    public string SceneID;
}
