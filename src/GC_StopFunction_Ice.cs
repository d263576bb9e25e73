/*
 * Works like the standard pause component but loads the "暂停模块" prefab, again with a "_WS" variant
 * for scenes whose names start with "WS_". It registers itself on the panel through
 * StopFunction_Ice and toggles IceQuestEventManager's QuestPause flag instead. Awake creates and
 * hides the panel. Cmd_ButtonDown_Stop then alternates between pausing and resuming.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// 游戏暂停功能
/// </summary>
public class GC_StopFunction_Ice : MonoBehaviour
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

        UnitName = "暂停模块";

        if (SceneID.StartsWith("WS_"))
        {
            UnitName = "暂停模块_WS";
        }

        GameObject StopUnitBase = Resources.Load<GameObject>("Prefab/" + UnitName);

        if (StopUnitBase != null)
        {
            StopUnit = Instantiate(StopUnitBase,StopUnit_Grid);

            // Registering through StopFunction_Ice lets the panel call back into this component
            // when StopFunction is null.
            StopUnit.GetComponent<GC_StopPanel>().StopFunction_Ice = this;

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

                // The time scale in effect before pausing is stored and later restored, instead of
                // simply being reset to 1.
                NowTimeSpeed = Time.timeScale;
                Time.timeScale = 0;
                StopUnit.SetActive(true);

                IceQuestEventManager.Instance.QuestPause = true;
            }
            else
            {
                Stop = false;

                Time.timeScale = NowTimeSpeed;
                StopUnit.SetActive(false);

                IceQuestEventManager.Instance.QuestPause = false;
            }
        }
    }
}
