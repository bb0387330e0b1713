// Stand-in for TextMesh Pro's TMP_TextInfo (plain stand-in: the characters of a text with rich-text tags taken out).
using System.Collections.Generic;

namespace TMPro
{
    public class TMP_TextInfo
    {
        public int characterCount;
        public TMP_CharacterInfo[] characterInfo = new TMP_CharacterInfo[0];

        /// <summary>The text this info was built from.</summary>
        internal string Text;

        /// <summary>
        /// Tags such as &lt;color=red&gt; or &lt;/b&gt; are left out, a &lt;sprite=0&gt; counts as one character,
        /// and lines end at '\n' (no line wrapping: there is no layout width here).
        /// </summary>
        internal void Parse(string text)
        {
            Text = text;
            List<TMP_CharacterInfo> characters = new List<TMP_CharacterInfo>();
            string source = text ?? "";
            int line = 0;
            for (int i = 0; i < source.Length; i++)
            {
                char c = source[i];
                if (c == '<')
                {
                    int end = source.IndexOf('>', i + 1);
                    if (end > i + 1 && IsTagStart(source[i + 1]))
                    {
                        if (string.CompareOrdinal(source, i + 1, "sprite", 0, 6) == 0)
                        {
                            characters.Add(new TMP_CharacterInfo { character = ' ', lineNumber = line });
                        }
                        i = end;
                        continue;
                    }
                }
                characters.Add(new TMP_CharacterInfo { character = c, lineNumber = line });
                if (c == '\n')
                {
                    line++;
                }
            }
            characterCount = characters.Count;
            characterInfo = characters.ToArray();
        }

        private static bool IsTagStart(char c)
        {
            return char.IsLetter(c) || c == '/' || c == '#';
        }
    }
}
