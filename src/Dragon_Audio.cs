using UnityEngine;

public class Dragon_Audio: MonoBehaviour
{
    public AudioSource Player_Setting;
    public static AudioSource Player;
    // Start is called before the first frame update
    void Start()
    {
        // Exposes the inspector source statically; Player stays null until this Start runs.
        Player = Player_Setting;
    }
}
