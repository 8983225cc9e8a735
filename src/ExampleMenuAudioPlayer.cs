/*
 * Plays a given clip on the AudioSource this object must carry, calling Stop on that source before
 * each new clip and on request.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class ExampleMenuAudioPlayer : MonoBehaviour
{
    private AudioSource _audio;

    private void Awake()
    {
        _audio = GetComponent<AudioSource>();
    }

    public void PlayClip(AudioClip clip)
    {
        _audio.Stop();
        _audio.PlayOneShot(clip);
    }

    public void StopClip()
    {
        _audio.Stop();
    }
}
