/*
 * Turns scene objects on or off depending on whether a matching decoration is unlocked and
 * selected for the current map. In scenes whose name starts with "WS_", the map comes from
 * WorkShop_Manager's selection instead of the map being played. Each DecoActiveInfo entry then
 * resolves its decoration and applies the result.
 */
using System.Collections.Generic;
using UnityEngine;

public class Decoration_ActiveInfo : MonoBehaviour
{
    public List<DecoActiveInfo> DecoActiveList;
    private int CurrectMapID;
    void Start()
    {
        CurrectMapID = QuestData_Calculator.Instance.NowPlayMap;
        if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.StartsWith("WS_"))
        {
            CurrectMapID = WorkShop_Manager.Instance.NowSelectMap;
        }
        foreach (DecoActiveInfo NowInfo in DecoActiveList)
        {
            NowInfo.Cmd_GetCurrectDeco(CurrectMapID);
        }
    }
    [System.Serializable]

    public class DecoActiveInfo
    {
        [Tooltip("启用的元件")]
        public List<GameObject> ActiveObj;
        [Tooltip("额外要关闭的元件")]
        public List<GameObject> UnActiveObj;
        [Tooltip("对应的装饰ID")]
        public int CurrectDecoID;
        [Tooltip("对应的装饰启用状态")]
        public LootInfo_Decoration CurrectDeco;
        public void Cmd_GetCurrectDeco(int CurrectMapID)
        {
            // ActiveObj starts hidden. UnActiveObj is only changed when the decoration is in use;
            // otherwise it keeps its current state.
            foreach (GameObject NowObj in ActiveObj)
            {
                NowObj.SetActive(false);
            }
            //查找对应的装饰
            foreach (LootInfo_Decoration NowDeco in LootManager.Instance.DecoList)
            {
                // The first entry that matches both the ID and the map is used. If nothing
                // matches, CurrectDeco keeps whatever it held before.
                if (NowDeco.DecoID == CurrectDecoID && NowDeco.CurrectMap == CurrectMapID)
                {
                    CurrectDeco = NowDeco;
                    break;
                }
            }
            if (CurrectDeco.Unlock == true && CurrectDeco.Selecting == true)
            {
                foreach (GameObject NowObj in UnActiveObj)
                {
                    NowObj.SetActive(false);
                }
                foreach (GameObject NowObj in ActiveObj)
                {
                    NowObj.SetActive(true);
                }
            }
        }
    }
}
