// Stand-in for Unity UI's Image (plain engine stand-in: renders nothing; keeps the sprite and the fill amount).
namespace UnityEngine.UI
{
    public class Image : MaskableGraphic
    {
        private float fill = 1f;

        public Sprite sprite { get; set; }

        /// <summary>0..1, clamped as in Unity; 1 by default.</summary>
        public float fillAmount
        {
            get { return fill; }
            set { fill = Mathf.Clamp01(value); }
        }

        /// <summary>Would size the rect to the sprite; no layout is kept here.</summary>
        public void SetNativeSize()
        {
        }
    }
}
