/*
 * Each frame, shows the icon with the sprite of the last comparison entry whose premise events all
 * have their required Active state, and hides it when no entry qualifies. Start hides the icon and
 * looks up each premise's event object by ID once, so Update only reads the resolved events.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UI_IconEventChangeShow : MonoBehaviour
{
    [Tooltip("事件的比对列表")]
    public List<CompareEventData> CompareEventList;
    [Tooltip("修改的美术图标")]
    public Image Icon;
    void Start()
    {

        Icon.enabled = false;


        foreach (var c in CompareEventList)
        {
            foreach (var d in c.PremiseEventList)
            {
                d.PremiseEvent = EventCenter.Instance.Cmd_ReturnCurrectEvent(d.PremiseEventID);
            }
        }
    }

    void Update()
    {
        Sprite WillSet = null;

        // A later matching entry overwrites an earlier one even when its sprite is null, which
        // hides the icon; an empty premise list always matches.
        foreach (var c in CompareEventList)
        {
            bool Conform = true;

            foreach (var d in c.PremiseEventList)
            {
                if (d.PremiseEvent.Active != d.PremiseEventStatus)
                {

                    Conform = false;
                    break;
                }
            }


            if (Conform)
            {
                WillSet = c.CurrectSprite;
            }
        }

        if (WillSet!=null)
        {
            Icon.enabled = true;
            Icon.sprite = WillSet;
        }
        else
        {
            Icon.enabled = false;

        }

    }
}
[System.Serializable]
public class CompareEventData
{
    [Tooltip("对应事件的列表")]
    public List<PremiseEventInfo> PremiseEventList;

    [Tooltip("切换的美术元件")]
    public Sprite CurrectSprite;
}
