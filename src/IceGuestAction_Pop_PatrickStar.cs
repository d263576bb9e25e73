/*
 * Shows a payment-choice icon over a guest, but only while the guest's phase equals CurrectPhace.
 * When the guest's PaySelection differs from the cached copy, it swaps the icon's sprite and size
 * to the matching PaySelectionIcon entry. In every other phase the icon is hidden.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class IceGuestAction_Pop_PatrickStar : MonoBehaviour
{
    [Tooltip("引用的角色逻辑")] public IceGuestAction Action;
    [Tooltip("图标")] public Image Icon;
    public RectTransform Rect;
    [Tooltip("付款项的美术元件")] public List<GivePayInfo> PaySelectionIcon;
    [Tooltip("对应的阶段")] public int CurrectPhace;
    [Tooltip("本地记录的付款项")] public int PaySelection_LocalSave;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if(Action.GuestPhase == CurrectPhace){
            Icon.enabled = true;
            // The sprite is refreshed only on a change, so the icon set up in the scene must match
            // the starting value of PaySelection_LocalSave.
            if(PaySelection_LocalSave != Action.PaySelection){
                PaySelection_LocalSave = Action.PaySelection;
                // Values 0 to 3 index PaySelectionIcon, which needs at least four entries once
                // selection 3 appears. Any other value updates the cache but leaves the icon as it
                // was.
                switch (Action.PaySelection)
                {
                    case 0:
                    Icon.sprite = PaySelectionIcon[0].SpriteInfo;
                    Rect.sizeDelta = PaySelectionIcon[0].Size;
                    break;

                    case 1:
                    Icon.sprite = PaySelectionIcon[1].SpriteInfo;
                    Rect.sizeDelta = PaySelectionIcon[1].Size;
                    break;

                    case 2:
                    Icon.sprite = PaySelectionIcon[2].SpriteInfo;
                    Rect.sizeDelta = PaySelectionIcon[2].Size;
                    break;

                    case 3:
                    Icon.sprite = PaySelectionIcon[3].SpriteInfo;
                    Rect.sizeDelta = PaySelectionIcon[3].Size;
                    break;
                    default:
                    break;
                }
                
            }            
        }else{
            // Only the Image is disabled, so the last sprite and size are kept for the next time
            // the phase matches.
            Icon.enabled = false;
        }         
    }
}
