/*
 * Holds Inspector settings for three level-up links, labelled count, level and quick. Each link
 * has an entry ID, a slot for the resolved LvUpInfo, a LvUpDelay, and its own test toggle and test
 * value.
 */
using UnityEngine;

/// <summary>
/// 升级项-小料冰淇淋机
/// </summary>
public class LvUp_Pancake_DeviceInfo : MonoBehaviour
{
    [Header("数量升级项关联部分————————————————")]
    [Tooltip("对应的升级项的ID")]
    public string CurrectLvUpInfoID_Count;
    [Tooltip("对应的升级项")]
    [HideInInspector]
    public LvUpInfo CurrectLvUpInfo_Count;
    [Tooltip("升级延迟，等级结算时减去这个值")]
    public int LvUpDelay_Count;


    [Header("等级升级项关联部分————————————————")]
    [Tooltip("对应的升级项的ID")]
    public string CurrectLvUpInfoID_Lv;
    [Tooltip("对应的升级项")]
    [HideInInspector]
    public LvUpInfo CurrectLvUpInfo_Lv;
    [Tooltip("升级延迟，等级结算时减去这个值")]
    public int LvUpDelay_Lv;


    [Header("等级升级项关联部分————————————————")]
    [Tooltip("对应的升级项的ID")]
    public string CurrectLvUpInfoID_Quick;
    [Tooltip("对应的升级项")]
    [HideInInspector]
    public LvUpInfo CurrectLvUpInfo_Quick;
    [Tooltip("升级延迟，等级结算时减去这个值")]
    public int LvUpDelay_Quick;

    /// <summary>
    /// Start has an empty body, so this component never reads or applies any of these IDs, delays
    /// or test values itself.
    /// </summary>
    [Header("升级项关联部分————————————————")]
    [Tooltip("设备数量-测试")]
    public bool Test_Count;
    [Tooltip("设备数量-测试值")]
    public int TestLv_Count = 0;

    [Tooltip("设备等级-测试")]
    public bool Test_Lv;
    [Tooltip("设备等级-测试值")]
    public int TestLv_Lv = 0;

    [Tooltip("设备升级-测试")]
    public bool Test_Quick;
    [Tooltip("设备升级-测试值")]
    public int TestLv_Quick = 0;

    // Start is called before the first frame update
    void Start()
    {
        
    }
}
