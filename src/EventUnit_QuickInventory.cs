/*
 * Declares a component whose Awake, Start and Update methods are all empty.
 */
using UnityEngine;

public class EventUnit_QuickInventory : MonoBehaviour
{

    
    public void Awake()
    {
        
    }

    private void Start()
    {
        
    }

    private void Update()
    {
        
    }
}
