// Stand-in for the TextMeshPro package's TMPro.TextMeshProUGUI: UI text.
using UnityEngine.UI;

namespace TMPro
{
    public class TextMeshProUGUI : Graphic
    {
        public string text { get; set; }
    }
}
