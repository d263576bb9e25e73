/*
 * Slides the Unit marker between PosL and PosR in proportion to where SelectSlot's selected child
 * sits in its child list.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopPanel_Select_Bar : MonoBehaviour
{
    public ShopPanel_SelectSlot SelectSlot;

    public GameObject PosL;
    public GameObject PosR;
    public GameObject Unit;

    int Count;
    int Now;
    float Rate;
    Vector2 Pos;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if(SelectSlot.closestChild_Load != null)
        {
            Count = SelectSlot.childTransforms.Count;
            Now = SelectSlot.childTransforms.IndexOf(SelectSlot.closestChild_Load);
            // With 5 children and index 2 the rate is 0.5, so the marker sits midway. A single
            // child gives 0. If the child is not in the list, IndexOf gives -1, which Vector2.Lerp
            // clamps to PosL.
            Rate = Count > 1 ? (float)Now / ((float)Count-1) : 0f;

            Pos = Vector2.Lerp(PosL.GetComponent<RectTransform>().anchoredPosition, PosR.GetComponent<RectTransform>().anchoredPosition, Rate);
            Unit.GetComponent<RectTransform>().anchoredPosition = Pos;
        }
    }
}
