using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the ChinaCoin count, refreshed every frame so that changes made anywhere appear at once.
/// </summary>
public class QuestData_ChinaCoin_Show : MonoBehaviour
{
    [Tooltip("货币数量显示")]public Text ChinaCoin_Show;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        ChinaCoin_Show.text = LootManager.Instance.ChinaCoinCount.ToString();
    }
}
