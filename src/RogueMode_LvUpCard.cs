/*
 * Shows one draft card and slides it between the three slots. The transmitter sets Manager,
 * SelectionType, SelectionID and PosCount right after Instantiate, and Start then reads them to
 * fill the icon, name, level and description. After a swipe, Cmd_MovePoint_Active records a start
 * and end point, and Update steps the slide through Cmd_MovePoint until it finishes. Update also
 * mirrors Manager.NowSelect into the highlight each frame. Taps reach the transmitter only from
 * the centre card while it is still.
 */
using UnityEngine;
using UnityEngine.UI;

//挂载在抽卡预制体上的类，对抽卡界面进行调整
public class RogueMode_LvUpCard : MonoBehaviour
{
    [Header("升级信息相关——————————————————")]
    [Tooltip("升级项管理器")]
    public RogueMode_DataTransmitter Manager;
    [Tooltip("对应的升级类型")]
    public int SelectionType;
    [Tooltip("对应的升级项")]
    public int SelectionID;

    [Header("升级信息显示相关————————————————")]
    [Tooltip("对应的图标")]
    public Image LvUpInfo_Show_Icon;
    [Tooltip("对应的名字")]
    public Text LvUpInfo_Show_Name;
    [Tooltip("对应的等级")]
    public Text LvUpInfo_Show_Lv;
    [Tooltip("对应的描述")]
    public Text LvUpInfo_Show_Describe;
    [Tooltip("选取状态显示")]
    public Image Select_Show;

    [Header("升级信息位置切换相关——————————————")]
    [Tooltip("移动-起点")]
    public Vector2 StartPoint;
    [Tooltip("移动-终点")]
    public Vector2 EndPoint;
    [Tooltip("位点编号")]
    public int PosCount;

    [Tooltip("移动时间")]
    public float MoveTime;
    [Tooltip("移动计时器")]
    float MoveTimer;
    [Tooltip("处于移动状态")]
    public bool PosChanging;

    void Start()
    {
        // A zero or negative MoveTime is replaced by 0.1 s, which keeps MoveTimer / MoveTime
        // finite.
        if (MoveTime <= 0)
        {
            MoveTime = 0.1f;
        }

        //根据类型来获取图标和其他数值
        switch (SelectionType)
        {
            case 0:
                foreach (LvUpInfo LvUpInfo in Manager.AllLvUpInfo)
                {
                    if (LvUpInfo.IDNum == SelectionID)
                    {
                        LvUpInfo_Show_Icon.sprite = LvUpInfo.Icon;
                        LvUpInfo_Show_Lv.enabled = true;
                        // Shows the step the card grants, e.g. NowLv 2 gives "Lv2→Lv3".
                        LvUpInfo_Show_Lv.text = "Lv" + LvUpInfo.NowLv + "→Lv" + (LvUpInfo.NowLv + 1);
                        LvUpInfo_Show_Name.text = LvUpInfo.Name;
                        LvUpInfo_Show_Describe.text = LvUpInfo.Describe;
                        // A NameLvInfo entry for the current level overrides the default name and
                        // description.
                        foreach (NameLvInfo NameLv in LvUpInfo.NameLvInfoList)
                        {
                            if (NameLv.Lv == LvUpInfo.NowLv)
                            {
                                LvUpInfo_Show_Name.text = NameLv.Name;
                                LvUpInfo_Show_Describe.text = NameLv.Describe;
                                break;
                            }
                        }
                        break;
                    }
                }
                break;
            case 1:
                foreach (FoodTypeData data in Manager.AllFoodList)
                {
                    // Food cards map types 1, 2 and 3 back to FoodType 0, 1 and 2. The level text
                    // is hidden because foods have no level.
                    if (data.FoodType == SelectionType - 1 && data.FoodID == SelectionID)
                    {
                        LvUpInfo_Show_Icon.sprite = data.FoodIcon;
                        LvUpInfo_Show_Lv.enabled = false;
                        LvUpInfo_Show_Name.text = data.FoodName;
                        LvUpInfo_Show_Describe.text = data.FoodDescribe;
                        break;
                    }
                }
                break;
            case 2:
                foreach (FoodTypeData data in Manager.AllFoodList)
                {
                    if (data.FoodType == SelectionType - 1 && data.FoodID == SelectionID)
                    {
                        LvUpInfo_Show_Icon.sprite = data.FoodIcon;
                        LvUpInfo_Show_Lv.enabled = false;
                        LvUpInfo_Show_Name.text = data.FoodName;
                        LvUpInfo_Show_Describe.text = data.FoodDescribe;
                        break;
                    }
                }
                break;
            case 3:
                foreach (FoodTypeData data in Manager.AllFoodList)
                {
                    if (data.FoodType == SelectionType - 1 && data.FoodID == SelectionID)
                    {
                        LvUpInfo_Show_Icon.sprite = data.FoodIcon;
                        LvUpInfo_Show_Lv.enabled = false;
                        LvUpInfo_Show_Name.text = data.FoodName;
                        LvUpInfo_Show_Describe.text = data.FoodDescribe;
                        break;
                    }
                }
                break;
        }

        //更改大小
        if (PosCount == 1)
        {
            // The centre slot (PosCount 1) is full size; the side slots are scaled to 0.8.
            transform.localScale = new Vector3(1, 1, 1);
        }
        else
        {
            transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
        }
    }

    public void Update()
    {
        if (PosChanging)
        {
            Cmd_MovePoint();
        }

        // The highlight tracks Manager.NowSelect every frame, so clearing it in the transmitter
        // turns it off on every card.
        if(Manager.NowSelect == this)
        {
            Select_Show.enabled = true;
        }
        else
        {
            Select_Show.enabled = false;
        }
    }

    //按下具体的升级项
    public void Cmd_ButtonDown_SelectLvUp()
    {
        // Only the centre card, and only when it is not sliding, forwards a tap.
        if (!PosChanging && PosCount == 1)
        {
            Manager.Cmd_SelectLvUpInfoData_Random(this, SelectionID, SelectionType);
        }
    }



    //切换当前按键位点
    //激活移动相关的相关参数
    public void Cmd_MovePoint_Active()
    {
        // The card's index in AllSelect after the rotation decides its target slot.
        PosCount = Manager.AllSelect.IndexOf(this);
        StartPoint = GetComponent<RectTransform>().anchoredPosition;
        EndPoint = Manager.MovePoints[PosCount];
        MoveTimer = 0;

        // The card is shrunk while moving; its final size is set when the slide ends.
        transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);

        PosChanging = true;
    }
    public void Cmd_MovePoint()
    {
        // Unscaled time keeps the slide running while the draft holds timeScale at 0. For example,
        // MoveTime 0.1 with 0.02 s frames gives about six frames.
        MoveTimer += Time.unscaledDeltaTime;
        // Vector2.Lerp clamps its ratio to 1, so running past MoveTime never carries the card
        // beyond EndPoint.
        GetComponent<RectTransform>().anchoredPosition = Vector2.Lerp(StartPoint, EndPoint, MoveTimer / MoveTime);
        if (MoveTimer > MoveTime)
        {
            // Snaps exactly to EndPoint and clears PosChanging, which reopens swipes and taps.
            GetComponent<RectTransform>().anchoredPosition = EndPoint;
            PosChanging = false;

            if (PosCount == 1)
            {
                transform.localScale = new Vector3(1, 1, 1);
            }
            else
            {
                transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
            }
        }
    }

}
