using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Returns this pooled sound object to Main once its clip has finished playing.
/// </summary>
public class AudioSourceDispose : MonoBehaviour
{
    AudioSource audioSource;
    void Start()
    {
        audioSource = GetComponent<AudioSource>();
    }

    void Update()
    {
        if (!audioSource.isPlaying)
        {
            Main.DisposeOfAudioClip(gameObject);
        }
    }
}
