/*
 * Displays a guest's chosen payment as an icon. GivePayInfo pairs a sprite with a display size.
 * The behaviour shows Icon only while the guest's phase equals CurrectPhace. Within that phase it
 * copies the sprite and size from the PaySelectionIcon entry whose index is the guest's
 * PaySelection.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;


[Serializable]
public class GivePayInfo
{
    public string Name;
    public Sprite SpriteInfo;
    public Vector2 Size;
}

/// <summary>
/// 检测派大星付款金额
/// </summary>
public class GuestAction_Pop_PatrickStar : MonoBehaviour
{
    [Tooltip("引用的角色逻辑")]
    public GuestAction Action;
    [Tooltip("图标")]
    public Image Icon;
    public RectTransform Rect;
    [Tooltip("付款项的美术元件")]
    public List<GivePayInfo> PaySelectionIcon;
    [Tooltip("对应的阶段")]
    public int CurrectPhace;
    [Tooltip("本地记录的付款项")]
    public int PaySelection_LocalSave;




    void Start()
    {
    }

    void Update()
    {
        if (Action.GuestPhase == CurrectPhace)
        {
            Icon.enabled = true;
            // Comparing with the cached selection means the sprite is reassigned only when the
            // selection changes; if the cache already matches when the phase begins, for example
            // both are 0, the sprite is left as it was.
            if (this.PaySelection_LocalSave != Action.PaySelection)
            {
                this.PaySelection_LocalSave = Action.PaySelection;
                // Selections outside 0 to 3 still update the cache but change nothing on screen;
                // PaySelectionIcon needs at least four entries.
                switch (Action.PaySelection)
                {
                    case 0:
                        Icon.sprite = this.PaySelectionIcon[0].SpriteInfo;
                        Rect.sizeDelta = PaySelectionIcon[0].Size;
                        break;
                    case 1:
                        Icon.sprite = this.PaySelectionIcon[1].SpriteInfo;
                        Rect.sizeDelta = PaySelectionIcon[1].Size;
                        break;
                    case 2:
                        Icon.sprite = this.PaySelectionIcon[2].SpriteInfo;
                        Rect.sizeDelta = PaySelectionIcon[2].Size;
                        break;
                    case 3:
                        Icon.sprite = this.PaySelectionIcon[3].SpriteInfo;
                        Rect.sizeDelta = PaySelectionIcon[3].Size;
                        break;
                }
            }
        }
        else
        {
            Icon.enabled = false;
        }
    }
}
