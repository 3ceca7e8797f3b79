/*
 * Destroys its GameObject one second after the particle system's duration has passed. It counts
 * unscaled time, so a paused or slowed time scale does not delay the destruction, and it disables
 * itself when no particle system is found.
 */
using UnityEngine;

[RequireComponent(typeof(ParticleSystem))]
public class DestroyOnParticlesFinish : MonoBehaviour
{
    public ParticleSystem particles;

    public float _endTime;
    public float _time;

    // Use this for initialization
    void Start()
    {
        if (particles == null)
            particles = GetComponent<ParticleSystem>();

        if (particles == null)
        {
            enabled = false;
            return;
        }

        _time = Time.unscaledTime;
        _endTime = _time + particles.duration + 1f;
    }

    // Update is called once per frame
    void Update()
    {
        _time += Time.unscaledDeltaTime;
        if (_time >= _endTime)
            Destroy(gameObject);
    }

}
