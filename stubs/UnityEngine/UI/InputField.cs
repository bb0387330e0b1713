// Stand-in for Unity UI's legacy InputField (plain engine stand-in: no keyboard; the text is set by code or the host).
namespace UnityEngine.UI
{
    public class InputField : Selectable
    {
        public enum ContentType
        {
            EmailAddress = 6,
            Password = 7
        }

        private string value = "";

        /// <summary>The entered text; null is kept as "", as in Unity.</summary>
        public string text
        {
            get { return value; }
            set { this.value = value ?? ""; }
        }

        /// <summary>Only affects typing, which does not happen here.</summary>
        public ContentType contentType { get; set; }
    }
}
