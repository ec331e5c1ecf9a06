// Stand-in for the Unity engine's UI, written from the calls that src/ makes (see README.md): a slider
// and an image that only keep their values. Nothing is drawn.
namespace UnityEngine.UI
{
    public class Slider : MonoBehaviour
    {
        public float value;
        public float maxValue = 1f;
    }

    public class Image : MonoBehaviour
    {
        public float fillAmount = 1f;
    }
}
