// Stand-in for TextMesh Pro's TMPro.TMP_Dropdown (not its code): keeps the selected index.
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_Dropdown : Selectable
    {
        public int value;
    }
}
