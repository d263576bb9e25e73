using UnityEngine;

/// <summary>
/// Item effects of whack-a-mole. Hitting a super star (2) or an iron fist (3) switches on that item
/// event; hitting a rocket (4) opens the formula for FormulaTime seconds, which keeps Plankton up
/// one second longer. HelmetCount is spent by Patrick Star.
/// </summary>
public class WhackMole_ItemManager : MonoBehaviour
{
    public static WhackMole_ItemManager Instance;

    [Tooltip("剩余的安全帽数量，派大星出现时消耗一个，需要多敲一次")]
    public int HelmetCount;

    [Header("秘方相关————————————")]
    [Tooltip("秘方是否打开，打开时痞老板停留时间+1秒")]
    public bool FormulaOpen;
    [Tooltip("秘方打开的持续时间")]
    public float FormulaTime;
    [Tooltip("秘方打开的计时器")]
    public float FormulaTimer;

    [Header("道具事件————————————")]
    [Tooltip("超级星事件")]
    public ItemEvent_SuperStar SuperStar;
    [Tooltip("铁拳事件")]
    public ItemEvent_IronFist IronFist;

    private void Awake()
    {
        Instance = this;
    }

    // Update is called once per frame
    void Update()
    {
        if (FormulaOpen)
        {
            FormulaTimer -= Time.deltaTime;
            if (FormulaTimer <= 0)
            {
                FormulaTimer = 0;
                FormulaOpen = false;
            }
        }
    }

    public void Cmd_ItemActive(int ItemType)
    {
        switch (ItemType)
        {
            case 2://超级星
                SuperStar.Cmd_Active();
                break;
            case 3://铁拳
                IronFist.Cmd_Active();
                break;
            case 4://火箭
                FormulaOpen = true;
                FormulaTimer = FormulaTime;
                break;
        }
    }
}
