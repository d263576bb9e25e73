using UnityEngine;

/// <summary>
/// Shows Unit for one second after the unlock button is pressed, then hides it.
/// </summary>
public class UI_Unlock : MonoBehaviour
{
    public float Timer = 0;
    public GameObject Unit;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if(Timer > 0)
        {
            // Unscaled time lets the countdown run even while the game is paused through
            // timeScale.
            Timer -= Time.unscaledDeltaTime;
            if(Timer <= 0)
            {
                Unit.SetActive(false);
            }
        }
    }

    public void Cmd_Button_Unlock()
    {
        // Presses while Unit is already shown are ignored, so the one-second window does not
        // restart.
        if(Unit.activeSelf == false)
        {
            Unit.SetActive(true);
            Timer = 1;
        }
    }
}
