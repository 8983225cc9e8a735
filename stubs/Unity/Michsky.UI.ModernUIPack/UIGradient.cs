// Stand-in for the Modern UI Pack asset's Michsky.UI.ModernUIPack.UIGradient: a gradient over a
// UI element.
using UnityEngine;

namespace Michsky.UI.ModernUIPack
{
    public class UIGradient : MonoBehaviour
    {
        public Gradient EffectGradient = new Gradient();
    }
}
