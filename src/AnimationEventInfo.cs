/*
 * Pairs prerequisite event conditions with the animation name played once they all hold.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class AnimationEventInfo
{
    [Tooltip("前提事件")]
    public List<PremiseEventInfo> PremiseEventList;

    [Tooltip("对应的动画名称")]
    public string AnimationName;
}
