/*
 * Using the plate switches its premise event on for KeepTime seconds. While it runs, Update spawns
 * one progress mark over the plate's icon. When time runs out, the event is switched off and one
 * plate is taken from the special item stock. Active is raised when the mark is spawned and
 * lowered once NowUsing ends, which is when the mark destroys itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class SandyItem_Plate : SandyItem
{
    public PremiseEventInfo PlateEvent; //序列激活事件

    [Tooltip("是否激活")]
    public bool Active;
    [Tooltip("状态标志")]
    public GameObject MarkUnit_Prefab;
    
    public override bool Cmd_ItemUsing()
    {
        if (NowUsing)
        {
            return false;
        }

        NowUsing = true;
        PlateEvent.PremiseEvent.Active = true;
        return false;
    }
    
    // Start is called before the first frame update
    void Start()
    {
        PlateEvent.Cmd_LoadEvent();
    }

    // Update is called once per frame
    void Update()
    {
        if (NowUsing)
        {
            KeepTimer += Time.deltaTime;
            if (KeepTimer >= KeepTime)
            {
                KeepTimer = 0;
                NowUsing = false;
                // Stock is only reduced when the timed effect ends, not at use. The first special
                // item with the matching ID loses one, and the icons are refreshed.
                foreach (SPItem spig in SandyItemManager.Instance.SPItemList)
                {
                    if (spig.ItemID == "餐盘")
                    {
                        spig.Count -= 1;
                        SandyItemManager.Instance.Cmd_RefreshItemIcon();
                        break;
                    }
                }
                PlateEvent.PremiseEvent.Active = false;
            }
        }

        // Active makes sure only one mark is spawned per use.
        if (NowUsing && !Active)
        {
            Transform sourceTrans = null;
            // If several icons match, the last one found becomes the spawn point.
            foreach(Transform pcd in SandyItemManager.Instance.ItemIcon_Grid.transform)
            {
                if (pcd.GetComponent<SandyItem_Icon>().ItemID == "餐盘")
                {
                    sourceTrans = pcd;
                }
            }
            Active = true;
            GameObject a = Instantiate(MarkUnit_Prefab, SandyItemManager.Instance.Effect_Grid.transform);
            a.transform.position = sourceTrans.position;
            a.GetComponent<SandyItem_Plate_Mark>().PlateEffect = this;
        }

        // Lowering Active here lets the next use spawn a fresh mark.
        if (!NowUsing && Active)
        {
            Active = false;
        }
    }
}
