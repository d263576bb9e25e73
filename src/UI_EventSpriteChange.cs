/*
 * Swaps an image's sprite when the event center raises its change event. Start resolves each
 * entry's event ID and subscribes. Each notification applies the first entry whose event state
 * matches its expected state.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UI_EventSpriteChange : MonoBehaviour
{
    #region 事件控制与综合控制

    [Tooltip("切换美术元件的事件与对应的造型")]
    public List<ChangeSprite> ChangeEventList;
    #endregion

    #region 脚本生物游戏对象
    [Tooltip("对应的美术元件")]
    public Image CurrectImage;
    #endregion

    // Start is called before the first frame update
    void Start()
    {
        //创建并共享通讯信息
        foreach (var Unit in ChangeEventList)
        {
            Unit.CurrectEvent.PremiseEvent = EventCenter.Instance.Cmd_ReturnCurrectEvent(Unit.CurrectEvent.PremiseEventID);
        }

        EventCenter.Instance.ChangeEvent.AddListener(Cmd_ChangeSpriteConfirm);
    }

    public void Cmd_ChangeSpriteConfirm()
    {
        foreach (var Unit in ChangeEventList)
        {
            if (Unit.CurrectEvent.PremiseEvent.Active == Unit.CurrectEvent.PremiseEventStatus)
            {
                CurrectImage.sprite = Unit.CurrectSprite;
                // Only the first match applies; if none match, the sprite is left unchanged.
                break;
            }
        }
    }
}
