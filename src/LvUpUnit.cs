/*
 * Base component whose refresh hook does nothing unless a subclass overrides it.
 */
using UnityEngine;

public class LvUpUnit : MonoBehaviour
{
    /// <summary>
    /// 刷新一次升级信息
    /// </summary>
    virtual public void Cmd_RefreshLvUpInfo()
    {

    }
}
