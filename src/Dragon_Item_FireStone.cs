using UnityEngine;
using UnityEngine.UI;

public class Dragon_Item_FireStone : MonoBehaviour
{
    public GameObject Icon;
    public Dragon_Manager Manager;
    public Image Bar;
    // Start is called before the first frame update
    void Start()
    {
        Icon.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        // The bar shows the remaining fraction, e.g. 3 of 10 seconds gives 0.3 fill.
        if(Manager.FireStoneEffectTimer > 0)
        {
            if (Icon.activeSelf == false)
            {
                Icon.SetActive(true);
            }
            Bar.fillAmount = Manager.FireStoneEffectTimer / Manager.FireStoneEffectTime;
        }
        else
        {
            if(Icon.activeSelf == true)
            {
                Icon.SetActive(false);
            }
        }
    }
}
