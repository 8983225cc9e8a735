// Stand-in for Unity's UnityEngine.Camera: it renders at the end of each frame while it is
// enabled; the stand-in counts those frames.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public int renderedFrames;
    }
}
