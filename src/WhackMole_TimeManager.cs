using UnityEngine;

/// <summary>
/// Start and Update are empty; this component does nothing each frame.
/// </summary>
public class WhackMole_TimeManager : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
