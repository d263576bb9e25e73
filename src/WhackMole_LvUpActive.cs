/*
 * Drives one active-skill slot in the HUD. Cmd_RefreshIconStatus shows the art and icon for the
 * assigned upgrade record, then links the first logic in Manager.LvUpLogicList whose LvUpID
 * matches that record. Update mirrors the linked logic's remaining charges and switches the icon
 * colours when none are left during GameState 2. Cmd_ButtonDown_Active plays feedback and forwards
 * a press to the logic's Cmd_LvUpInfoActive.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class WhackMole_LvUpActive : MonoBehaviour
{
    [Tooltip("升级项的管理器")]
    public WhackMole_LvUpManager Manager;
    [Tooltip("对应的升级项")]
    public Mole_LvUpInfo CurrectLvUpInfo;
    [Tooltip("对应的升级项逻辑")]
    public LvUpLogic CurrectLogic;


    [Tooltip("美术元件")]
    public GameObject ArtUnit;


    [Tooltip("美术元件合集")]

    public List<Image> IconUnits;


    [Tooltip("图标元件合集")]
    public List<GameObject> IconUnitList;

    public int Have;
    public Color[] IconColor;
    public Text ChanceShow;

    [Tooltip("点击按钮动画状态机")]
    public Animator ClickAnimator;
    [Tooltip("桌面动画状态机")]
    public Animator TableAnimator;

    public AudioClip SelectAudio;

    public void Cmd_RefreshIconStatus()
    {
        if (CurrectLvUpInfo == null)
        {
            ArtUnit.SetActive(false);

            CurrectLogic = null;
        }
        else
        {

            ArtUnit.SetActive(true);

            foreach (GameObject item in IconUnitList)
            {
                item.SetActive(false);
            }
            // Only IDs 1–5, 15 and 17 have an icon, so IconUnitList needs at least seven entries.
            // Any other ID leaves every icon hidden.
            switch (CurrectLvUpInfo.IDNum)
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
                default:
                    break;
            }



            // Cleared before the search, so a record with no matching logic leaves the slot
            // unlinked. The "?" stays on screen until Update writes the count.
            CurrectLogic = null;
            foreach (LvUpLogic item in Manager.LvUpLogicList)
            {
                if (item.LvUpID == CurrectLvUpInfo.IDNum)
                {
                    CurrectLogic = item;
                    break;
                }
            }

            ChanceShow.text = "?";
            ClickAnimator.Play("功能按钮_触发");
        }

    }

    void Start()
    {
        // -1 matches neither colour state, so the first Update on a linked slot always applies a
        // colour.
        Have = -1;
    }

    // Update is called once per frame
    void Update()
    {
        if (CurrectLogic != null)
        {
            ChanceShow.text = CurrectLogic.ActiveCount.ToString();

            if (CurrectLogic.ActiveCount <= 0 && Manager.Manager.GameState == 2)
            {
                // Have caches the applied state (0 means used up, 1 means available), so colours
                // are only reassigned on a change. Outside state 2 the slot keeps IconColor[0]
                // even with no charges.
                if (Have != 0)
                {
                    Have = 0;
                    foreach (Image item in IconUnits)
                    {
                        item.color = IconColor[1];
                    }
                }
            }
            else
            {
                if (Have != 1)
                {
                    Have = 1;
                    foreach (Image item in IconUnits)
                    {
                        item.color = IconColor[0];
                    }
                }
            }

        }



    }

    public void Cmd_ButtonDown_Active()
    {
        // Needs a linked logic, a charge and GameState 2. The logic still decides whether the
        // charge is actually spent.
        if (CurrectLogic != null && CurrectLogic.ActiveCount > 0 && Manager.Manager.GameState == 2)
        {
            Sound_Manager.SeUnit.PlayOneShot(SelectAudio);
            TableAnimator.Play("桌面_震动");
            ClickAnimator.Play("功能按钮_触发");
            CurrectLogic.Cmd_LvUpInfoActive();
        }
    }




}
