/*
 * Shows the manager's sound state on a button image: state 0 uses the first sprite, while states 1
 * and 2 share the second.
 */
using UnityEngine;
using UnityEngine.UI;

public class Sound_MuteButton : MonoBehaviour
{
    public Sound_Manager Manager;

    public Image Icon;

    public Sprite[] SpriteList;
    // Start is called before the first frame update
    void Start()
    {
        // Runs once at start; later state changes show only when this method is called again.
        Cmd_ButtonIconChange();
    }

    public void Cmd_ButtonIconChange()
    {
        switch (Manager.SoundActive)
        {
            default:
                break;
            case 0:
                Icon.sprite = SpriteList[0];
                break;
            case 1:
                Icon.sprite = SpriteList[1];
                break;
            case 2:
                Icon.sprite = SpriteList[1];
                break;
        }
    }
}
