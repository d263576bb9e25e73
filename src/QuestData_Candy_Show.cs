using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the candy count, refreshed every frame so that changes made anywhere appear at once.
/// </summary>
public class QuestData_Candy_Show : MonoBehaviour
{
    [Tooltip("货币数量显示")]public Text Candy_Show;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        Candy_Show.text = LootManager.Instance.CandyCount.ToString();
    }
}
