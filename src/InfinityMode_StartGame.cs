/*
 * On Start, replaces any inspector-set Manager with the QuestData_Calculator singleton and then
 * calls Cmd_InfinityInfoConfirm. The scene ID and the score text are public fields set in the
 * inspector.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class InfinityMode_StartGame : MonoBehaviour
{
    public QuestData_Calculator Manager;
    [Tooltip("无尽模式场景ID")]
    public string MissionSceneID;

    [Header("界面信息相关——————————————————————")]
    [Tooltip("无尽模式分数显示")]
    public Text InfinityScore_Show;
    void Start()
    {
        Manager = QuestData_Calculator.Instance;
        Cmd_InfinityInfoConfirm();
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    public void Cmd_InfinityInfoConfirm()
    {

    }
    public void Cmd_ButtonDown_ChangeScene()
    {
        
    }
}
