/*
 * Holds the game's sound effects as scene AudioSources. The last component to wake is published
 * through the static instance, which other scripts read to pick a source and pass to Play.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    public static AudioManager instance;

    public AudioSource sfx_arrabbiato;
    public AudioSource sfx_assenso;
    public AudioSource sfx_dioBestia;
    public AudioSource sfx_dissenso;
    public AudioSource sfx_evocationComplete;
    public AudioSource sfx_FFFHHH;
    public AudioSource sfx_FRRR;
    public AudioSource sfx_indifferente;
    public AudioSource sfx_melanconico;
    public AudioSource sfx_pigolio;
    public AudioSource sfx_addPts;
    public AudioSource sfx_removePts;

    void Awake() => instance = this;

    /// <summary>
    /// AudioSource.Play restarts a source that is already playing, so a quick repeat cuts off the
    /// earlier sound.
    /// </summary>
    public static void Play(AudioSource audioToPlay) => audioToPlay.Play();
}
