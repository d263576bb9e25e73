/*
 * When Cmd_GetIceCtream is called, it triggers the skill animation on CurrectSpine and then adds
 * 冰淇淋 items to SandyItemManager, passing this GameObject. Start disables the component when
 * QuestEventManager is missing.
 */
using UnityEngine;

public class GuestAction_Cooker_WS : MonoBehaviour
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
        // Disabling in Start only stops Unity callbacks, so this method still runs. It adds Count
        // + ExtraCount, e.g. 3 + 0 = 3.
        SandyItemManager.Instance.Cmd_AddItem("冰淇淋", Count + ExtraCount, gameObject);
    }
}
