/*
 * This is the progress mark spawned by SandyItem_Plate. Each frame it follows the plate's icon and
 * fills its bar with elapsed time over the plate's KeepTime. It destroys itself once the plate
 * stops being used, or in Start when no plate was assigned.
 */
using UnityEngine;
using UnityEngine.UI;

public class SandyItem_Plate_Mark : MonoBehaviour
{
    public SandyItem_Plate PlateEffect;
    [Tooltip("跟随点位")]
    public GameObject FollowPoint;

    public Image Bar;

    // Start is called before the first frame update
    void Start()
    {
        if(PlateEffect == null)
        {
            Destroy(gameObject);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (FollowPoint != null)
        {
            transform.position = FollowPoint.transform.position;
        }
        else
        {
            // Without a follow point it searches the icon grid, and the position starts following
            // from the next frame.
            foreach (Transform pcd in SandyItemManager.Instance.ItemIcon_Grid.transform)
            {
                if (pcd.GetComponent<SandyItem_Icon>().ItemID == "餐盘")
                {
                    FollowPoint = pcd.gameObject;
                }
            }
        }
        if (PlateEffect.NowUsing)
        {
            // The bar shows the elapsed fraction, so KeepTimer 2.5 of KeepTime 10 fills a quarter.
            Bar.fillAmount = (PlateEffect.KeepTimer / PlateEffect.KeepTime);
        }
        else
        {
            Destroy(gameObject);
        }
    }
}
