/*
 * Plays the linked Spine skill animation and grants 冰淇淋 items through SandyItemManager when
 * Cmd_GetIceCtream is called. Start disables the component if no QuestEventManager exists.
 */
using UnityEngine;

public class GuestAction_Cooker : MonoBehaviour
{
    /// <summary>
    /// 顾客动作执行器
    /// </summary>
    public GuestAction Action;
    /// <summary>
    /// 对应的Spine动画脚本
    /// </summary>
    [Tooltip("对应的Spine动画脚本")]
    public GuestAction_Spine_Cooker CurrectSpine;
    /// <summary>
    /// 额外给几个
    /// </summary>
    [Tooltip("额外给几个")]
    public int ExtraCount;
    private void Start()
    {
        if (QuestEventManager.Instance == null)
        {
            enabled = false;
            return;
        }
    }
    private void Update()
    {

    }
    /// <summary>
    /// 获得关联的冰淇淋
    /// </summary>
    /// <param name="Count"></param>
    public void Cmd_GetIceCtream(int Count)
    {
        CurrectSpine.Cmd_SkillActive();
        // Grants Count plus ExtraCount, so Count 2 with ExtraCount 1 adds 3 items.
        SandyItemManager.Instance.Cmd_AddItem("冰淇淋",Count + ExtraCount, gameObject);
    }
}
