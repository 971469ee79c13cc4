// Stand-in for Unity's UI (UnityEngine.UI): Text and Image keep their values; nothing is drawn.
namespace UnityEngine.UI {
    public class Text : MonoBehaviour {
        public string text;
    }

    public class Image : MonoBehaviour {
        public float fillAmount = 1;
    }
}
