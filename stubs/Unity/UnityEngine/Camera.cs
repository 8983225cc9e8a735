// Stand-in for Unity's UnityEngine.Camera: it renders while enabled; the stand-in counts the
// frames it would have rendered.
namespace UnityEngine
{
    public class Camera : MonoBehaviour
    {
        public int renderedFrames;

        private void LateUpdate()
        {
            renderedFrames++;
        }
    }
}
