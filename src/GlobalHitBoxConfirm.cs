/*
 * Keeps a single registry of UI_HitBoxConfirm components, which add themselves in Start and remove
 * themselves on destroy; Cmd_HitBoxConfirm re-runs every registered check.
 */
using System.Collections.Generic;
using UnityEngine;

public class GlobalHitBoxConfirm : MonoBehaviour
{
    public static GlobalHitBoxConfirm Instance;

    public List<UI_HitBoxConfirm> HitBoxConfirmList;

    private void Awake()
    {
        if (Instance != null)
        {
            //若不唯一，则删除重复的
            Destroy(this);
            return;
        }
        Instance = this;
    }

    public void Cmd_HitBoxConfirm()
    {
        foreach (var item in HitBoxConfirmList)
        {
            item.Cmd_HitBoxConfirm();
        }
    }
}
