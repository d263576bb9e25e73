/*
 * Shows a tip icon on a guest while the quest is in tip mode. Each frame the icon's visibility is
 * matched to the guest's GiveTip flag. With no QuestEventManager the script does nothing.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GuestAction_Tip : MonoBehaviour
{
    [Tooltip("获取客人的计时器")]
    public GuestAction_UI_Timer GuestTimer;
    [Tooltip("糖果图标")]
    public GameObject Icon;
    public List<Vector2> RangePos;
    void Start()
    {
        if (QuestEventManager.Instance == null)
        {
            // Returns early without touching the icon, so it keeps whatever active state it had in
            // the prefab.
            return;
        }
        Icon.SetActive(false);
        if (QuestEventManager.Instance.TipMode)
        {
            Icon.SetActive(true);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (QuestEventManager.Instance != null && QuestEventManager.Instance.TipMode)
        {
            // Each check only toggles when the state differs, so SetActive is not called every
            // frame.
            if(GuestTimer.Owner.GiveTip==false&&Icon.activeSelf)
            {
                Icon.SetActive(false);
            }
            if (GuestTimer.Owner.GiveTip == true && Icon.activeSelf==false)
            {
                Icon.SetActive(true);
            }
        }
        
    }
}
