using UnityEngine;

public class SoundEffects : MonoBehaviour
{
    public AudioSource src;
    public AudioClip normalClip;
    public AudioClip specialClip;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Swapping the clip and replaying cuts off any sound still playing on this source.
    /// </summary>
    public void playSound()
    {
        src.clip = normalClip;
        src.Play();
    }

    public void playSpecial()
    {
        src.clip = specialClip;
        src.Play();
    }
}
