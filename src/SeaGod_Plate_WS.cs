using UnityEngine;

/// <summary>
/// Tray outlet. While MaxPlateCount is above 0 (LvUp_Plate_WS sets 2 while the plate event is on) a tray is
/// put out every PlateTime seconds, sped up by PlateSpeed, until MaxPlateCount trays are out; trays
/// above MaxPlateCount (0 when the event ends) are removed.
/// </summary>
public class SeaGod_Plate_WS : MonoBehaviour
{
    [Tooltip("同时存在的餐盘上限")]
    public int MaxPlateCount;
    [Tooltip("餐盘生成速度倍率")]
    public float PlateSpeed = 1;
    [Tooltip("生成一个餐盘的基础时间")]
    public float PlateTime;
    [Tooltip("餐盘生成计时器")]
    public float PlateTimer;
    [Tooltip("餐盘预制体")]
    public GameObject Plate_Prefab;
    [Tooltip("餐盘存放位置")]
    public Transform Plate_Grid;

    // Update is called once per frame
    void Update()
    {
        // Extra trays are removed from the end, so the oldest stay.
        for (int i = Plate_Grid.childCount - 1; i >= MaxPlateCount && i >= 0; i--)
        {
            Destroy(Plate_Grid.GetChild(i).gameObject);
        }

        if (Plate_Grid.childCount < MaxPlateCount)
        {
            PlateTimer += Time.deltaTime * PlateSpeed;
            if (PlateTimer >= PlateTime)
            {
                PlateTimer = 0;
                Instantiate(Plate_Prefab, Plate_Grid);
            }
        }
        else
        {
            PlateTimer = 0;
        }
    }
}
