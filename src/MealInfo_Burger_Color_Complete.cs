/*
 * Watches a burger inventory and toggles its colored look when it becomes full or stops being
 * full. EventCenter's ChangeEvent schedules a check two frames later, and disabling the object
 * runs the check at once. Cmd_PrefectConfirm compares each item's Count with its MaxCount and acts
 * only when the state changes, playing the animation, setting BurgerComplete on ColorData and
 * rebuilding the icon.
 */
using UnityEngine;
using UnityEngine.UI;

public class MealInfo_Burger_Color_Complete : MonoBehaviour
{
    public EventUnit_Inventory Inventory;
    public int ActiveDelay;
    public Animator PaintAni;
    public bool ChangeColorActive;
    public MealInfo_Burger_Color ColorData;
    public UI_IconRangeShow BurgerArt;
    public bool RefreshActive;//换色完成
    void Start()
    {
        EventCenter.Instance.ChangeEvent.AddListener(Cmd_PrefectConfirm_Active);
        RefreshActive = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (ActiveDelay > 0)
        {
            ActiveDelay--;
            if (ActiveDelay <= 0)
                Cmd_PrefectConfirm();
        }
    }
    void OnDisable()
    {
        Cmd_PrefectConfirm();
    }

    public void Cmd_PrefectConfirm_Active()
    {
        // A frame count, not seconds: Update decrements it, so the check runs on the second frame
        // after the event, and a repeated event restarts the countdown.
        ActiveDelay = 2;
    }

    public void Cmd_PrefectConfirm()
    {
        bool Confirm = true;
        // An empty ItemList counts as complete.
        foreach (Data_Trans ItemData in Inventory.ItemList)
        {
            if (ItemData.Count < ItemData.MaxCount)
            {
                Confirm = false;
                break;
            }
        }
        if (Confirm == true)
        {
            // RefreshActive makes each branch fire only once per transition.
            if (RefreshActive == false)
            {
                if (PaintAni != null)
                    PaintAni.Play("彩色汉堡_喷雾");
                ColorData.BurgerComplete = true;
                BurgerArt.Cmd_CreatItemIcon();
                RefreshActive = true;
            }
        }
        else
        {
            if (RefreshActive == true)
            {
                if (PaintAni != null)
                    PaintAni.Play("彩色汉堡_默认");
                ColorData.BurgerComplete = false;
                BurgerArt.Cmd_CreatItemIcon();
                RefreshActive = false;
            }
        }
    }
}
