// Stand-in for Unity's UnityEngine.AudioSource: what would be heard is printed.
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip) => Debug.Log("Audio on " + gameObject.name + " plays " + clip.name);

        public void Stop() => Debug.Log("Audio on " + gameObject.name + " stops");
    }
}
