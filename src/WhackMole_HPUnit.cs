using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds an HP image and its status sprites; Start and Update are empty.
/// </summary>
public class WhackMole_HPUnit : MonoBehaviour
{
    public Image HP_Show;

    public Sprite[] HPStatusSprite;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
