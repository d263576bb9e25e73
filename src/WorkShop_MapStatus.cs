using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class WorkShop_MapStatus : MonoBehaviour
{
    /// <summary>
    /// Manager this map status panel reads from.
    /// </summary>
    public WorkShop_Manager Manager;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
