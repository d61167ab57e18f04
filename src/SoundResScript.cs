/*
 * Plays sound effects from a clip array through this object's AudioSource. Awake stores the
 * instance in the static sound field so other code can reach it.
 */
using UnityEngine;

public class SoundResScript : MonoBehaviour
{
    public AudioClip[] audioClips;
    public static SoundResScript sound;
    // Use this for initialization
    void Awake()
    {
        sound = this;
    }
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void PlaySound(int index)
    {
        // An out-of-range index is silently ignored.
        if (index >= audioClips.Length || index < 0)
        {
            return;
        }
        GetComponent<AudioSource>().PlayOneShot(audioClips[index]);
    }
    public enum SoundId { BIG_CLAP = 2, CRY = 3 }
    public void PlaySound(SoundId id) { PlaySound((int)id); }
    public void StopSound()
    {
        GetComponent<AudioSource>().Stop();
    }
}
