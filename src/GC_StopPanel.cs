/*
 * Backs the pause panel. Awake points the restart scene changer at the active scene, and the close
 * button resumes the game through whichever pause component registered itself, checking
 * StopFunction before StopFunction_Ice.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// 暂停面板
/// </summary>
public class GC_StopPanel : MonoBehaviour
{
    [Tooltip("调用暂停功能")]
    public GC_StopFunction StopFunction;

    public GC_StopFunction_Ice StopFunction_Ice;

    [Tooltip("重开游戏模块")]
    public GC_ChangeScene ChangeScene_Restart;

    public void Awake()
    {
        ChangeScene_Restart.SceneID = SceneManager.GetActiveScene().name;  
    }

    public void Cmd_ButtonDown_Close()
    {
        if(StopFunction != null)
        {
            StopFunction.Cmd_ButtonDown_Stop();
        }
        else if(StopFunction_Ice != null)
        {
            StopFunction_Ice.Cmd_ButtonDown_Stop();
        }
    }


}
