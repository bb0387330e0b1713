// Stand-in for TextMesh Pro's TMP_Text (plain stand-in: renders nothing; keeps the text and lays it out in characters and lines).
using UnityEngine.UI;

namespace TMPro
{
    public abstract class TMP_Text : MaskableGraphic
    {
        private TMP_TextInfo info;

        /// <summary>Stored and returned verbatim.</summary>
        public string text { get; set; } = "";

        /// <summary>TMP's default size; only used for preferredWidth here.</summary>
        private const float fontSize = 36f;

        /// <summary>How many characters are shown (TMP's default 99999 shows all).</summary>
        public int maxVisibleCharacters { get; set; } = 99999;

        /// <summary>The characters of the current text (kept up to date; ForceMeshUpdate rebuilds it).</summary>
        public TMP_TextInfo textInfo
        {
            get
            {
                if (info == null || info.Text != text)
                {
                    ForceMeshUpdate();
                }
                return info;
            }
        }

        /// <summary>
        /// Estimated from the longest line: half the font size per character (no font metrics here).
        /// </summary>
        public float preferredWidth
        {
            get
            {
                TMP_TextInfo current = textInfo;
                int longest = 0;
                int start = 0;
                for (int i = 0; i <= current.characterCount; i++)
                {
                    if (i == current.characterCount || current.characterInfo[i].character == '\n')
                    {
                        longest = System.Math.Max(longest, i - start);
                        start = i + 1;
                    }
                }
                return longest * fontSize * 0.5f;
            }
        }

        public void ForceMeshUpdate()
        {
            if (info == null)
            {
                info = new TMP_TextInfo();
            }
            info.Parse(text);
        }
    }
}
