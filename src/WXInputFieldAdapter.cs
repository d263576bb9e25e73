/*
 * Requires an InputField on the same GameObject and caches it in _inputField at Start. It receives
 * pointer click and pointer exit events from the EventSystem through handlers whose bodies are
 * empty.
 */
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine;


[RequireComponent(typeof(InputField))]
public class WXInputFieldAdapter : MonoBehaviour, IPointerClickHandler, IPointerExitHandler
{

    InputField _inputField;
    bool _isShowKeyboard;

    // Use this for initialization
    void Start()
    {
        _inputField = gameObject.GetComponent<InputField>();
    }

    #region IPointerClickHandler Members
    public void OnPointerClick(PointerEventData eventData)
    {
    }
    #endregion

    #region IPointerExitHandler Members
    public void OnPointerExit(PointerEventData eventData)
    {
    }
    #endregion
}
