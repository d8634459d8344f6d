/*
 * Swaps a UI Image between on and off sprites for music or for sound according to a mute flag, and
 * plays a one-shot clip through the AudioSource on the same object.
 */
using UnityEngine;
using UnityEngine.UI;

public class AudioController : MonoBehaviour
{
    public Sprite soundOn;
    public Sprite soundOff;
    public Sprite musicOn;
    public Sprite musicOff;
    public AudioClip soundClip;

    public AudioSource audioSource;

    private void Start()
    {
        audioSource = GetComponent<AudioSource>();
    }

    public void ChangeSpriteMusic(Image image, bool mute)
    {
        if (mute)
        {
            image.sprite = musicOff;
        }
        else
        {
            image.sprite = musicOn;
        }
    }

    public void ChangeSpriteSound(Image image, bool mute)
    {
        if (mute)
        {
            image.sprite = soundOff;
        }
        else
        {
            image.sprite = soundOn;
        }
    }
    public void PlaySound()
    {
        // If PlaySound is called before Start has cached the source, the field is still unset, so
        // it is fetched here as well.
        if (audioSource == null)
        {
            audioSource = GetComponent<AudioSource>();
        }
        audioSource.PlayOneShot(soundClip);
    }
}
