// Stand-in for TextMesh Pro's TextMeshProUGUI (plain stand-in: renders nothing; see TMP_Text).
namespace TMPro
{
    public class TextMeshProUGUI : TMP_Text
    {
    }
}
