/*
 * On its first Update, unlocks GC_RestartHelper and reloads the scene stored in its MapID through
 * ChangeSceneUnit; Active stops a repeat.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GC_RestartAction : MonoBehaviour
{
    public GC_ChangeScene ChangeSceneUnit;
    public bool Active;

    // Update is called once per frame
    void Update()
    {
        if(Active==false)
        {
            GC_RestartHelper.Instance.Lock = false;
            Active = true;
            ChangeSceneUnit.SceneID = GC_RestartHelper.Instance.MapID;
            ChangeSceneUnit.Cmd_ChangeScene();
        }
    }
}
