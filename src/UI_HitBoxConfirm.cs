/*
 * Enables its colliders only when every inventory item whose ID contains '必要' is full. It
 * registers with GlobalHitBoxConfirm, which calls Cmd_HitBoxConfirm, and unregisters when
 * destroyed.
 */
using System.Collections.Generic;
using UnityEngine;

public class UI_HitBoxConfirm : MonoBehaviour
{
    public EventUnit_Inventory Inventory;
    public List<Collider2D> Colliders;

    void Start()
    {
        GlobalHitBoxConfirm.Instance.HitBoxConfirmList.Add(this);
    }

    void Update()
    {
    }

    public void Cmd_HitBoxConfirm()
    {
        //刷新是否触发判定
        bool TrueConfirm = true;
        foreach (var item in Inventory.ItemList)
        {
            if(item.ID.Contains("必要"))
            {
                // Any such item below MaxCount disables all colliders; with no such items they
                // stay enabled.
                if(item.Count < item.MaxCount)
                {
                    TrueConfirm = false;
                }
            }
        }

        foreach (var item2 in Colliders)
        {
            item2.enabled = TrueConfirm;
        }
    }

    private void OnDestroy()
    {
        if (GlobalHitBoxConfirm.Instance != null)
        {
            GlobalHitBoxConfirm.Instance.HitBoxConfirmList.Remove(this);
        }
    }
}
