// Stand-in for Unity's UnityEngine.Material: named colour properties, color being "_Color".
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        private readonly Dictionary<string, Color> colors;

        public Material()
        {
            colors = new Dictionary<string, Color> { ["_Color"] = Color.white };
        }

        public Material(Material source)
        {
            colors = new Dictionary<string, Color>(source.colors);
        }

        public Color color
        {
            get => GetColor("_Color");
            set => SetColor("_Color", value);
        }

        public void SetColor(string name, Color value) => colors[name] = value;

        public Color GetColor(string name) => colors.TryGetValue(name, out var value) ? value : Color.black;
    }
}
