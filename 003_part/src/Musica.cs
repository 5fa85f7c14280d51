/*
 * Plays the attached audio source during play, restarting it when it ends, and stops it in any
 * other state.
 */
using UnityEngine;

public class Musica : MonoBehaviour
{
    AudioSource audio;

    void Start()
    {
        audio = GetComponent<AudioSource>();
    }

	void Update ()
    {
        audio = GetComponent<AudioSource>();
        if (staticVar.stato == "play")
        {
            if (!audio.isPlaying)
            {
                audio.Play();
            }
        }

        else
        {
            audio.Stop();
        }
    }
}
