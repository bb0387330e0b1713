// Stand-in for Unity UI's legacy Text (plain engine stand-in: renders nothing; keeps the string).
namespace UnityEngine.UI
{
    public class Text : MaskableGraphic
    {
        public virtual string text { get; set; } = "";
    }
}
