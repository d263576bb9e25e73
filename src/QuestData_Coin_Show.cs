using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the coin count from QuestData_Calculator every frame.
/// </summary>
public class QuestData_Coin_Show : MonoBehaviour
{
    [Tooltip("货币数量显示")]public Text Coin_Show;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        Coin_Show.text = QuestData_Calculator.Instance.Coin.ToString();
    }
}
