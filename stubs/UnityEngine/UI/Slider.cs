// Stand-in for Unity UI's Slider (plain engine stand-in: no dragging; keeps a value clamped to 0..maxValue).
namespace UnityEngine.UI
{
    public class Slider : Selectable
    {
        private float max = 1f;
        private float current;

        public float maxValue
        {
            get { return max; }
            set
            {
                max = value;
                this.value = current;
            }
        }

        public float value
        {
            get { return current; }
            set { current = value < 0f ? 0f : (value > max ? max : value); }
        }
    }
}
