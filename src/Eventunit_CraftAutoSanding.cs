/*
 * Holds a workbench inventory reference; Start, Update and Cmd_AutoSanding have empty bodies.
 */
using UnityEngine;

public class Eventunit_CraftAutoSanding : MonoBehaviour
{
    [Tooltip("此脚本对应的操作台仓库")]
    public EventUnit_Inventory CurrectInventory;

    void Start()
    {

    }

    void Update()
    {

    }


    //物品的打磨功能实现
    public void Cmd_AutoSanding()
    {

    }
}
