using UnityEngine;

/// <summary>
/// Loops the ambient clip set on this object's AudioSource.
/// </summary>
public class AtmosphereSoundController : MonoBehaviour
{
    void Start()
    {
        AudioSource source = GetComponent<AudioSource>();
        source.loop = true;
        source.Play();
    }
}
