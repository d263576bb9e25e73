using UnityEngine;

public class Dragon_HeadStar : MonoBehaviour
{
    public GameObject HeadStar;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Shows the head star only during SpeedDown, toggling solely on change.
        if (Dragon_Manager.Instance.SpeedDown)
        {
            if (HeadStar.activeSelf == false)
            {
                HeadStar.SetActive(true);
            }
        }
        else
        {
            if (HeadStar.activeSelf == true)
            {
                HeadStar.SetActive(false);
            }
        }
    }
}
