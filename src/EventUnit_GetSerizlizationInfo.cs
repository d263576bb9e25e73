/*
 * Each frame, looks for a scene object named ObjName. Once it is found, passes that object's
 * EventUnit_SerializationAction to CurrectOut and disables this component, so the search stops.
 */
using UnityEngine;

public class EventUnit_GetSerizlizationInfo : MonoBehaviour
{
    public string ObjName;
    public EventUnit_Transport_Out CurrectOut;

    private void Start()
    {
        // Start tries once so an object that already exists is linked before the first frame; if
        // it is missing, Update keeps retrying every frame.
        if(GameObject.Find(ObjName) != null)
        {
            GameObject CurrectObj = GameObject.Find(ObjName);
            CurrectOut.SerializationOwner = CurrectObj.GetComponent<EventUnit_SerializationAction>();

            enabled = false;
        }
    }

    private void Update()
    {
        if (GameObject.Find(ObjName) != null)
        {
            GameObject CurrectObj = GameObject.Find(ObjName);
            CurrectOut.SerializationOwner = CurrectObj.GetComponent<EventUnit_SerializationAction>();

            enabled = false;
        }
    }
}
