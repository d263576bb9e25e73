/*
 * Pauses and resumes the game from one button. Awake loads a pause panel prefab from Resources,
 * choosing the "_WS" variant for scenes whose names start with "WS_". It places the panel under
 * StopUnit_Grid, links it back to this component and hides it. Cmd_ButtonDown_Stop toggles between
 * paused and running and also sets QuestEventManager's QuestPause flag.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// 游戏暂停功能
/// </summary>
public class GC_StopFunction : MonoBehaviour
{
    [Tooltip("加载的暂停模块")]
    public GameObject StopUnit;

    [Tooltip("暂停模块存储位点")]
    public Transform StopUnit_Grid;

    bool Stop;

    public float NowTimeSpeed;

    [Tooltip("UI正在生成")]
    public bool UICreating;

    [Tooltip("场景ID")]
    public string SceneID;

    public string UnitName;

    void Awake()
    {
        SceneID = SceneManager.GetActiveScene().name;

        UnitName = "暂停界面";

        if (SceneID.StartsWith("WS_"))
        {
            UnitName = "暂停界面_WS";
        }

        GameObject StopUnitBase = Resources.Load<GameObject>("Prefab/" + UnitName);

        if (StopUnitBase != null)
        {
            StopUnit = Instantiate(StopUnitBase,StopUnit_Grid);

            // The panel gets a reference back to this component, so its close button can call
            // Cmd_ButtonDown_Stop to resume.
            StopUnit.GetComponent<GC_StopPanel>().StopFunction = this;

            StopUnit.transform.SetParent(StopUnit_Grid);
            StopUnit.transform.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 0f);
            StopUnit.transform.GetComponent<RectTransform>().localScale = new Vector3(1f,1f,1f);
            StopUnit.SetActive(false);
        }
    }

    public void Cmd_ButtonDown_Stop()
    {
        // No toggle happens while UICreating is set.
        if(UICreating == false)
        {
            if(Stop == false)
            {
                Stop = true;

                // The current time scale is saved before it is set to 0, and resuming restores
                // that saved value. A speed-up that was active before the pause therefore survives
                // it.
                NowTimeSpeed = Time.timeScale;
                Time.timeScale = 0;
                StopUnit.SetActive(true);

                QuestEventManager.Instance.QuestPause = true;
            }
            else
            {
                Stop = false;

                Time.timeScale = NowTimeSpeed;
                StopUnit.SetActive(false);

                QuestEventManager.Instance.QuestPause = false;
            }
        }
    }
}
