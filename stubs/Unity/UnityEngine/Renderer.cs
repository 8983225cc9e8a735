// Stand-in for Unity's UnityEngine.Renderer: material gives the renderer its own copy of the
// shared material on first use, as Unity does.
namespace UnityEngine
{
    public class Renderer : Component
    {
        private Material ownMaterial;

        public bool enabled { get; set; } = true;

        public Material sharedMaterial { get; set; } = new Material();

        public Material material
        {
            get => ownMaterial ??= new Material(sharedMaterial);
            set => ownMaterial = value;
        }
    }
}
