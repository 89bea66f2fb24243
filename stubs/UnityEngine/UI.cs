// Stands in for the Unity engine: the UI components that the scripts use. Nothing renders.
namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text { get; set; } = "";
    }

    public class InputField : Behaviour
    {
        public string text { get; set; } = "";
    }

    public class Image : Behaviour
    {
        public Material material { get; set; }
    }

    public class Slider : Behaviour
    {
        float current;
        float maximum = 1f;

        public float minValue { get; set; }

        public float maxValue
        {
            get => maximum;
            set
            {
                maximum = value;
                this.value = current;
            }
        }

        // Unity keeps a slider's value between its minimum and maximum.
        public float value
        {
            get => current;
            set => current = Mathf.Clamp(value, minValue, maximum);
        }
    }
}
