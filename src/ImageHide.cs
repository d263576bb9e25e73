/*
 * Hides CurrectGameObject unless the scene's mode equals CurrectMode. Mode stays 0 when
 * QuestData_Calculator has no instance or no known name matches; "BeachScene" gives 1, and
 * "DiningCarScene" or "SeaGodScene" gives 2.
 */
using UnityEngine;
using UnityEngine.UI;

public class ImageHide : MonoBehaviour
{
    public int CurrectMode;
    public Image LightUnit;
    public GameObject CurrectGameObject;
    void Start()
    {
        int Mode = 0;
        //为场景识别当前是什么模式
        if(QuestData_Calculator.Instance != null)
        {
            if(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Contains("BeachScene"))
            {
                Mode = 1;
            }
            // Later checks override earlier ones, so a name containing both BeachScene and
            // DiningCarScene gives 2.
            if(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Contains("DiningCarScene"))
            {
                Mode = 2;
            }
            if(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Contains("SeaGodScene"))
            {
                Mode = 2;
            }
        }

        if(Mode != CurrectMode)
        {
            CurrectGameObject.SetActive(false);
        }
    }
    
}
