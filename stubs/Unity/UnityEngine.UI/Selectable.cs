// Stand-in for Unity's UnityEngine.UI.Selectable: image is its target graphic.
namespace UnityEngine.UI
{
    public class Selectable : MonoBehaviour
    {
        public Graphic targetGraphic;

        public Image image
        {
            get => targetGraphic as Image;
            set => targetGraphic = value;
        }
    }
}
