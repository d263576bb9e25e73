using UnityEngine;

public class UIEffect_FlyPop : MonoBehaviour
{
    public RectTransform Rect;
    public float Timer;
    public Vector2 SpeedRange;
    public float Speed;

    // Start is called before the first frame update
    void Start()
    {
        // Each bubble rises at its own speed, picked once from SpeedRange (x is the minimum, y the
        // maximum).
        Speed = Random.Range(SpeedRange.x, SpeedRange.y);
    }

    // Update is called once per frame
    void Update()
    {
        Vector2 MovePoint = Rect.anchoredPosition;
        MovePoint.y += Speed * Time.deltaTime;
        Rect.anchoredPosition = MovePoint;

        // Timer is the lifetime in seconds. A value of 0 or less destroys the bubble on its first
        // frame.
        Timer -= Time.deltaTime;
        if(Timer <= 0)
        {
            Destroy(this.gameObject);
        }
    }
}
