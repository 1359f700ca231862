/*
 * Restarts the GameObject's AudioSource from the beginning every time the object becomes enabled.
 */
using UnityEngine;
public class SoundActive : MonoBehaviour
{
    private void OnEnable()
    {
        GetComponent<AudioSource>().Play();
    }
}
