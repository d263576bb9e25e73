using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Package state of the Sea God scene's prep stations, one entry per station position (PosID).
/// Cmd_InventoryStatusConfirm shows the entry's package art: the art of NowPackageType while Added,
/// none once the station is cleared.
/// </summary>
public class SeaGod_PackageConfirm : MonoBehaviour
{
    [Tooltip("每个操作台位置的包装状态")]
    public List<PackageInventoryStatus> InventoryStatusList;

    private void Start()
    {
        foreach (var s in InventoryStatusList)
        {
            Cmd_InventoryStatusConfirm(s);
        }
    }

    public void Cmd_InventoryStatusConfirm(PackageInventoryStatus Status)
    {
        // Package types start at 1, so art index = type - 1; type 0 shows nothing.
        for (int i = 0; i < Status.PackageArts.Count; i++)
        {
            Status.PackageArts[i].SetActive(Status.Added && Status.NowPackageType == i + 1);
        }
    }

    [System.Serializable]
    public class PackageInventoryStatus
    {
        [Tooltip("是否已经放置了包装")]
        public bool Added;
        [Tooltip("当前使用的仓库")]
        public EventUnit_Inventory UsingInventory;
        [Tooltip("当前的包装类型\n0：无  1及以上：对应包装")]
        public int NowPackageType;
        [Tooltip("各包装类型的美术元件，按类型顺序")]
        public List<GameObject> PackageArts;
    }
}
