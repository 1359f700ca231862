/*
 * Removes its GameObject DestroyTime seconds after Start; zero removes it at the end of the
 * current frame.
 */
using UnityEngine;

public class SC_SelfDestroy : MonoBehaviour {
    public float DestroyTime;

    void Start() {
        Destroy(gameObject, DestroyTime);
    }

    void Update() {

    }
}
