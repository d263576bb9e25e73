/*
 * A sample button handler that writes both dropdowns' selected indices into a text field, or an
 * error message when the placeholder dropdown has no selection.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace TMPro.Examples
{
    public class DropdownSample : MonoBehaviour
    {
        [SerializeField]
        private TextMeshProUGUI text;
        [SerializeField]
        private TMP_Dropdown dropdownWithoutPlaceholder;
        [SerializeField]
        private TMP_Dropdown dropdownWithPlaceholder;

        public void OnButtonClick()
        {
            // Only the placeholder dropdown is checked, because a value of -1 there means nothing
            // was picked.
            text.text = dropdownWithPlaceholder.value > -1
                        ? "Selected values:\n" + dropdownWithoutPlaceholder.value + " - " + dropdownWithPlaceholder.value
                        : "Error: Please make a selection";
        }
    }
}
