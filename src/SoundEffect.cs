/*
 * Destroys its own object once the length of its AudioSource clip has passed after it is enabled.
 */
using UnityEngine;

public class SoundEffect : MonoBehaviour
{
    private AudioSource audi;

    private void OnEnable()
    {
        audi = GetComponent<AudioSource>();
        Destroy(gameObject, audi.clip.length);
    }
}
