/*
 * A serializable text record, keyed by ID, that gives a guest type's display name, its description
 * and its skill description.
 */
using UnityEngine;

/// <summary>
/// 客人的名字和描述
/// </summary>
[System.Serializable]
public class GuestDescribe
{
    [Tooltip("客人的类型ID")]
    public int ID;

    [Tooltip("客人的名字")]
    public string Name;

    [Tooltip("客人的描述")]
    public string Describe;

    [Tooltip("客人的技能描述")]
    public string SkillDescribe;
}
