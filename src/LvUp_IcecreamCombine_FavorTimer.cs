using UnityEngine;

/// <summary>
/// Holds upgrade settings only; nothing reads its level yet.
/// </summary>
public class LvUp_IcecreamCombine_FavorTimer : MonoBehaviour
{
    #region 变量
    [Header("升级项关联部分————————————————")]

    [Tooltip("对应的升级项的ID")]
    public string CurrectLvUpInfoID;

    [Tooltip("对应的升级项")]
    [HideInInspector]
    public LvUpInfo CurrectLvUpInfo;

    [Tooltip("升级延迟，等级结算时减去这个值")]
    public int LvUpDelay;

    [Header("升级项关联部分————————————————")]


    [Tooltip("测试模式")]
    public bool Test;

    [Tooltip("测试等级")]
    public int TestLv;
    #endregion


    #region 函数
    // Start is called before the first frame update
    void Start()
    {
       
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    #endregion

}
