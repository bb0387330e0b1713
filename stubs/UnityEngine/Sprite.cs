// Stand-in for Unity's Sprite (plain engine stand-in: renders nothing; a blank placeholder).
namespace UnityEngine
{
    /// <summary>A blank placeholder sprite: a name and a blank texture.</summary>
    public sealed class Sprite : Object
    {
        private readonly Texture2D spriteTexture;

        internal Sprite(string name, Texture2D texture)
        {
            this.name = name;
            spriteTexture = texture;
        }

        /// <summary>A sprite showing the texture (nothing is cut or drawn here).</summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite(texture == null ? "" : texture.name, texture);
        }

        public Texture2D texture
        {
            get { return spriteTexture; }
        }
    }
}
