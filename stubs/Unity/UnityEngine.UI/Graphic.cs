// Stand-in for Unity's UnityEngine.UI.Graphic: a UI element with a colour and a material.
namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        private Material ownMaterial;

        public virtual Color color { get; set; } = Color.white;

        public virtual Material material
        {
            get => ownMaterial ??= new Material();
            set => ownMaterial = value;
        }
    }
}
