/*
 * Scrolls a chain of background tiles and destroys each one when its travel ends. It advances by
 * the manager's current speed along StartPoint→EndPoint. A tile that reaches x ≤ 0 spawns one
 * successor 34 units to its right and links it through FollowUnit, so the successor rides beside
 * it with no gap.
 */
using UnityEngine;

public class Dragon_Background : MonoBehaviour
{
    public Vector3 StartPoint;
    public Vector3 EndPoint;

    public float MoveDis;
    public float NowMoveDis;

    public GameObject BackGround_Prefab;
    public GameObject BackGround_Gird;
    public GameObject FollowUnit;

    public bool Creat;

    // Start is called before the first frame update
    void Start()
    {
        MoveDis = Vector3.Distance(StartPoint, EndPoint);
        transform.position = Vector3.Lerp(StartPoint, EndPoint, NowMoveDis / MoveDis);
    }

    // Update is called once per frame
    void Update()
    {
        // Example: StartPoint (34,0,0) to EndPoint (-34,0,0) gives MoveDis 68. At NowMoveDis 34
        // the ratio is 0.5, x is 0 and the spawn below fires. Destroy is deferred to the end of
        // the frame, so the rest of this Update still runs.
        NowMoveDis += Dragon_Manager.Instance.MoveSpeed_Now * Time.deltaTime;
        if (NowMoveDis / MoveDis >= 1)
        {
            Destroy(this.gameObject);
        }
        // Once the followed tile is destroyed, Unity's null check turns true and this tile falls
        // back to its own Lerp path.
        if (FollowUnit != null)
        {
            Vector3 f = FollowUnit.transform.position;
            f.x += 34;
            transform.position = f;
        }
        else
        {
            transform.position = Vector3.Lerp(StartPoint, EndPoint, NowMoveDis / MoveDis);
        }


        if (transform.position.x <= 0)
        {
            // Creat makes each tile spawn exactly one successor, even though x stays ≤ 0 on later
            // frames.
            if (Creat == false)
            {
                Creat = true;
                GameObject NewBG_Prefab = Instantiate(BackGround_Prefab, BackGround_Gird.transform);
                Vector3 p = transform.position;
                p.x += 34;
                NewBG_Prefab.transform.position = p;
                NewBG_Prefab.name = "NewBG";
                NewBG_Prefab.GetComponent<Dragon_Background>().NowMoveDis = 0;
                NewBG_Prefab.GetComponent<Dragon_Background>().Creat = false;
                NewBG_Prefab.GetComponent<Dragon_Background>().BackGround_Gird = BackGround_Gird;
                NewBG_Prefab.GetComponent<Dragon_Background>().FollowUnit = this.gameObject;
            }
        }
    }
}
