/*
 * Loads the scene named SceneID after clearing the buffer pool, resetting timeScale to 1 and
 * starting the loading bar; InstandChange runs it at Start.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GC_ChangeScene : MonoBehaviour
{
    public string SceneID;
    public bool InstandChange;

    void Start()
    {
        if (InstandChange)
            Cmd_ChangeScene();
    }
    public void Cmd_ChangeScene()
    {
        SingletonBase<BufferPoolManager>.GetInstance().Clear();
        Time.timeScale = 1;
        LoadBar_Manager.Cmd_LoadingScene();
        SceneManager.LoadScene(SceneID);
    }
}
