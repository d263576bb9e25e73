using UnityEngine;

/// <summary>
/// Has empty Start and Update methods, so it adds no behaviour.
/// </summary>
public class PictorialPanel_Manager : MonoBehaviour
{
    void Start()
    {
        
    }

    void Update()
    {
        
    }
}
