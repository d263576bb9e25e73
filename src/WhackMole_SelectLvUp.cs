/*
 * Draws one slot of the chosen-upgrade list. It first resets its icons and colours. An empty slot
 * is shown plain or locked by comparing its index with the manager's unlocked count. A filled slot
 * shows its item icon and a highlight based on the manager's selected offer and modes. A button
 * press asks the manager to swap this slot's item for the selected offer.
 */
using UnityEngine;
using UnityEngine.UI;

public class WhackMole_SelectLvUp : MonoBehaviour
{
    public WhackMole_LvUpManager Manager;

    [Tooltip("对应的编号")]
    public int CurrectCount;

    [Tooltip("背景图标")]
    public Image BackgroundIcon;

    [Tooltip("锁定状态图标")]
    public Image Locking;

    [Tooltip("图标组件")]
    public GameObject Icon;

    [Tooltip("图标元件列表")]
    public GameObject[] IconUnitList;

    public Image[] SpriteList;

    [Tooltip("切换图标")]
    public GameObject ChangeIcon;

    [Tooltip("升级图标")]
    public GameObject LvUpIcon;

    [Tooltip("锁定状态的颜色遮罩")]
    public Color[] LockingColors;

    [Tooltip("对应的升级项")]
    public Mole_LvUpInfo CurrectLvUpInfo;

    [Tooltip("选取动画状态机")]
    public Animator SelectAnimator;

    //图标刷新
    public void Cmd_RefreshIconStatus()
    {
        Icon.SetActive(false);
        Locking.enabled = false;
        LvUpIcon.SetActive(false);
        ChangeIcon.SetActive(false);

        // Everything is hidden and given the first colour first, so each refresh starts from the
        // same state.
        BackgroundIcon.color = LockingColors[0];

        //选择没有激活
        if (CurrectLvUpInfo == null)
        {
            //是否超限
            if (CurrectCount >= Manager.MaxLvUpSelectionCount)
            {
                //已经选择
                Locking.enabled = true;
                // Example: with MaxLvUpSelectionCount 1, an empty slot 0 stays open while empty
                // slots 1 and up show locked.
                BackgroundIcon.color = LockingColors[1];
            }
        }
        //激活
        else
        {
            Icon.SetActive(true);
            foreach (var item in IconUnitList)
            {
                item.SetActive(false);
            }

            // Only the listed IDNum values show an icon element; any other ID leaves all of them
            // hidden.
            switch (CurrectLvUpInfo.IDNum)
            {
                default:
                    break;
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
            }
            foreach (var item in SpriteList)
            {
                item.color = LockingColors[0];
            }
            // If the selected offer is not already chosen, the slot stays plain. Otherwise the
            // slot holding that item or its prerequisite breathes, and other slots dim.
            if (!Manager.NowSelectLvUp.Contains(Manager.SelectButton.Info))
            {
                SelectAnimator.Play("已选升级_默认");
            }
            else
            {
                if (Manager.SelectButton.Info != null && (Manager.SelectButton.Info.IDNum == CurrectLvUpInfo.IDNum ||
                     Manager.SelectButton.Info.PremireLvUp == CurrectLvUpInfo.IDNum))
                {
                    // The upgrade marker appears only during the input phase, while the breathing
                    // clip plays in any phase.
                    if (Manager.RoguePhase == 2)
                    {
                        LvUpIcon.SetActive(true);
                    }
                        SelectAnimator.Play("已选升级_呼吸");
                }
                else
                {
                    SelectAnimator.Play("已选升级_默认");
                    foreach (var item in SpriteList)
                    {
                        item.color = LockingColors[2];
                    }
                }
            }
            

            // Replace mode overrides the result above: in phase 2 every filled slot dims, shows
            // the swap marker and breathes.
            if(Manager.SelectChange && Manager.RoguePhase==2)
            {
                foreach (var item in SpriteList)
                {
                    item.color = LockingColors[2];
                }
                ChangeIcon.SetActive(true);
                SelectAnimator.Play("已选升级_呼吸");
            }
        }
    }

    public void Cmd_ButtonDown_Change()
    {
        // Passes this slot's item, which the manager swaps for the selected offer at the same
        // index.
        Manager.Cmd_ChangeLvUpInfo(CurrectLvUpInfo);
    }
}
