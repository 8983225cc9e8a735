// Stand-in for Unity's UnityEngine.Animator: playing a state prints what was played.
namespace UnityEngine
{
    public class Animator : Behaviour
    {
        public void Play(string stateName, int layer, float normalizedTime)
        {
            Debug.Log("Animator on " + gameObject.name + " plays " + stateName + " (layer " + layer + ", from " + normalizedTime + ")");
        }
    }
}
