/*
 * Collects coins by sweeping the mouse over an area. On the first Update it fixes a rectangle
 * centred on this object: PlayerDataManager.CoinRandomValue sets the half-height, and the
 * half-width is that value's x plus 100. For example, with a position of (500,300) and a value of
 * (50,40), x spans 350–650 and y spans 260–340. Each frame while unpaused, if the mouse is inside
 * and the coin grid has more than three children, every coin inside the rectangle is collected.
 */
using UnityEngine;
using UnityEngine.UIElements;

public class GuestAction_UI_CoinCollect : MonoBehaviour
{
    [SerializeField]
    private float Value_T;
    [SerializeField]
    private float Value_D;
    [SerializeField]
    private float Value_L;
    [SerializeField]
    private float Value_R;
    [SerializeField]
    private bool FirstFresh;
    [SerializeField]
    private Vector2 MousePos;
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    public void Update()
    {
        if (!FirstFresh)
        {
            // The bounds are computed once from the position at that time, so later movement of
            // this object does not shift them.
            Value_T = transform.position.y + PlayerDataManager.Instance.CoinRandomValue.y;
            Value_D = transform.position.y - PlayerDataManager.Instance.CoinRandomValue.y;
            Value_L = transform.position.x - PlayerDataManager.Instance.CoinRandomValue.x - 100;
            Value_R = transform.position.x + PlayerDataManager.Instance.CoinRandomValue.x + 100;
            FirstFresh = true;
        }
        MousePos = Input.mousePosition;

        // With three or fewer children in the coin grid, hovering does not sweep, and coins must
        // be collected one by one.
        if (Time.timeScale > 0 && MousePos.x > Value_L && MousePos.x < Value_R && MousePos.y > Value_D && MousePos.y < Value_T&& CoinRangeInfo.Coin_Grid.transform.childCount>3)
        {
            foreach(Transform t in CoinRangeInfo.Coin_Grid.transform)
            {
                GuestAction_UI_Coin CoinUnit = t.GetComponent<GuestAction_UI_Coin>();
                if(CoinUnit != null)
                {
                    if(t.transform.position.x> Value_L&&
                        t.transform.position.x < Value_R&&
                        t.transform.position.y > Value_D&&
                        t.transform.position.y < Value_T)
                    {
                        CoinUnit.Cmd_GetCoin();
                    }
                }
            }
        }
    }
}
