/*
 * Switches two object groups in Awake based on the scene. If the active scene's name starts with
 * "WS_", ActiveUnit_Normal objects are hidden and ActiveUnit_WorkShop objects are shown; otherwise
 * it does the reverse.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class WorkShop_UnitActive : MonoBehaviour
{
    // 纠错列表1，工作台模式关闭的
    public GameObject[] ActiveUnit_Normal ;
    // 纠错列表2，普通模式关闭的
    public GameObject[] ActiveUnit_WorkShop ;
 
    void Awake()
    {
        Scene scene = SceneManager.GetActiveScene();
        if (scene.name.StartsWith("WS_")) {
            // Hiding runs before showing in both branches, so an object listed in both arrays ends
            // up active.
            foreach (var item in ActiveUnit_Normal)
            {
                item.SetActive(false);
            }

            foreach (var item in ActiveUnit_WorkShop)
            {
                item.SetActive(true);
            }
        }
        else {
            foreach (var item in ActiveUnit_WorkShop)
            {
                item.SetActive(false);
            }

            foreach (var item in ActiveUnit_Normal)
            {
                item.SetActive(true);
            }
        }
    }
}
