/*
 * Throws a burger into the trash can. Cmd_BurgerToTrushCan moves the burger into the animation
 * layer, records where it starts and turns on Active. Update then lerps it toward the object named
 * "垃圾桶" over MoveTime seconds, plays the throw sound and destroys it on arrival.
 */
using UnityEngine;

public class BurgerThief_UnitMove : MonoBehaviour
{
    public Vector3 StartPoint;
    [Tooltip("终点")]
    public GameObject EndPos;
    [Tooltip("动画网格")]
    public GameObject AnimationGrid;
    [Tooltip("移动时间")]
    public float MoveTime;
    [Tooltip("移动时间计时器")]
    public float MoveTimer;
    [Tooltip("是否激活")]
    public bool Active;
    [Tooltip("扔掉的音效")]
    public AudioClip CurrectSound;
    // Start is called before the first frame update
    void Start()
    {
        // Found by name once at Start; a scene without this object leaves EndPos null.
        EndPos = GameObject.Find("垃圾桶");
        AnimationGrid = AnimationRangeInfo.Animation_Grid;
    }

    // Update is called once per frame
    void Update()
    {
        if (Active)
        {
            MoveTimer += Time.deltaTime;
            // The fraction runs from 0 to 1 over MoveTime, e.g. 0.25 s into a 0.5 s move puts the
            // burger halfway there.
            transform.position = Vector2.Lerp(StartPoint, EndPos.transform.position, MoveTimer / MoveTime);
            if(MoveTimer / MoveTime >= 1)
            {
                GlobalInventory.Instance.SoundEffectPlayer.PlayOneShot(CurrectSound);
                Destroy(this.gameObject);
            }
        }
    }

    public void Cmd_BurgerToTrushCan()
    {
        // Relies on Start having already filled AnimationGrid; the start point is taken after
        // reparenting, so the world position is what gets recorded.
        this.gameObject.transform.SetParent(AnimationGrid.transform);
        StartPoint = this.gameObject.transform.position;
        Active = true;
    }
}
