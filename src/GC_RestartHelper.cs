/*
 * Remembers the name of the last active scene other than DataResetScene in MapID while Lock is
 * false, so a restart can reload it; only the first instance is kept.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GC_RestartHelper : MonoBehaviour
{
    public static GC_RestartHelper Instance;
    public bool Lock;
    public string MapID;
    void Awake()
    {
        if (Instance != null)
            GameObject.Destroy(this);
        else
            Instance = this;
    }

    // Update is called once per frame
    void Update()
    {
        if (MapID != SceneManager.GetActiveScene().name)
        {
            if(Lock==false)
            {
                if(SceneManager.GetActiveScene().name!="DataResetScene")
                    MapID = SceneManager.GetActiveScene().name;
            }
        }
    }
}
