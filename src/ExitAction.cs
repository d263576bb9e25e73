using UnityEngine;

public class ExitAction : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Escape quits in a build. In the editor, Application.Quit has no effect.
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        }
    }

    public void Cmd_ButtonDown_CloseGame()
    {
        Application.Quit();
    }
}
