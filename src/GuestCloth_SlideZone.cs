/*
 * An empty MonoBehaviour; its Start and Update do nothing.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class GuestCloth_SlideZone : MonoBehaviour
{
    private void Start()
    {
        
    }

    private void Update()
    {
        
    }
}
