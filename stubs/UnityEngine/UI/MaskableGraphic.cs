// Stand-in for Unity UI's MaskableGraphic (plain engine stand-in: no masking; base of Image, Text and TMP text).
namespace UnityEngine.UI
{
    public abstract class MaskableGraphic : Graphic
    {
    }
}
