// Stand-in for TextMesh Pro's TMPro.TextMeshProUGUI (not its code): the UI text component.
namespace TMPro
{
    public class TextMeshProUGUI : TMP_Text
    {
    }
}
