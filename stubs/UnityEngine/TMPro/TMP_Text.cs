// Stand-in for TextMesh Pro's TMPro.TMP_Text (not its code): keeps the string; nothing is drawn.
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_Text : Graphic
    {
        public string text = "";
    }
}
