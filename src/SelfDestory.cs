using UnityEngine;

/// <summary>
/// Destroys its GameObject once Timer counts down to 0 or below.
/// </summary>
public class SelfDestory : MonoBehaviour
{
    public float Timer;
    // Update is called once per frame
    void Update()
    {
        Timer -= Time.deltaTime;
        if(Timer<=0)
        {
            Destroy(gameObject);
        }
    }
}
