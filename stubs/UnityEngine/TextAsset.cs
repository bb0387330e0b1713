// Stand-in for Unity's TextAsset (plain engine stand-in: renders nothing).
using System.Text;

namespace UnityEngine
{
    /// <summary>The contents of a text file from the Resources folder.</summary>
    public class TextAsset : Object
    {
        private readonly byte[] data;

        internal TextAsset(string name, byte[] data)
        {
            this.name = name;
            this.data = data;
        }

        public string text
        {
            get { return new UTF8Encoding(false).GetString(data).TrimStart('\uFEFF'); }
        }

        public byte[] bytes
        {
            get { return (byte[])data.Clone(); }
        }
    }
}
