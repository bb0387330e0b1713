// Stand-in for Unity's SpriteRenderer (plain engine stand-in: renders nothing; keeps the sprite).
namespace UnityEngine
{
    public sealed class SpriteRenderer : Component
    {
        public Sprite sprite { get; set; }
    }
}
