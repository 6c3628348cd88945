// Stand-in for Unity's UnityEngine.UI.Slider (the engine is not on this machine): value kept inside
// 0..maxValue; a change of value invokes onValueChanged with the new value.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float>
        {
        }

        private float max = 1f;
        private float current = 0f;

        public SliderEvent onValueChanged { get; set; } = new SliderEvent();

        // Set by the scene (the host), as in Unity's inspector.
        public float maxValue
        {
            get { return max; }
            set { max = value; this.value = current; }
        }

        public float value
        {
            get { return current; }
            set
            {
                float clamped = Mathf.Clamp(value, 0, max);
                if (clamped == current)
                {
                    return;
                }
                current = clamped;
                onValueChanged.Invoke(current);
            }
        }
    }
}
