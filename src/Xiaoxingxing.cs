/*
 * Plays the "Xiaoxinxin" clip on its Animation one second after Start, using Invoke with the
 * method name.
 */
using UnityEngine;

public class Xiaoxingxing : MonoBehaviour {

    public Animation anim;

    void Start () {
        anim = GetComponent<Animation>();
        Invoke("Play", 1);
    }

    void Play()
    {
        anim.Play("Xiaoxinxin");
    }
}
