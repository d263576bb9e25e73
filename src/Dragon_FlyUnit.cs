/*
 * Moves a spawned item each frame along MoveWay at the manager's current speed and reacts after
 * Dragon_HitUnit marks it active. Types 0 and 2 vanish, and type 3 starts falling under gravity
 * and stops translating. Any item is removed once flagged out of range or when GameStatus reaches
 * 3.
 */
using UnityEngine;

public class Dragon_FlyUnit : MonoBehaviour
{
    [Tooltip("元件的类型")]
    public int ObjectType;
    [Tooltip("移速倍率，以确定是向哪个方向移动")]
    public Vector3 MoveWay;

    [Tooltip("是否已经触发")]
    public bool BeenActive;
    [Tooltip("是否已经离开屏幕范围")]
    public bool BeenOutRange;
    public bool BeenConfirm;

    public Animator UnitAni;
    public Rigidbody2D UnitRigid;
    public Collider2D UnitCollider;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // ObjectType is separate from Dragon_HitUnit.HitType. Types other than 0, 2 and 3 keep
        // moving after activation.
        if (BeenActive)
        {
            switch (ObjectType)
            {
                case 0:
                    Destroy(this.gameObject);
                    break;
                case 2:
                    Destroy(this.gameObject);
                    break;
                case 3:
                    if (BeenConfirm == false)
                    {
                        UnitRigid.gravityScale = 2;
                        BeenConfirm = true;
                    }
                    break;
            }
        }
        // MoveWay is normalized, so only its direction matters. Translate applies it in the
        // object's local space.
        Vector3 NowMoveDis = MoveWay.normalized * Dragon_Manager.Instance.MoveSpeed_Now * Time.deltaTime;
        if (BeenConfirm == false)
        {
            this.transform.Translate(NowMoveDis);
        }
        if (BeenOutRange)
        {
            Destroy(this.gameObject);
        }
        if (Dragon_Manager.Instance.GameStatus == 3)
        {
            Destroy(this.gameObject);
        }
    }
}
