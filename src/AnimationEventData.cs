/*
 * Serializable style of a moving object: its sprite, move time and size.
 */
using UnityEngine;

/// <summary>
/// 移动动画的样式：美术、移动时间和尺寸
/// </summary>
[System.Serializable]
public class AnimationEventData
{
    [Tooltip("移动物体的美术")]
    public Sprite Art;

    [Tooltip("移动时间")]
    public float MoveTime;

    [Tooltip("移动物体的尺寸")]
    public Vector2 IconSize;
}
