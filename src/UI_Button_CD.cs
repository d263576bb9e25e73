using UnityEngine;

/// <summary>
/// This component holds no logic.
/// </summary>
public class UI_Button_CD : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {

    }
}
