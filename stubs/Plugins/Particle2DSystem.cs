// A small replacement of the Particle2DSystem plug-in: it plays, on awake or when told; nothing is drawn.
using UnityEngine;

public class Particle2DSystem : MonoBehaviour
{
    public bool playOnAwake = true;

    public bool isPlaying { get; private set; }

    void Awake()
    {
        if (playOnAwake) Play();
    }

    public void Play() { isPlaying = true; }
}
