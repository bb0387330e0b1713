// Stand-in for TextMesh Pro's TMP_CharacterInfo (plain stand-in: a character and its line).
namespace TMPro
{
    public struct TMP_CharacterInfo
    {
        public char character;
        public int lineNumber;
    }
}
