using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Toggles the confirmation panel for the score reset, which starts hidden.
/// </summary>
public class QuestData_Reset : MonoBehaviour
{
    public GameObject SecondPanel;
    // Start is called before the first frame update
    void Start()
    {
        SecondPanel.SetActive(false);
    }
    public void Cmd_ButtonDown()
    {
        SecondPanel.SetActive(!SecondPanel.activeSelf);
    }
}
