/*
 * Flashes marks by ID. Cmd_ActiveCurrectMark gives the first entry with that ID a 0.2-second
 * timer. Each Update shows every entry whose timer is running, counts it down and hides it at
 * zero, so calling again restarts the flash.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GuestAction_MarkUnit : MonoBehaviour
{
    [Tooltip("标志图标列表")]
    public List<MarkIcon> MarkIconList;

    // Start is called before the first frame update
    void Start()
    {
        Cmd_ResetMarkIcon();
    }

    // Update is called once per frame
    void Update()
    {
        Cmd_MarkIconShow();
    }

    [Tooltip("初始化图标列表")]
    public void Cmd_ResetMarkIcon()
    {
        foreach (MarkIcon m in MarkIconList)
        {
            m.Timer = 0;
            m.MarkUnit.SetActive(false);
        }
    }

    public void Cmd_MarkIconShow()
    {
        foreach (MarkIcon m in MarkIconList)
        {
            // Entries with no time left are skipped, so their active state is not forced each
            // frame.
            if(m.Timer > 0)
            {
                m.MarkUnit.SetActive(true);
                m.Timer -= Time.deltaTime;
                if(m.Timer <= 0)
                {
                    m.Timer = 0;
                    m.MarkUnit.SetActive(false);
                }
            }
        }
    }

    public void Cmd_ActiveCurrectMark(string ID)
    {
        foreach (MarkIcon m in MarkIconList)
        {
            if(m.MarkID == ID)
            {
                // Only the first entry with a matching ID is used; an unknown ID changes nothing.
                m.Timer = 0.2f;
                break;
            }
        }
    }
}
/// <summary>
/// One mark: its ID, the time it has left to show, and the object that is shown.
/// </summary>
[Serializable]
public class MarkIcon
{
    public string MarkID;
    public float Timer;
    public GameObject MarkUnit;
}
