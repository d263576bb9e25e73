using UnityEngine;

/// <summary>
/// Holds a manager reference and does nothing else.
/// </summary>
public class Test : MonoBehaviour
{
    public WhackMole_Manager manager;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
