using UnityEngine;

/// <summary>
/// Plays the sound effects that the 2D scripts ask for through the static flags, once each, and
/// clears the flag.
/// </summary>
public class LD40_AudioManagerScript : MonoBehaviour
{
    public static bool jump_SEBool;
    public static bool sword_SEBool;
    public static bool enemyHurt_SEBool;

    public AudioClip jumpClip;
    public AudioClip swordClip;
    public AudioClip enemyHurtClip;
    private AudioSource myAudioSource;

    void Start()
    {
        myAudioSource = GetComponent<AudioSource>();
    }

    void Update()
    {
        if (jump_SEBool)
        {
            myAudioSource.PlayOneShot(jumpClip);
            jump_SEBool = false;
        }

        if (sword_SEBool)
        {
            myAudioSource.PlayOneShot(swordClip);
            sword_SEBool = false;
        }

        if (enemyHurt_SEBool)
        {
            myAudioSource.PlayOneShot(enemyHurtClip);
            enemyHurt_SEBool = false;
        }
    }
}
