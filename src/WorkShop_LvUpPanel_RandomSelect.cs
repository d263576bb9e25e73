using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 工坊本体：升级卡随机选择面板
/// </summary>
public class WorkShop_LvUpPanel_RandomSelect : MonoBehaviour
{
    /// <summary>
    /// 管理器
    /// </summary>
    [Tooltip("引用工坊管理器")]
    public WorkShop_Manager Manager;

    /// <summary>
    /// 升级卡选择预制体
    /// </summary>
    public GameObject Selection_Prefab;

    /// <summary>
    /// 升级卡选择放置处
    /// </summary>
    public GameObject Selection_Grid;


    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// 生成随机
    /// </summary>
    public void Cmd_CreatSelection(List<int> Selection)
    {

        //首先摧毁所有上次剩下的选单
        for(int i = Selection_Grid.transform.childCount-1; i>=0; i--)
        {
            // Goes in reverse because children are removed while looping. Destroy only takes
            // effect at the end of the frame, so childCount still counts them until then.
            Destroy(Selection_Grid.transform.GetChild(i).gameObject);
        }


        foreach(int SelectionID in Selection)
        {
            // One card for each entry; the ID is not yet applied to the card.
            GameObject SelectionUnit = Instantiate(Selection_Prefab, Selection_Grid.transform);
        }

        // Pauses game time while the cards are shown; whatever closes the panel has to set the
        // time scale back.
        Time.timeScale = 0;
    }


}
