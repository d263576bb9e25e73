/*
 * Keeps this object at the offset from FollowTarget it had at Start, shifted by ExtraOffset, every
 * frame.
 */
using UnityEngine;

public class UI_Follow : MonoBehaviour
{
    public GameObject FollowTarget;

    [HideInInspector]
    public Vector3 Offset;
    public Vector3 ExtraOffset;
    
    void Start()
    {
        Offset = transform.position - FollowTarget.transform.position;
    }


    void Update()
    {
        transform.position = FollowTarget.transform.position + Offset + ExtraOffset;
    }
}
