/*
 * Controls one upgrade card on the pick screen. Cmd_RefreshPosition starts a slide to this card's
 * slot in Manager.CreatPoints. Cmd_MovePosition then interpolates over MoveTime and calls
 * Cmd_ButtonInfoConfirm, which rebuilds the label, icon and SelectMode from Info and from whether
 * this card is Manager.SelectButton. Cmd_ButtonDown_LvUp acts only in RoguePhase 2, and most modes
 * need two presses through the shared Manager.Selecting flag: the first press arms and gives
 * feedback, and the second applies the choice.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class WhackMole_LvUpButton : MonoBehaviour
{
    [Tooltip("升级项的管理器")]
    public WhackMole_LvUpManager Manager;
    [Tooltip("对应的升级项")]
    public Mole_LvUpInfo Info;

    [Header("选项移动相关变量————————————")]
    [Tooltip("当前坐标")]
    public Vector2 NowPosition;
    [Tooltip("目标坐标")]
    public Vector2 TargetPosition;
    [Tooltip("现在的时间")]
    public float MoveTimer;
    [Tooltip("完成移动的时间")]
    public float MoveTime;
    [Tooltip("开始移动")]
    public bool Moving;


    [Tooltip("触发范围")]
    public Image ClickRange;

    [Tooltip("是否处于选取状态")]
    public Text NameInfo;

    [Tooltip("图标列表")]
    public Image[] IconInfoList;

    [Tooltip("图标元件")]
    public GameObject IconUnit;

    [Tooltip("图标元件列表")]
    public GameObject[] IconUnitList;


    [Tooltip("图标元件")]
    public GameObject BlockUnit;

    [Tooltip("选取切换的遮罩")]
    public Color[] SelectChangeColor;

    /// <summary>
    /// Set by Cmd_ButtonInfoConfirm. 0 means this card is not Manager.SelectButton, 1 is Type 0
    /// with a free slot, 2 is Type 1 or 2, 3 is Type 0 when the slots are full, and 4 is Type 3.
    /// </summary>
    [Tooltip("选取状态")]
    public int SelectMode;

    [Tooltip("是否处于替换状态")]
    public bool Change;
    [Tooltip("升级图标项")]
    public GameObject LvUpMarkInfo;
    [Tooltip("切换图标项")]
    public GameObject ChangeIcon;

    public GameObject SelectConfirmMark;

    [Tooltip("图标动画")]
    public Animator IconAnimator;

    // Start is called before the first frame update
    void Start()
    {
        // Read once here, so later changes to the manager's IconMoveTime do not reach this card.
        MoveTime = Manager.IconMoveTime;
    }


    void OnEnable()
    {
        // Skips the refresh until the references are assigned; the refresh also runs when each
        // slide ends.
        if (Manager != null && Info != null)
        {
            Cmd_ButtonInfoConfirm();

        }
    }

    // Update is called once per frame
    void Update()
    {
        if (Moving)
        {
            Cmd_MovePosition();
        }

        // Both marks are recomputed every frame from the manager's state, so they clear as soon as
        // the phase or the selected card changes.
        if(SelectMode == 2 && Manager.RoguePhase == 2)
        {
            LvUpMarkInfo.SetActive(true);
        }
        else
        {
            LvUpMarkInfo.SetActive(false);
        }



        if(Manager.Selecting == true && Manager.SelectButton == this && Manager.RoguePhase == 2)
        {
            SelectConfirmMark.SetActive(true);
        }
        else
        {
            SelectConfirmMark.SetActive(false);

        }     



    }

    public void Cmd_RefreshPosition()
    {
        // The card must be in Manager.LvUpIcon; its index there picks the target slot in
        // CreatPoints.
        int index = Manager.LvUpIcon.IndexOf(this);




        NowPosition = GetComponent<RectTransform>().anchoredPosition;
        TargetPosition = Manager.CreatPoints[index];

        MoveTimer = 0;
        LvUpMarkInfo.SetActive(false);
        ChangeIcon.SetActive(false);
        Moving = true;

    }


    public void Cmd_MovePosition()
    {
        MoveTimer += Time.deltaTime;

        // Example: with MoveTime 0.5 and MoveTimer 0.25, the card is halfway. Lerp clamps t, so
        // late frames stay on the target.
        GetComponent<RectTransform>().anchoredPosition = Vector2.Lerp(NowPosition, TargetPosition, MoveTimer / MoveTime);


        // Snaps to the exact target and rebuilds the card. Setting Moving to false stops Update
        // from calling this again.
        if (MoveTimer / MoveTime >= 1)
        {
            GetComponent<RectTransform>().anchoredPosition = TargetPosition;
            Cmd_ButtonInfoConfirm();
            Moving = false;
        }
    }




    public void Cmd_ButtonInfoConfirm()
    {
        ClickRange.raycastTarget = true;
        NameInfo.text = Info.Name;

        // InfoState picks the icon. Type 0 uses the record's own ID, and Types 1 and 2 use
        // PremireLvUp. Type 3, or any other type, keeps 999, which shows BlockUnit instead of an
        // icon.
        int InfoState = 999;

        switch (Info.Type)
        {
            case 0:
                InfoState = Info.IDNum;
                break;

            case 1:
                InfoState = Info.PremireLvUp;
                break;

            case 2:
                InfoState = Info.PremireLvUp;
                break;

            case 3:
                InfoState = 999;
                break;


        }

        foreach (GameObject item in IconUnitList)
        {
            item.SetActive(false);
        }

        BlockUnit.SetActive(false);

        switch (InfoState)
        {
            case 1:
                IconUnitList[0].SetActive(true);
                break;
            case 2:
                IconUnitList[1].SetActive(true);
                break;
            case 3:
                IconUnitList[2].SetActive(true);
                break;
            case 4:
                IconUnitList[3].SetActive(true);
                break;
            case 5:
                IconUnitList[4].SetActive(true);
                break;

            case 15:
                IconUnitList[5].SetActive(true);
                break;
            case 17:
                IconUnitList[6].SetActive(true);
                break;

            case 999:
                BlockUnit.SetActive(true);
                break;
        }

        // Starts from the normal tint with the marks cleared, so a card that stops being selected
        // loses the swap tint and ChangeIcon.
        foreach (Image item in IconInfoList)
        {
            item.color = SelectChangeColor[0];
        }

        LvUpMarkInfo.SetActive(false);
        ChangeIcon.SetActive(false);
        SelectMode = 0;
        Change = false;


        // Only the card the manager points at stays clickable; the others get raycastTarget off
        // and the default animation.
        if (Manager.SelectButton == this)
        {
            SelectMode = 1;
            IconAnimator.Play("升级图标_选中");

            switch (Info.Type)
            {
                case 0:
                    // Slots are full when NowSelectLvUp already holds MaxLvUpSelectionCount
                    // records (for example 3 of 3). A new pick then becomes a swap in mode 3
                    // instead of mode 1.
                    if (Manager.NowSelectLvUp.Count >= Manager.MaxLvUpSelectionCount)
                    {
                        SelectMode = 3;
                        ChangeIcon.SetActive(true);
                        foreach (Image item in IconInfoList)
                        {
                            item.color = SelectChangeColor[1];
                        }
                    }

                    break;
                case 3:
                    SelectMode = 4;
                    break;

                default:
                    SelectMode = 2;
                    break;
            }

        }
        else
        {
            IconAnimator.Play("升级图标_默认");
            ClickRange.raycastTarget = false;

        }
    }

    public void Cmd_ButtonDown_LvUp()
    {
        if (Manager.RoguePhase != 2)
        {
            return;
        }


        switch (SelectMode)
        {
            case 0:
                break;

            case 1:

                // The first press only sets Manager.Selecting and plays feedback. The second
                // press, with Selecting still true, commits the choice and resets the flag for the
                // next pick.
                if(Manager.Selecting == false)
                {
                    Manager.Selecting = true;
               

                    Sound_Manager.SeUnit.PlayOneShot(Manager.SelectAudio);
                    Manager.TableAnimator.Play("桌面_震动");
                    WhackMole_HummerManager.Instance.Cmd_CreatHummer();
                }
                else
                {
                    // Adds the record as a new owned upgrade before the manager's
                    // Cmd_SelectLvUpInfo and Cmd_RefreshSelection run.
                    Manager.NowSelectLvUp.Add(Info);
                    Manager.Cmd_SelectLvUpInfo();
                    IconAnimator.Play("升级图标_触发");
                    Sound_Manager.SeUnit.PlayOneShot(Manager.SelectAudio);
                    Manager.TableAnimator.Play("桌面_震动");
                    WhackMole_HummerManager.Instance.Cmd_CreatHummer();
                    Manager.Cmd_RefreshSelection();

                    Manager.Selecting = false;
                }
              
                break;

            case 2:

                if (Manager.Selecting == false)
                {
                    Manager.Selecting = true;

                    Sound_Manager.SeUnit.PlayOneShot(Manager.SelectAudio);
                    Manager.TableAnimator.Play("桌面_震动");
                    WhackMole_HummerManager.Instance.Cmd_CreatHummer();
                }
                else
                {
                    // Mode 2 raises the level of the card's record in place instead of adding it,
                    // and it skips Cmd_RefreshSelection.
                    Info.NowLv++;
                    Manager.Cmd_SelectLvUpInfo();
                    IconAnimator.Play("升级图标_触发");
                    Sound_Manager.SeUnit.PlayOneShot(Manager.SelectAudio);
                    Manager.TableAnimator.Play("桌面_震动");
                    WhackMole_HummerManager.Instance.Cmd_CreatHummer();
                    Manager.Selecting = false;
                }
               
                break;

            case 3:
                // A single press toggles the manager's swap flag, with no arming step. It then
                // redraws this card and every selected-upgrade icon.
                Manager.SelectChange = !Manager.SelectChange;
                Cmd_ButtonInfoConfirm();
                foreach (WhackMole_SelectLvUp item in Manager.SelectLvUpIcons)
                {
                    item.Cmd_RefreshIconStatus();
                }

                break;

            case 4:
                if (Manager.Selecting == false)
                {
                    Manager.Selecting = true;

                    Sound_Manager.SeUnit.PlayOneShot(Manager.SelectAudio);
                    Manager.TableAnimator.Play("桌面_震动");
                    WhackMole_HummerManager.Instance.Cmd_CreatHummer();
                }
                else
                {
                    // A Type 3 pick raises both the selection cap and the record's level. With a
                    // cap of 3, the new cap is 4, so a Type 0 card gets mode 1 rather than mode 3
                    // the next time it is confirmed.
                    Manager.MaxLvUpSelectionCount++;
                    Info.NowLv++;
                    Manager.Cmd_SelectLvUpInfo();
                    IconAnimator.Play("升级图标_触发");
                    Sound_Manager.SeUnit.PlayOneShot(Manager.SelectAudio);
                    Manager.TableAnimator.Play("桌面_震动");
                    WhackMole_HummerManager.Instance.Cmd_CreatHummer();
                    Manager.Cmd_RefreshSelection();

                    Manager.Selecting = false;
                }
               
                break;
        }
    }

}
