/*
 * Shows a progress bar for the first active entry in CurrectAutoLogic's auto-change list. Each
 * entry's target and punish items are looked up in the linked inventory. CurrectColor[0] tracks
 * the change timer and CurrectColor[1] marks a finished change or the punish countdown.
 * CurrectColor[2] marks a finished punishment. When no entry qualifies, both the bar and its
 * background are hidden.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UI_TimeLoadShow : MonoBehaviour
{
    [Tooltip("对应的自动化脚本")]
    public EventUnit_AutoChange CurrectAutoLogic;
    [Tooltip("读条元件_背景")]
    public Image CurrectCDBar_BG;
    [Tooltip("对应的读条元件")]
    public Image CurrectCDBar;
    [Tooltip("对应的颜色")]
    public List<Color> CurrectColor;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        bool Show = false;
        foreach (var item in CurrectAutoLogic.AutoChangeList)
        {
            // A null result is treated as the item not being in the inventory.
            var TargetBack = CurrectAutoLogic.CurrectInventory.Cmd_SearchCurrectItem(item.TargetItemName, 0);
            var Punish = CurrectAutoLogic.CurrectInventory.Cmd_SearchCurrectItem(item.PunishItemName, 0);
            // Entries whose ChangeEvent is inactive are skipped, so a later entry can decide the
            // bar.
            if (item.ChangeEvent.Active == true)
            {
                if (TargetBack != null)
                {
                    Show = true;
                    if (item.ChangeTimer < item.ChangeTime)
                    {
                        CurrectCDBar.color = CurrectColor[0];
                        // For example, ChangeTimer 3 of ChangeTime 12 fills a quarter.
                        CurrectCDBar.fillAmount = item.ChangeTimer / item.ChangeTime;
                        break;
                    }
                    else
                    {
                        // With HavePunish set, the bar stays visible but keeps the colour and fill
                        // from the previous frame.
                        if (item.HavePunish == false)
                        {
                            CurrectCDBar.color = CurrectColor[1];
                            CurrectCDBar.fillAmount = 1f;
                        }
                        break;
                    }
                }
                else
                {
                    // Without the target item, an entry shows the punish countdown, but only once
                    // its change timer has finished and its punish item is present.
                    if (item.HavePunish == true && Punish != null)
                    {
                        if (item.ChangeTimer >= item.ChangeTime)
                        {
                            Show = true;
                            if (item.PunishChangeTimer < item.PunishChangeTime)
                            {
                                CurrectCDBar.color = CurrectColor[1];
                                CurrectCDBar.fillAmount = item.PunishChangeTimer / item.PunishChangeTime;
                                break;
                            }
                            else
                            {
                                // A finished punish timer shows a full bar in the third colour;
                                // the break below still stops the search.
                                CurrectCDBar.color = CurrectColor[2];
                                CurrectCDBar.fillAmount = 1f;
                            }
                            break;
                        }
                    }
                }
            }
        }
        // Show stays false unless some entry matched above, and then both images are hidden.
        if (Show == true)
        {
            CurrectCDBar_BG.enabled = true;
            CurrectCDBar.enabled = true;
        }
        else
        {
            CurrectCDBar_BG.enabled = false;
            CurrectCDBar.enabled = false;
        }
    }
}
