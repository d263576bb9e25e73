/*
 * Serializable pairing of a premise event with the sprite shown for it.
 */
using UnityEngine;

/// <summary>
/// 事件满足条件时切换成的图片
/// </summary>
[System.Serializable]
public class ChangeSprite
{
    [Tooltip("对应的事件")]
    public PremiseEventInfo CurrectEvent;

    [Tooltip("对应的图片")]
    public Sprite CurrectSprite;
}
