/*
 * Shows Icon only while the guest waits on the top line in phase 1 and Timer / KeepTime is below
 * Rate, and hides it otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public class GuestAction_SeaGod_Mark : MonoBehaviour
{
    public float Rate;
    public Image Icon;
    public GuestAction Action;


    void Start()
    {
    }

    void Update()
    {
        if (Action.GuestPhase == 1 && Action.TopLineActive == true && Action.Timer / Action.KeepTime < Rate)
        {
            Icon.enabled = true;
        }
        else
        {
            Icon.enabled = false;
        }
    }
}
