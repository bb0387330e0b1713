// Stand-in for Unity UI's Slider (plain engine stand-in: no dragging; keeps a value clamped to minValue..maxValue).
namespace UnityEngine.UI
{
    public class Slider : Selectable
    {
        private float min;
        private float max = 1f;
        private float current;

        public float minValue
        {
            get { return min; }
            set
            {
                min = value;
                this.value = current;
            }
        }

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
            set { current = value < min ? min : (value > max ? max : value); }
        }
    }
}
