/*
 * Holds jump and wall audio clips set in the Inspector.
 */
using UnityEngine;

public class NinjaSound : MonoBehaviour
{
    public AudioClip PlayerJumpSND;
    public AudioClip PlayerWallSND;
    void Start ()
    {
	}


	void Update ()
    {
	}
}
